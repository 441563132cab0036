/// <summary>
/// An action during which melee attacks miss unless it is vulnerable; each evaded attack consumes an evade.
/// </summary>
public interface IActionEvade
{
    bool Vulnerable { get; }

    void ConsumeEvade();
}
