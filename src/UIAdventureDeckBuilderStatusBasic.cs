/*
 * Status panel that adds a chosen-over-required counter to the base display and redraws it on show
 * and on every mode update.
 */
using UnityEngine;

public class UIAdventureDeckBuilderStatusBasic : UIAdventureDeckBuilderStatus {
	[SerializeField] UILabel m_counter = null;

	protected override void OnShow(AdventureDeckBuilderMode a_mode)
	{
		base.OnShow(a_mode);
		Refresh();
	}

	protected override void OnRefresh(AdventureDeckBuilderMode a_mode)
	{
		base.OnRefresh(a_mode);

		// Counts the cards already chosen plus those in the open choice; for example, 3 chosen and
		// 2 pending with 10 required shows 5/10.
		int currentCount = a_mode.ChosenCards.Count;
		if(a_mode.CurrentChoice != null)
		{
			currentCount += a_mode.CurrentChoice.ChosenCards.Count;
		}

		m_counter.text = currentCount + "/" + a_mode.TotalRequired;
	}
}
