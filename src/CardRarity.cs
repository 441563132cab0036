// The rarity of a card. CardData.OverrideRarity holds it as an int, -1 (None) for no override.
public enum CardRarity
{
    None = -1,
    /// <summary>
    /// Values run from Common 0 to Mythic 3; reordering changes the meaning of stored int
    /// overrides.
    /// </summary>
    Common,
    Platinum,
    Brimstone,
    Mythic,
}
