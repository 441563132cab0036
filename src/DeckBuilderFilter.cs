/*
 * Matches a card when its own OnCheck accepts it or, failing that, when any sub-filter's Check
 * does, recursing through nested sub-filters. The base OnCheck accepts every card, so a plain
 * instance matches everything and subclasses narrow the test by overriding OnCheck. The name
 * reader and string library are kept for display, and GetOrder gives a default sort key of 0.
 */
using System.Collections.Generic;

public class DeckBuilderFilter : IStringLibraryOwner
{
    private IStringLibraryReader m_name;
    private List<DeckBuilderFilter> m_subFilters = new List<DeckBuilderFilter>();
    private StringLibrary m_stringLibrary;


    public DeckBuilderFilter(IStringLibraryReader a_stringLibReader, StringLibrary a_stringLib)
    {
        Init(a_stringLibReader, a_stringLib, new List<DeckBuilderFilter>());
    }
    

    public DeckBuilderFilter(IStringLibraryReader a_stringLibReader, StringLibrary a_stringLib, List<DeckBuilderFilter> a_subFilters)
    {
        Init(a_stringLibReader, a_stringLib, a_subFilters);
    }


    public IStringLibraryReader Name => m_name;
    public List<DeckBuilderFilter> SubFilters => m_subFilters;


    private void Init(IStringLibraryReader a_stringLibReader, StringLibrary a_stringLib, List<DeckBuilderFilter> a_subFilters)
    {
        m_name = a_stringLibReader;
        m_stringLibrary = a_stringLib;
        // The caller's list reference is stored as is, so later changes to that list change which
        // sub-filters Check consults.
        m_subFilters = a_subFilters;
    }


    protected virtual bool OnCheck(Card a_card)
    {
        return true;
    }


    public virtual int GetOrder(Card a_card)
    {
        return 0;
    }


    public bool Check(Card a_card)
    {
        if (OnCheck(a_card))
        {
            return true;
        }
        else
        {
            // Sub-filters are consulted only when OnCheck rejects the card, and the first one that
            // matches ends the search.
            for (int i = m_subFilters.Count, s = 0; s < i; s++)
            {
                var subFilter = m_subFilters[s];
                if (subFilter.Check(a_card))
                {
                    return true;
                }
            }
        }

        return false;
    }


    public StringLibrary StringLibrary => m_stringLibrary;
}
