/// <summary>
/// An action that other actions may interrupt once it can transition, or until its point of no return.
/// </summary>
public interface IActionTransition
{
    bool CanTransition { get; }

    bool HasReachedPointOfNoReturn { get; }
}
