// How hard a chance shuffle is, from Easy to SuperHard (Dungeon.GetChanceShuffle clamps to that range).
// Normal is the middle one.
public enum ChanceDifficulty
{
    Easy,
    Medium,
    Hard,
    VeryHard,
    SuperHard,
    /// <summary>
    /// Normal shares Medium's value, so the two cannot be told apart once stored.
    /// </summary>
    Normal = Medium,
}
