using UnityEngine;

/// <summary>
/// Shows an enum field as flags that can be combined.
/// </summary>
public class EnumFlagAttribute : PropertyAttribute
{
}
