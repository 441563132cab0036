using System;

/// <summary>
/// What kind of attack an effect container is; a mask, so that filters can name several.
/// </summary>
[Flags]
public enum CombatCategory
{
    None            = 0,
    /// <summary>
    /// An alias with the same value as None.
    /// </summary>
    NONE            = None,
    LightMelee      = (1 << 0),
    HeavyMelee      = (1 << 1),
    Melee           = (1 << 2),
    Ranged          = (1 << 3),
    RangedAI        = (1 << 4),
    Beam            = (1 << 5),
    Ability         = (1 << 6),
    Artifact        = (1 << 7),
    Parry           = (1 << 8),
    Spawner         = (1 << 9),
    Damage          = (1 << 10),
    /// <summary>
    /// All melee and ranged kinds. Beam, Ability and the later flags are left out.
    /// </summary>
    HitAndBlockable = LightMelee | HeavyMelee | Melee | Ranged | RangedAI,
    /// <summary>
    /// All bits are set, so every category matches.
    /// </summary>
    Any             = ~0,
    AnyCategory     = Any,
}
