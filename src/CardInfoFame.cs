/*
 * Shows an encounter card's fame rating as an icon and a line of text; other cards leave both
 * unchanged.
 */
using UnityEngine;

public class CardInfoFame : CardInfoComponent
{
    [SerializeField]
    private UISprite m_fameSprite;
    [SerializeField]
    private string m_fameIconSpriteName;
    [SerializeField]
    private UILabel m_description;
    [SerializeField]
    private StringLink m_fameString;

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        EncounterCard encounterCard = a_card as EncounterCard;

        // The sprite name is the configured base name, an underscore and the rating, so rating 3
        // selects the base name followed by _3. A sprite must exist for each rating used.
        if (encounterCard != null)
        {
            // Update sprite.
            m_fameSprite.spriteName = m_fameIconSpriteName + "_" + encounterCard.FameRating;

            // Update text.
            LocalStringLibrary stringLibrary = UIManager.StringLibrary;
            UIUtils.SetLabelText(m_description, m_fameString, stringLibrary, null, m_fameString, encounterCard.FameRating);
        }
    }
}
