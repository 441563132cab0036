/*
 * Loadout deck builder mode, drawing on the loadout card set and the loadout deck data. Its
 * stockpile offers only those equipment cards from the pool that pass the deck requirements with
 * no rarity rules. User edits turn off automatic loadout. Cards sort by the base comparison, then
 * card kind, then equipment type when both cards are equipment.
 */
using Fentera.Data;
using System;
using System.Collections.Generic;

public class LoadoutDeckBuilderMode : BrowserDeckBuilderMode<Card>
{
    public override PlayerCardSet CardSet => Player.Instance.LoadoutCardSet;
    public override List<CardData> Source => PlayerDeckDataOwner.PlayerDeckData.LoadoutCardData;
    public override int CardLimit => Challenge.Instance.Dungeon.LoadoutCardCount;
    public override IEnumerable<Dungeon.CardRarityRule> RarityRules => Challenge.Instance.Dungeon.GetRarityRules(Dungeon.DeckType.Loadout);
    public override IEnumerable<Card> StockpileCards
    {
        get
        {
            for (int i = 0; i < CardPoolSourceCards.Count; i++)
            {
                // A null result from CheckRequirements means no requirement failed, the same
                // convention the tooltip set relies on.
                if (CardPoolSourceCards[i] is EquipmentCard card
                    && PlayerDeckUtils.CheckRequirements(card, PlayerDeckDataOwner, Source, null) == null)
                {
                    yield return card;
                }
            }
        }
    }


    protected override void OnUserModifiedCardSet()
    {
        Challenge.Instance.PlayerDeckData.AutoLoadout = false;
    }


    protected override int OnCompareCards(Card a_cardA, Card a_cardB)
    {
        var compareBase = base.OnCompareCards(a_cardA, a_cardB);
        if (compareBase != 0)
        {
            return compareBase;
        }

        int compareType = CompareCardType(a_cardA, a_cardB);
        if (compareType != 0)
        {
            return compareType;
        }

        if (a_cardA is EquipmentCard equipmentA && a_cardB is EquipmentCard equipmentB)
        {
            int compareEquipmentType = EquipmentCard.CompareEquipmentType(equipmentA, equipmentB);
            if (compareEquipmentType != 0)
            {
                return compareEquipmentType;
            }
        }

        return 0;
    }
    

    private int CompareCardType(Card a_cardA, Card a_cardB)
    {
        int typeOrderA = GetCardTypeOrder(a_cardA.GetType());
        int typeOrderB = GetCardTypeOrder(a_cardB.GetType());
        return typeOrderA.CompareTo(typeOrderB);
    }


    /// <summary>
    /// IsAssignableFrom lets subclasses count, and the kinds are tested in order. A fortune card
    /// (0) against a modifier card (2) compares as -1, so fortune cards sort first. Kinds not
    /// listed here sort last with int.MaxValue.
    /// </summary>
    private int GetCardTypeOrder(Type a_type)
    {
        if (typeof(FortuneCard).IsAssignableFrom(a_type))
        {
            return 0;
        }
        else if (typeof(EquipmentCard).IsAssignableFrom(a_type))
        {
            return 1;
        }
        else if (typeof(ModifierCard).IsAssignableFrom(a_type))
        {
            return 2;
        }
        else
        {
            return int.MaxValue;
        }
    }
}
