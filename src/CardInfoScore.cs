/*
 * Shows a card's score in the scheme's "#PTS" text colour, but only while the current challenge is
 * scored; otherwise the widget stays hidden.
 */
using UnityEngine;

public class CardInfoScore : CardInfoComponent
{
    [SerializeField]
    private UILabel m_value;

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        gameObject.SetActive(false);

        if (Challenge.Instance != null && Challenge.Instance.IsScored)
        {
            gameObject.SetActive(true);
            m_value.color = UI2D.Instance.ColourScheme.GetTextColour("#PTS").Value;
            m_value.text = a_card.ScoreValue.ToString();
        }
    }
}
