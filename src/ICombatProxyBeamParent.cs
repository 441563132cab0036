/// <summary>
/// A proxy that owns beams: its beams apply and revert their effects through it, and tell it when they end.
/// </summary>
public interface ICombatProxyBeamParent
{
    /// <summary>
    /// Whether a target that leaves a beam has the beam's effects reverted.
    /// </summary>
    bool RevertOnExit { get; }

    void Apply(CombatProxyBeam a_beam, Targetable a_target);

    void Revert(CombatProxyBeam a_beam, Targetable a_target);

    void RemoveBeam(CombatProxyBeam a_beam);
}
