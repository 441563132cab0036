/*
 * Matches cards the current profile has not seen; seen cards can still pass through the base
 * class's sub-filters.
 */
using System.Collections.Generic;

public class DeckBuilderNewFilter : DeckBuilderFilter
{
    public DeckBuilderNewFilter(IStringLibraryReader a_stringLibReader, StringLibrary a_stringLib) : base(a_stringLibReader, a_stringLib) { }
    public DeckBuilderNewFilter(IStringLibraryReader a_stringLibReader, StringLibrary a_stringLib, List<DeckBuilderFilter> a_subFilters) : base(a_stringLibReader, a_stringLib, a_subFilters) { }


    protected override bool OnCheck(Card a_card)
    {
        return !Card.IsSeen(a_card, ProfileManager.Instance.Profile);
    }
}
