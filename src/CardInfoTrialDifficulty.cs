/*
 * Shows a trial card's difficulty as a coloured number and hides itself for any other card.
 */
using NodeCanvas.Framework;
using UnityEngine;

public class CardInfoTrialDifficulty : CardInfoComponent
{
    [SerializeField] private UILabel m_label;

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        TrialCard trialCard = a_card as TrialCard;
        if (trialCard != null)
        {
            gameObject.SetActive(true);
            m_label.color = UI2D.Instance.ColourScheme.GetTextColour("#DIFF").Value;

            // Difficulty is shown one-based, so a stored 0 displays as "1".
            m_label.text = (trialCard.Trial.Difficulty + 1).ToString();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
