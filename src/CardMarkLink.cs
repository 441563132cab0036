/*
 * An asset link typed to CardMark that resolves through the asset manager's CardMarks library.
 */
using System;

[Serializable]
public class CardMarkLink : AssetLink<CardMark>
{
	public override Type Type
	{
		get
		{
			return typeof(CardMark);
		}
	}

	public override IAssetQuery<CardMark> AssetLibrary
	{
		get
		{
			return AssetManager.Instance.CardMarks;
		}
	}
}
