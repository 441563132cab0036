/*
 * A serializable link to a Scene asset, resolved through the asset manager's scene library.
 */
using System;

[Serializable]
public class SceneLink : AssetLink<Scene>
{
    public override Type Type { get { return typeof(Scene); } }

    public override IAssetQuery<Scene> AssetLibrary { get { return AssetManager.Instance.Scenes; } }
}
