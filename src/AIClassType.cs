/// <summary>
/// The class of a monster in a deck: basic, advanced or elite.
/// </summary>
public enum AIClassType
{
    /// <summary>
    /// The underlying values are 0, 1 and 2, in the order listed.
    /// </summary>
    Basic,
    Advanced,
    Elite,
}
