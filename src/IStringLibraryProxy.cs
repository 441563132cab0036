using System.Collections.Generic;

/// <summary>
/// A component that lends further string libraries to the string library beside it.
/// </summary>
public interface IStringLibraryProxy
{
    /// <summary>
    /// Enumerated on each read; an empty sequence lends no libraries.
    /// </summary>
    IEnumerable<StringLibrary> ProxyStringLibraries { get; }
}
