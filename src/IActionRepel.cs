/// <summary>
/// An action that keeps attackers away while it runs; the higher the level, the stronger (see AITarget).
/// </summary>
public interface IActionRepel
{
    int Repellent { get; }
}
