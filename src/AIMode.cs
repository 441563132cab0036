/// <summary>
/// How an AI controller fights: the default is melee; IgnoreCombat keeps it out of the fight until reverted.
/// </summary>
public enum AIMode
{
    Melee,
    Ranged,
    IgnoreCombat,
    /// <summary>
    /// An alias: Combat has the same value as Melee, so the two compare equal.
    /// </summary>
    Combat = Melee,
}
