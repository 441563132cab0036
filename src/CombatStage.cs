/// <summary>
/// When in an attack an effect container applies; each stage is the one before it shifted left by one.
/// </summary>
public enum CombatStage
{
    None        = 0,
    NONE        = None,
    Undefined   = None,
    /// <summary>
    /// Each stage is a single bit, so stages can be combined into one mask.
    /// </summary>
    Start       = (1 << 0),
    PreHit      = (1 << 1),
    Immediate   = (1 << 2),
    Primary     = (1 << 3),
    Melee       = (1 << 4),
    Hit         = (1 << 5),
    Impact      = (1 << 6),
    Damage      = (1 << 7),
    Fixed       = (1 << 8),
    End         = (1 << 9),
}
