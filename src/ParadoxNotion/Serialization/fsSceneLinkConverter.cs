/*
 * Handles SceneLink values through the shared asset link conversion, supplying new SceneLink
 * instances for it to fill.
 */
using System;

namespace ParadoxNotion.Serialization
{
    public class fsSceneLinkConverter : fsAssetLinkConverter
    {
        public override Type ModelType { get { return typeof(SceneLink); } }

        protected override AssetLink CreateLink()
        {
            return new SceneLink();
        }
    }
}
