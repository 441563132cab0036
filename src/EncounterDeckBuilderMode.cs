/*
 * Deck builder mode for encounter cards. It reads its source list, limit and rarity rules from the
 * current player deck data and dungeon. GetFilters yields an All filter first and then the base
 * mode's filters. The All filter's sub-filters are a catch-all plus whichever token, shard and new
 * filters pass CardListHasFilter for the given cards. Any user edit turns off automatic encounter
 * selection. Cards sort by the base comparison, then token, shard, unseen and platinum cards
 * first.
 */
using Fentera.Data;
using System.Collections.Generic;
using static Dungeon;

public class EncounterDeckBuilderMode : BrowserDeckBuilderMode<EncounterCard>
{
    public override PlayerCardSet CardSet => Player.Instance.DeckCardSet;
    public override List<CardData> Source => PlayerDeckDataOwner.PlayerDeckData.EncounterCardData;
    public override int CardLimit => Challenge.Instance.Dungeon.EncounterCardCount;
    public override IEnumerable<CardRarityRule> RarityRules => Challenge.Instance.Dungeon.GetRarityRules(DeckType.Encounter);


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

        // The shard sub-filter is offered only while shards are enabled.
        if (!ShardManager.DISABLE_SHARDS)
        {
            var shardSub = new DeckBuilderShardFilter(globalVarStrings.Shard, globalStringLib);
            checkSubs.Add(shardSub);
        }

        var newSub = new DeckBuilderNewFilter(globalVarStrings.New, globalStringLib);
        checkSubs.Add(newSub);

        for (int c = 0; c < checkSubs.Count; c++)
        {
            var sub = checkSubs[c];
            if (CardListHasFilter(sub, a_cards) == true)
            {
                allSubs.Add(sub);
            }
        }

        // Through its base OnCheck, the All filter itself accepts every card, so its sub-filter
        // list changes what it holds, not what it matches.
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
        Challenge.Instance.PlayerDeckData.AutoEncounter = false;
    }


    protected override int OnCompareCards(Card a_cardA, Card a_cardB)
    {
        int compareBase = base.OnCompareCards(a_cardA, a_cardB);
        if (compareBase != 0)
        {
            return compareBase;
        }

        // A card with a token gives false here, and false.CompareTo(true) is -1, so token cards
        // sort ahead of the rest. The shard, seen and platinum checks below use the same pattern.
        bool tokenA = a_cardA.GetTokenAppearance() == null;
        bool tokenB = a_cardB.GetTokenAppearance() == null;
        int tokenCompare = tokenA.CompareTo(tokenB);
        if (tokenCompare != 0)
        {
            return tokenCompare;
        }

        bool shardA = a_cardA.GetShardAppearance() == null;
        bool shardB = a_cardB.GetShardAppearance() == null;
        int shardCompare = shardA.CompareTo(shardB);
        if (shardCompare != 0)
        {
            return shardCompare;
        }

        bool seenA = Card.IsSeen(a_cardA, ProfileManager.Instance.Profile);
        bool seenB = Card.IsSeen(a_cardB, ProfileManager.Instance.Profile);
        int seenCompare = seenA.CompareTo(seenB);
        if (seenCompare != 0)
        {
            return seenCompare;
        }

        // Platinum cards sort ahead of every other rarity.
        bool notPlatCompareA = a_cardA.Rarity != CardRarity.Platinum;
        bool notPlatCompareB = a_cardB.Rarity != CardRarity.Platinum;
        int ratityCompare = notPlatCompareA.CompareTo(notPlatCompareB);
        if (ratityCompare != 0)
        {
            return ratityCompare;
        }

        return 0;
    }
}
