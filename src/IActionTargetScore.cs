/// <summary>
/// An action that changes how its actor scores as a target for an attack of the given mode.
/// </summary>
public interface IActionTargetScore
{
    float GetTargetScoreOffset(ActionMelee.Mode a_attackMode);
}
