using System;

/// <summary>
/// How one targetable stands to another (Targetable.GetRelationship); a mask, so that filters can name several.
/// </summary>
[Flags]
public enum RelationshipType
{
    /// <summary>
    /// One bit each, so values combine. For example, Ally | Enemy is 6.
    /// </summary>
    Self    = (1 << 0),
    Ally    = (1 << 1),
    Enemy   = (1 << 2),
    Neutral = (1 << 3),
}
