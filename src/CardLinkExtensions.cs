using System.Collections.Generic;

// Resolves card links to their cards: AssetLinkEnumerableExtensions.Resolve with the types named, as callers
// write `links.Resolve()` and C# cannot infer the asset type from the link type.
public static class CardLinkExtensions
{
    /// <summary>
    /// Resolved cards can be null; CardSet.Save and Validate check for them.
    /// </summary>
    public static IEnumerable<Card> Resolve(this IEnumerable<CardLink> a_links)
    {
        return a_links.Resolve<CardLink, Card>();
    }
}
