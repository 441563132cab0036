using System;

/// <summary>
/// The kind of a weapon (WeaponRef.Category); a mask, so that filters can name several.
/// </summary>
[Flags]
public enum WeaponCategory
{
    /// <summary>
    /// One bit per kind, so kinds combine: Sword | Axe is 3.
    /// </summary>
    Sword   = (1 << 0),
    Axe     = (1 << 1),
    Mace    = (1 << 2),
    Hammer  = (1 << 3),
}
