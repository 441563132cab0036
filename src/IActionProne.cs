/// <summary>
/// An action that keeps its actor down, or that the actor is getting up from.
/// </summary>
public interface IActionProne
{
    bool IsProne { get; }
}
