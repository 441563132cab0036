using System;

/// <summary>
/// The description of a behaviour class shown where the behaviours are listed.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class TaxonomyDescriptionAttribute : Attribute
{
    public string Description;

    /// <summary>
    /// Only one per class, since AttributeUsage leaves AllowMultiple false.
    /// </summary>
    public TaxonomyDescriptionAttribute(string a_description)
    {
        Description = a_description;
    }
}
