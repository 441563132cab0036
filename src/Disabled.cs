/// <summary>
/// A disabling state (stun, prone, freeze...) of a controller: from Time for Duration seconds, or until unlocked.
/// </summary>
public struct Disabled
{
    /// <summary>
    /// Start time of the state; together with Duration it gives the end, unless Locked.
    /// </summary>
    public float Time;
    public float Duration;
    public bool  Locked;
}
