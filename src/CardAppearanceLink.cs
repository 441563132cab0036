/*
 * Asset link for CardAppearance that resolves through the asset manager's card appearance library.
 */
using System;

[Serializable]
public class CardAppearanceLink : AssetLink<CardAppearance>
{
    public override Type Type
    {
        get { return typeof(CardAppearance); }
    }

    public override IAssetQuery<CardAppearance> AssetLibrary
    {
        get { return AssetManager.Instance.CardAppearances; }
    }
}
