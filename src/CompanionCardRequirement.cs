/*
 * A requirement that passes when the current challenge's player deck holds a companion card whose
 * data Id equals that of any configured companion prefab. It also supplies the failure text, which
 * names the companion of the first prefab.
 */
using Fentera.Data;
using System.Collections.Generic;
using UnityEngine;

public class CompanionCardRequirement : CardRequirement, IDeckRequirement
{
	[SerializeField]
	private CompanionType m_companionType;

	[SerializeField]
	[AssetLinkType(typeof(CompanionCard))]
	private List<CardLink> m_companionCardPrefabs = new List<CardLink>();

	public List<CardLink> CompanionCardPrefabs
	{
		get
		{
			return m_companionCardPrefabs;
		}
	}

	public override bool Check(Card a_card)
	{
		// Without a running challenge, the requirement fails.
		Challenge instance = Challenge.Instance;
		if (instance == null)
		{
			return false;
		}
		// Resolves every prefab link first, then compares each deck companion's Id with each
		// prefab's Id, returning on the first match.
		List<Card> list = new List<Card>();
		for (int i = 0; i < CompanionCardPrefabs.Count; i++)
		{
			list.Add(CompanionCardPrefabs[i].Resolve());
		}
		List<CardData> companionCardData = Challenge.Instance.PlayerDeckData.CompanionCardData;
		for (int j = 0; j < companionCardData.Count; j++)
		{
			CardData cardData = companionCardData[j];
			for (int k = 0; k < list.Count; k++)
			{
				if (cardData.Id == list[k].CardData.Id)
				{
					return true;
				}
			}
		}
		return false;
	}

	public IStringLibraryReader FailureText
	{
		get
		{
			return DeckBuilder.Instance.CompanionRequirementText;
		}
	}

	public object[] FailureTextParams
	{
		get
		{
			// Reads only the first prefab, so the list must not be empty and its first entry must
			// resolve to a CompanionCard.
			CompanionCard companionCard = m_companionCardPrefabs[0].Resolve() as CompanionCard;
			return new object[1] { new StringReaderParam(companionCard.PrimaryAIRef.Name, companionCard.PrimaryAIRef.StringLibrary) };
		}
	}
}
