/// <summary>
/// How heavy a piece of armour is.
/// </summary>
public enum ArmourCategory
{
    /// <summary>
    /// Declared first, so Light is the default value.
    /// </summary>
    Light,
    Medium,
    Heavy,
}
