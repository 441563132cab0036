/// <summary>
/// An effect that an EffectSet can trigger.
/// </summary>
public interface IEffect
{
}
