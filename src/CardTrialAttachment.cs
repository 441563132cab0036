/*
 * Shows score and difficulty for trial cards during a scored challenge, and hides itself for any
 * other card.
 */
using UnityEngine;

public class CardTrialAttachment : UICardAttachment
{
	[SerializeField]
	private UILabel m_scoreLabel;

	[SerializeField]
	private UILabel m_difficultyLabel;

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
		if (CanSet(base.Card))
		{
			base.gameObject.SetActive(value: true);
			m_scoreLabel.color = UI2D.Instance.ColourScheme.GetTextColour("#PTS").Value;
			m_scoreLabel.text = base.Card.ScoreValue.ToString();
			// The cast cannot fail here, because CanSet has already confirmed a trial card.
			TrialCard trialCard = base.Card as TrialCard;
			m_difficultyLabel.color = UI2D.Instance.ColourScheme.GetTextColour("#DIFF").Value;
			// Shown one higher than stored: a difficulty of 0 displays as 1.
			m_difficultyLabel.text = (trialCard.Trial.Difficulty + 1).ToString();
		}
		else
		{
			base.gameObject.SetActive(value: false);
		}
	}
}
