/*
 * Binds AIRefLink to the shared asset-link dictionary format, creating an AIRefLink when reading.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization
{
	public class fsAIRefLinkConverter : fsAssetLinkConverter
	{
		public override Type ModelType { get { return typeof(AIRefLink); } }

		protected override AssetLink CreateLink ()
		{
			return new AIRefLink();
		}
	}
}
