/// <summary>
/// Which piece of the player's equipment an ability comes from.
/// </summary>
public enum AbilitySource
{
    /// <summary>
    /// None is for abilities tied to neither the weapon nor the artifact.
    /// </summary>
    None,
    Weapon,
    Artifact,
}
