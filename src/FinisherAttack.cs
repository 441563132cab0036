/// <summary>
/// Which way round a prone target is to the player: a finisher is played to the front or the rear.
/// </summary>
public enum FinisherDirection
{
    /// <summary>
    /// Members take their int values from their order. Inserting one ahead of another shifts the
    /// values of all those after it.
    /// </summary>
    Front,
    Rear,
}

/// <summary>
/// How far a finisher lunges to reach its prone target.
/// </summary>
public enum FinisherDistance
{
    Short,
    Long,
}

/// <summary>
/// The set of finisher animations, by the kind of creature finished.
/// </summary>
public enum FinisherFaction
{
    Default,
    Large,
}

/// <summary>
/// The finisher that PlayerCombatProne picked for a prone target: the attack and the animator values that select
/// its animation.
/// </summary>
public class FinisherAttack
{
    public PlayerCombatAttack attack;
    public FinisherFaction faction;
    public FinisherDirection direction;
    public FinisherDistance distance;
    public int variant;
    public float targetHideRenderersTime;
}
