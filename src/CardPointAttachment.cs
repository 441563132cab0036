/*
 * Shows a card's score, but only for trial cards while the current challenge is scored.
 */
using UnityEngine;

public class CardPointAttachment : UICardAttachment
{
	[SerializeField]
	private UILabel m_scoreLabel;

	public override bool CanSet(Card a_card)
	{
		if (a_card is TrialCard && Challenge.Instance != null)
		{
			return Challenge.Instance.IsScored;
		}
		return false;
	}

	protected override void OnSet()
	{
		// Any other card hides the whole object instead of leaving a stale score.
		if (CanSet(base.Card))
		{
			base.gameObject.SetActive(value: true);
			m_scoreLabel.color = UI2D.Instance.ColourScheme.GetTextColour("#PTS").Value;
			m_scoreLabel.text = base.Card.ScoreValue.ToString();
		}
		else
		{
			base.gameObject.SetActive(value: false);
		}
	}
}
