/*
 * Keeps the asset bundle container's plain-string format but reads it into a
 * LevelPropAssetBundleLink through the CreateLink override.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization
{
	public class fsLevelPropAssetBundleLinkConverter : fsAssetBundleLinkContainerConverter
	{
		public override Type ModelType { get { return typeof(LevelPropAssetBundleLink); } }

		protected override AssetBundleLinkContainer CreateLink()
		{
			return new LevelPropAssetBundleLink();
		}
	}
}
