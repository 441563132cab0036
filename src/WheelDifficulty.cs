// How hard a wheel spin is, from Easy to SuperHard (Dungeon.GetWheelSpin clamps to that range).
public enum WheelDifficulty
{
    /// <summary>
    /// Easy is 0, the default, so an unset WheelSpinTask difficulty is Easy.
    /// </summary>
    Easy,
    Medium,
    Hard,
    VeryHard,
    SuperHard,
}
