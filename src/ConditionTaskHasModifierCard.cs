/*
 * Passes when the linked modifier card is among the player's blessings or curses, matched by asset
 * GUID. Blessings are searched before curses, and the first match returns. info shows the card's
 * name without its "ModifierCard_" prefix, and GetCards exposes the linked prefab through
 * ICardHolder.
 */
using System.Collections.Generic;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Name("Has Modifier Card")]
public class ConditionTaskHasModifierCard : ConditionTask, ICardHolder
{
    [SerializeField, HideInInspector]
    public CardLink m_modifierCardPrefab = new CardLink();

    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            Card card = m_modifierCardPrefab.Resolve();
            if (card == null)
                return "<b>*SPECIFY MODIFIER CARD*<b>";

            // A prefab named ModifierCard_X reads as "X is equipped".
            string text = card.gameObject.name.Replace("ModifierCard_", string.Empty) + " is equipped";
            return text;
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        Modifiers.Data data = Player.Instance.ModifiersData;

        for (int i = 0; i < data.Blessings.Count; ++i)
        {
            Modifiers.ModifierData blessing = data.Blessings[i];
            // Matching uses AssetGuid, so any modifier whose card shares the link's asset counts.
            if (blessing.Card.AssetGuid == m_modifierCardPrefab.AssetGuid)
                return true;
        }

        for (int i = 0; i < data.Curses.Count; ++i)
        {
            Modifiers.ModifierData blessing = data.Curses[i];
            if (blessing.Card.AssetGuid == m_modifierCardPrefab.AssetGuid)
                return true;
        }

        return false;
    }

    //-----------------------------------------------------------------------
    //  ICardHolder implementation

    public IEnumerable<Card> GetCards()
    {
        // Yields at most one card: the resolved prefab, or nothing when the link does not resolve.
        Card modifierCardPrefab = m_modifierCardPrefab.Resolve();
        if (modifierCardPrefab != null)
            yield return modifierCardPrefab;
    }
}
