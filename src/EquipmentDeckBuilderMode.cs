/*
 * Deck builder mode for equipment cards. It builds the same All filter as the encounter mode,
 * followed by the base filters, but finds which token, shard and new sub-filters apply by scanning
 * the cards itself. User edits turn off automatic equipment selection. Cards sort by the base
 * comparison, then equipment type, then cached title.
 */
using Fentera.Data;
using System.Collections.Generic;

public class EquipmentDeckBuilderMode : BrowserDeckBuilderMode<EquipmentCard>
{
    public override PlayerCardSet CardSet => Player.Instance.DeckCardSet;
    public override List<CardData> Source => PlayerDeckDataOwner.PlayerDeckData.EquipmentCardData;
    public override int CardLimit => Challenge.Instance.Dungeon.EquipmentCardCount;
    public override IEnumerable<Dungeon.CardRarityRule> RarityRules => Challenge.Instance.Dungeon.GetRarityRules(Dungeon.DeckType.Equipment);


    public override IEnumerable<DeckBuilderFilter> GetFilters(List<Card> a_cards)
    {
        var allSubs = new List<DeckBuilderFilter>();
        var checkSubs = new List<DeckBuilderFilter>();

        var globalVarStrings = GlobalStrings.Instance;
        var globalStringLib = GlobalStringLibrary.Instance;

        var allSub = new DeckBuilderFilter(globalVarStrings.All, globalStringLib);
        allSubs.Add(allSub);

        var tokenSub = new DeckBuilderTokenFilter(globalVarStrings.Token, globalStringLib);
        checkSubs.Add(tokenSub);

        if (!ShardManager.DISABLE_SHARDS)
        {
            var shardSub = new DeckBuilderShardFilter(globalVarStrings.Shard, globalStringLib);
            checkSubs.Add(shardSub);
        }

        var newSub = new DeckBuilderNewFilter(globalVarStrings.New, globalStringLib);
        checkSubs.Add(newSub);


        // Each card is tested against the remaining candidates. A candidate that matches is moved
        // into allSubs once, and the scan stops when none remain.
        for (int c = 0; c < a_cards.Count && checkSubs.Count > 0; c++)
        {
            var card = a_cards[c];

            // Walking backwards lets Remove run inside the loop without skipping a candidate. If
            // the first card matches both token and new, allSubs receives new before token.
            for (int s = checkSubs.Count - 1; s >= 0; s--)
            {
                var sub = checkSubs[s];
                if (sub.Check(card) == true)
                {
                    allSubs.Add(sub);
                    checkSubs.Remove(sub);
                }
            }

            if (checkSubs.Count == 0)
            {
                break;
            }
        }

        if (allSubs.Count <= 1)
        {
            // no point in having 'all' sub-filters when there's only one
            allSubs.Clear();
        }

        var all = new DeckBuilderFilter(globalVarStrings.All, globalStringLib, allSubs);
        yield return all;

        foreach (var filter in base.GetFilters(a_cards))
        {
            yield return filter;
        }
    }


    protected override void OnUserModifiedCardSet()
    {
        Challenge.Instance.PlayerDeckData.AutoEquipment = false;
    }

    
    protected override int OnCompareCards(Card a_cardA, Card a_cardB)
    {
        int compareBase = base.OnCompareCards(a_cardA, a_cardB);
        if (compareBase != 0)
        {
            return compareBase;
        }

        int equipmentTypeCompare = EquipmentCard.CompareEquipmentType(a_cardA as EquipmentCard, a_cardB as EquipmentCard);
        if (equipmentTypeCompare != 0)
        {
            return equipmentTypeCompare;
        }

        // Cards of the same equipment type fall back to title order.
        int titleCompare = a_cardA.CachedTitle.CompareTo(a_cardB.CachedTitle);
        if (titleCompare != 0)
        {
            return titleCompare;
        }

        return 0;
    }
}
