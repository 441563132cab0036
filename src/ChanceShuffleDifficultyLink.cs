/*
 * A serializable link that resolves to a ChanceShuffleDifficulty, with its lookup pointed at the
 * asset manager's chance-shuffle difficulty library.
 */
using System;
using UnityEngine;

[Serializable]
public class ChanceShuffleDifficultyLink : AssetLink<ChanceShuffleDifficulty>
{
    public override Type Type
    {
        get
        {
            return typeof(ChanceShuffleDifficulty);
        }
    }

    public override IAssetQuery<ChanceShuffleDifficulty> AssetLibrary
    {
        get
        {
            return AssetManager.Instance.ChanceShuffleDifficulties;
        }
    }
}
