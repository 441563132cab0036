/*
 * Binds CardAppearanceLink to the shared asset-link dictionary format, creating a
 * CardAppearanceLink when reading.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization
{
	public class fsCardAppearanceLinkConverter : fsAssetLinkConverter
	{
		public override Type ModelType { get { return typeof(CardAppearanceLink); } }

		protected override AssetLink CreateLink ()
		{
			return new CardAppearanceLink();
		}
	}
}
