/*
 * An asset link typed to CardSet that resolves through the CardSets library; the one-argument
 * constructor points the link at the given set immediately.
 */
using System;

[Serializable]
public class CardSetLink : AssetLink<CardSet>
{
	public CardSetLink()
	{
	}

	public CardSetLink(CardSet a_cardSet)
	{
		Set(a_cardSet);
	}

	public override Type Type
	{
		get
		{
			return typeof(CardSet);
		}
	}

	public override IAssetQuery<CardSet> AssetLibrary
	{
		get
		{
			return AssetManager.Instance.CardSets;
		}
	}
}
