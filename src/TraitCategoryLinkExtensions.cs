using System.Collections.Generic;

// Resolves trait category links to their categories, as Trait writes `links.Resolve()` (see CardLinkExtensions).
public static class TraitCategoryLinkExtensions
{
    public static IEnumerable<TraitCategory> Resolve(this IEnumerable<TraitCategoryLink> a_links)
    {
        // Fixes the link and target types so call sites can write links.Resolve() without type
        // arguments.
        return a_links.Resolve<TraitCategoryLink, TraitCategory>();
    }
}
