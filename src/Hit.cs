using UnityEngine;

/// <summary>
/// A hit that a CombatEffectHit dealt: told to the source's controller (Hit) and the target's (HitBy).
/// </summary>
public struct Hit
{
    /// <summary>
    /// A struct, so each controller receives its own copy and changes to it are not shared.
    /// </summary>
    public string Id;
    public CombatEffectHit Effect;
    public Targetable Target;
    public Targetable Source;
    public Vector3 Position;
    public Vector3 Direction;
    public bool Blocked;
    public bool BlockBreaker;
    public bool HitWasBlockBreaker;
}
