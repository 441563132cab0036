// What an attack can be countered with: nothing, a melee counter or a ranged counter.
public enum CounterMode
{
    /// <summary>
    /// As value 0, None is what an unset field holds.
    /// </summary>
    None,
    Melee,
    Ranged,
}
