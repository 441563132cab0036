/*
 * Matches cards that have a shard appearance.
 */
using System.Collections.Generic;

public class DeckBuilderShardFilter : DeckBuilderFilter
{
    public DeckBuilderShardFilter(IStringLibraryReader a_stringLibReader, StringLibrary a_stringLib) : base(a_stringLibReader, a_stringLib) { }
    public DeckBuilderShardFilter(IStringLibraryReader a_stringLibReader, StringLibrary a_stringLib, List<DeckBuilderFilter> a_subFilters) : base(a_stringLibReader, a_stringLib, a_subFilters) { }


    protected override bool OnCheck(Card a_card)
    {
        // A null shard appearance rejects the card here, but the base Check still tries any
        // sub-filters.
        if (a_card.GetShardAppearance() == null)
        {
            return false;
        }

        return true;
    }
}
