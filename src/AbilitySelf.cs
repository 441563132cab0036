/// <summary>
/// An ability that the player uses on themself.
/// </summary>
public class AbilitySelf : Ability
{
}
