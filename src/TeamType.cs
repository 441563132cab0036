using System;

/// <summary>
/// The side a targetable fights on; a mask, so that searches and filters can name several teams.
/// </summary>
[Flags]
public enum TeamType
{
    /// <summary>
    /// Zero means no team, so test membership with a bitwise AND rather than with equality.
    /// </summary>
    NONE    = 0,
    Player  = (1 << 0),
    Enemy   = (1 << 1),
    Neutral = (1 << 2),
    All     = Player | Enemy | Neutral,
}
