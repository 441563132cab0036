/// <summary>
/// An action that can say whether it may start now, and how costly asking is (cheaper checks are asked first).
/// </summary>
public interface IActionCondition
{
    int CheckCost { get; }

    bool Check();
}
