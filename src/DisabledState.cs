/// <summary>
/// The disabling states of a Controller that effects can track.
/// </summary>
public enum DisabledState
{
    /// <summary>
    /// Values follow declaration order from zero, starting with Stunned.
    /// </summary>
    Stunned,
    Prone,
    Frozen,
    Exhausted,
    Snared,
}
