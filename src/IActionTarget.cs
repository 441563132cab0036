/// <summary>
/// An action that is aimed at a target.
/// </summary>
public interface IActionTarget
{
    Targetable Target { get; }
}
