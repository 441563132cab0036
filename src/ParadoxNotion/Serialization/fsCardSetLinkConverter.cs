/*
 * Binds CardSetLink to the shared asset-link dictionary format, creating a CardSetLink when
 * reading.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization
{
	public class fsCardSetLinkConverter : fsAssetLinkConverter
	{
		public override Type ModelType { get { return typeof(CardSetLink); } }

		protected override AssetLink CreateLink()
		{
			return new CardSetLink();
		}
	}
}
