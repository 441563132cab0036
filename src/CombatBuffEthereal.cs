/// <summary>
/// A buff that makes its target ethereal for its duration (without end if none is set) or until it next attacks.
/// </summary>
public class CombatBuffEthereal : CombatBuffPacifist
{
    /// <summary>
    /// Uses the Pacifist ending rules with the ethereal effect's own duration.
    /// </summary>
    public CombatBuffEthereal(CombatEffectBuffEthereal a_effect, Controller a_target) : base(a_effect, a_target, a_effect.Duration)
    {
    }
}
