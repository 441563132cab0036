/// <summary>
/// An action that takes its actor out of the level; the level waits until it is done.
/// </summary>
public interface IActionLevelOut
{
    bool IsDone { get; }
}
