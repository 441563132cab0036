/// <summary>
/// A CombatEffectHit that found no target: told to the source's controller (Miss).
/// </summary>
public struct Miss
{
    /// <summary>
    /// The hit that resolved without finding any target.
    /// </summary>
    public CombatEffectHit Effect;
}
