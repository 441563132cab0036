/*
 * A serializable link to a SceneSet asset, resolved through the asset manager's scene set library.
 */
using System;

[Serializable]
public class SceneSetLink : AssetLink<SceneSet>
{
    public override Type Type { get { return typeof(SceneSet); } }

    public override IAssetQuery<SceneSet> AssetLibrary { get { return AssetManager.Instance.SceneSets; } }
}
