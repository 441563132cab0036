/*
 * Trait resource that reports a companion's best score and attempt count for the current
 * challenge, taken from the player profile. It has no requirement string, and both values stay
 * zero until Set supplies a companion card.
 */
using Fentera.Data;
using UnityEngine;


public class TraitResourceHighScore : TraitResource
{
	//--------------------------------------
	private CompanionCard m_companionCard;
	public int HighScore
	{
		get
		{
			if (m_companionCard != null)
			{
				ProfileData profile = ProfileManager.Instance.Profile;
				// Finds the latest score for this challenge, companion and companion type mask,
				// then the best score related to it, and returns that score's total; with no
				// earlier score it returns 0.
				ScoreData lastScore =
					ScoreUtils.GetLastScore(profile, Challenge.Instance.Card.CardData.Id,
						m_companionCard.CardData.Id, (int) m_companionCard.CompanionTypeMask);
				if (lastScore != null)
				{
					ScoreData bestScore = ScoreUtils.GetHighScore(profile, lastScore);
					return ScoreUtils.CalculateTotal(bestScore);
				}
			}
            
			return 0;
		}
	}

	public int Attempts
	{
		get
		{
			if (m_companionCard != null)
			{
				ProfileData profile = ProfileManager.Instance.Profile;
				return ScoreUtils.GetHistory(profile, Challenge.Instance.Card.CardData.Id, m_companionCard.CardData.Id,
					(int) m_companionCard.CompanionTypeMask);
			}

			return 0;
		}
	}

	/// <summary>
	/// Null until Set is called.
	/// </summary>
	public StringLink CompanionName => m_companionCard != null ? m_companionCard.PrimaryAIRef.Name : null;

	//--------------------------------------
	public override IStringLibraryReader Requirement => null;
	public override object[] RequirementParams => null;

	public override StringLibrary StringLibrary => GetComponent<StringLibrary>();

	//--------------------------------------
	public void Set(CompanionCard a_card)
	{
		m_companionCard = a_card;
	}
}
