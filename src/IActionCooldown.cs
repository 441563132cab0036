/// <summary>
/// An action that cannot run again until its cooldown has passed.
/// </summary>
public interface IActionCooldown
{
    bool IsCoolingDown { get; }
}
