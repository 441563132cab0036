using System;

/// <summary>
/// The faction a creature belongs to; a mask, so that cards and filters can name several factions.
/// Every name has a value of its own: AIManager keys a dictionary by each value of Enum.GetValues.
/// </summary>
[Flags]
public enum CreatureType
{
    None        = 0,
    Player      = (1 << 0),
    Companion   = (1 << 1),
    Dealer      = (1 << 2),
    Empire      = (1 << 3),
    Norse       = (1 << 4),
    Wraith      = (1 << 5),
    Ogre        = (1 << 6),
    Mage        = (1 << 7),
    Thieves     = (1 << 8),
    Necromancer = (1 << 9),
    Treants     = (1 << 10),
    Skulls      = (1 << 11),
    Shadows     = (1 << 12),
    Goblin      = (1 << 13),
    Corrupted   = (1 << 14),
    /// <summary>
    /// Undefined sits on bit 30, apart from the faction bits. All sets every bit, so it includes
    /// Undefined as well.
    /// </summary>
    Undefined   = (1 << 30),
    All         = ~0,
}
