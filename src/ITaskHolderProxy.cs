using System.Collections.Generic;

// Anything that leads to task holders without holding tasks itself (a trial, a spice, a dungeon).
public interface ITaskHolderProxy
{
    IEnumerable<ITaskHolder> GetTaskHolders();
    /// <summary>
    /// Proxies can lead to further proxies, so callers must walk them recursively.
    /// </summary>
    IEnumerable<ITaskHolderProxy> GetTaskHolderProxies();
}
