/// <summary>
/// An action that picks its own target.
/// </summary>
public interface IActionFindTarget
{
    Targetable FindTarget();
}
