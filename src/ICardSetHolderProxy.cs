using System.Collections.Generic;

// Anything that leads to card set holders without holding card sets itself.
public interface ICardSetHolderProxy
{
    IEnumerable<ICardSetHolder> GetCardSetHolders();
}
