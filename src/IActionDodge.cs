/// <summary>
/// A dodge: attacks that can be parried miss the dodging actor.
/// </summary>
public interface IActionDodge
{
}
