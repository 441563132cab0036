/*
 * Shows an adventure card's faction rule-change session as a one-based number, and otherwise keeps
 * the label hidden.
 */
using UnityEngine;

public class CardInfoFactionRuleChangesProgress : CardInfoComponent
{
    [SerializeField]
    UILabel m_label;
    [SerializeField]
    StringLink m_text;

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        // The label is hidden first, so it stays hidden for non-adventure cards, undefined
        // factions and factions with no session.
        m_label.enabled = false;

        AdventureCard adventureCard = a_card as AdventureCard;
        if (adventureCard != null)
        {
            CreatureType faction = adventureCard.Faction;
            if (faction != CreatureType.Undefined)
            {
                // A session index of -1 becomes 0 and stays hidden, while index 0 shows as 1.
                int index = FactionRuleChanges.Instance.GetSessionIndex(faction) + 1;

                if (index > 0)
                {
                    m_label.enabled = true;

                    UIUtils.SetLabelText(m_label, m_text, faction, index);
                }
            }
        }
    }
}
