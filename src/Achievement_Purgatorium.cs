/*
 * Tracks distinct Brimstone token cards, storing their asset GUIDs as a comma-joined string in
 * global stat data under StatName. CheckCompletion merges the stored set with the profile's token
 * owners, adding owned Brimstone cards and removing unowned ones, then saves and updates progress.
 * Each Brimstone token win adds its GUID, saves and checks, and the achievement unlocks at
 * m_targetCount.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fentera.Data;
using Fentera;

public class Achievement_Purgatorium : Achievement
{
	[SerializeField]
	private int m_targetCount = 3;

	private HashSet<string> m_unlockedCards = new HashSet<string>();

	public override bool HasProgress { get { return true; } }

	private string PackedCards
	{
		get
		{
			return GlobalStatKeyData.GetString(StatName, string.Empty);
		}
		set
		{
			GlobalStatKeyData.SetString(StatName, value);
		}
	}

	public override void Load()
	{
		base.Load();

		TokenManager.OnTokenWin += OnTokenWin;
	}

	public override void Unload()
	{
		TokenManager.OnTokenWin -= OnTokenWin;

		base.Unload();
	}

	protected override void CheckCompletion()
	{
		// Stored GUIDs are merged in first, so cards missing from the asset list or lacking a
		// TokenOwner are kept.
		UnpackCards();

		ProfileData profile = ProfileManager.Instance.Profile;

		foreach (Card card in AssetManager.Instance.Cards.Assets)
		{
			if (card.TokenOwner != null)
			{
				if (card.BaseRarity == CardRarity.Brimstone)
				{
					if (profile.TokenOwners.Contains(card.CardData.Id))
					{
						m_unlockedCards.Add(card.AssetGuid);
					}
					else
					{
						m_unlockedCards.Remove(card.AssetGuid);
					}
				}
			}
		}

		PackCards();

		CheckProgress();
	}

	private void CheckProgress()
	{
		// Example: 2 of 3 cards gives 66.
		Progress = Mathf.FloorToInt((float)m_unlockedCards.Count / m_targetCount * 100);

		if (m_unlockedCards.Count >= m_targetCount)
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}

	private void OnTokenWin(Card a_card)
	{
		if (a_card.BaseRarity == CardRarity.Brimstone)
		{
			m_unlockedCards.Add(a_card.AssetGuid);

			PackCards();
			CheckProgress();
		}
	}

	private void PackCards()
	{
		PackedCards = string.Join(",", m_unlockedCards.ToArray());
	}

	private void UnpackCards()
	{
		string[] cards = PackedCards.Split(',');
		for (int i = 0; i < cards.Length; i++)
		{
			string card = cards[i];
			// An empty stored string splits into one empty entry, which this skips.
			if (!string.IsNullOrEmpty(card))
			{
				m_unlockedCards.Add(card);
			}
		}
	}
}
