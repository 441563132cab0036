/*
 * Applies the same shared asset link conversion to SceneSetLink values, supplying new SceneSetLink
 * instances for it to fill.
 */
using System;

namespace ParadoxNotion.Serialization
{
    public class fsSceneSetLinkConverter : fsAssetLinkConverter
    {
        public override Type ModelType { get { return typeof(SceneSetLink); } }

        protected override AssetLink CreateLink()
        {
            return new SceneSetLink();
        }
    }
}
