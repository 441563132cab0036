/*
 * Binds the generic asset link to MusicSet and resolves it through the asset manager's music set
 * library.
 */
using System;

[Serializable]
public class MusicSetLink : AssetLink<MusicSet>
{
    public override Type Type { get { return typeof(MusicSet); } }
    public override IAssetQuery<MusicSet> AssetLibrary { get { return AssetManager.Instance.MusicSets; } }
}
