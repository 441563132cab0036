/// <summary>
/// An AI attack; a polite one lets others attack the same target in turn.
/// </summary>
public interface IActionAICombat
{
    bool IsPolite { get; }
}
