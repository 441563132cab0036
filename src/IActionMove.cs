/// <summary>
/// An action that moves its actor.
/// </summary>
public interface IActionMove
{
    bool Moving { get; }
}
