using System;

/// <summary>
/// How a weapon is held; a mask, so that an option can accept several.
/// </summary>
[Flags]
public enum Handedness
{
    None         = 0,
    /// <summary>
    /// An alias of None; both are 0 and compare equal.
    /// </summary>
    Neither      = None,
    OneHanded    = (1 << 0),
    TwoHanded    = (1 << 1),
    DualWielding = (1 << 2),
}
