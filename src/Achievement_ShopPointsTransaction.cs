/*
 * Unlocks once m_num points transactions have been made for cards of m_cardType. With
 * m_singleAttempt the count comes from the current challenge's shop data and no progress is shown.
 * Otherwise it comes from the profile's shop data and Progress is updated. Every applied
 * transaction for a card of that type runs the check again.
 */
using Fentera;
using UnityEngine;

public class Achievement_ShopPointsTransaction : Achievement
{
	[SerializeField]
	private CardType m_cardType;

	[SerializeField]
	private int m_num;

	[SerializeField]
	private bool m_singleAttempt;

	public override bool HasProgress { get { return !m_singleAttempt; } }

	public override void Load()
	{
		base.Load();

		ShopState_GainForPoints.OnApplyTransaction += OnTransactionApplied;
	}

	public override void Unload()
	{
		ShopState_GainForPoints.OnApplyTransaction -= OnTransactionApplied;

		base.Unload();
	}

	protected override void CheckCompletion()
	{
		Fentera.Data.ShopData shopData = null;
		if (m_singleAttempt)
		{
			Challenge challenge = Challenge.Instance;
			if (challenge != null)
			{
				shopData = challenge.ShopData;
			}
		}
		else
		{
			ProfileManager profile = ProfileManager.Instance;
			if (profile != null)
			{
				Fentera.Data.ProfileData profileData = profile.Profile;
				if (profileData != null)
				{
					shopData = profileData.ShopData;
				}
			}
		}

		// When no shop data is found, for example with no active challenge, the check is skipped.
		if (shopData != null)
		{
			int count;
			// A missing entry leaves count at 0; example: 2 of 5 gives a Progress of 40.
			shopData.PointsTransactionCountByCardType.TryGetValue((int)m_cardType, out count);

			if (HasProgress)
			{
				Progress = Mathf.FloorToInt((float)count / m_num * 100);
			}

			if (count >= m_num)
			{
				AchievementManager.Instance.UnlockAchievement(this);
			}
		}
	}

	private void OnTransactionApplied(IPurchasable a_purchasable)
	{
		var card = a_purchasable as Card;
		if (card != null && card.CardType == m_cardType)
		{
			CheckCompletion();
		}
	}
}
