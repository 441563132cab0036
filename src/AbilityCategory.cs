/// <summary>
/// The kind of ability; PlayerUtils.GetPlayerAbility casts to the matching Ability class.
/// </summary>
public enum AbilityCategory
{
    /// <summary>
    /// Each member after None pairs with the Ability subclass of the same name.
    /// </summary>
    None,
    Self,
    Melee,
    Ranged,
    Thrown,
}
