using System;

/// <summary>
/// How many slots of each kind a behaviour class takes.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class TaxonomySlotsAttribute : Attribute
{
    public int First;
    public int Second;

    /// <summary>
    /// The counts for the two kinds of slot, in that order.
    /// </summary>
    public TaxonomySlotsAttribute(int a_first, int a_second)
    {
        First = a_first;
        Second = a_second;
    }
}
