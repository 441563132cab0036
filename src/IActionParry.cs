/// <summary>
/// An attack that the player can parry and counter.
/// </summary>
public interface IActionParry
{
    ICombatEffectContainer Container { get; }

    /// <summary>
    /// When the attack can be parried, while it can.
    /// </summary>
    float? ParryTime { get; }

    bool CanCounter { get; }

    bool CanBePaused { get; }

    bool IsPushBack { get; }

    void Counter(bool a_pause);

    void CounterCancel();
}
