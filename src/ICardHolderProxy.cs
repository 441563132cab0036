using System.Collections.Generic;

// Anything that leads to card holders without holding cards itself (a token owner, a dungeon, a combat task).
public interface ICardHolderProxy
{
    IEnumerable<ICardHolder> GetCardHolders();
    IEnumerable<ICardHolderProxy> GetCardHolderProxies();
}
