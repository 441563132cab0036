/*
 * Spawns one child beam on engage and keeps its length matched to the origin's current AI target,
 * or to m_beamDistance when there is none. The beam reports contacts through Apply and Revert.
 * Each target gets effects once, and the returned mask is recorded so that leaving the beam
 * reverts exactly what was applied. When the beam ends it calls RemoveBeam, which disengages this
 * proxy and reverts every target still recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatProxyNorseShamanBeam : CombatProxy, ICombatProxyBeamParent
{
  //==================================================================================================================//
  //  Member Data                                                                                                     //
  //==================================================================================================================//

  [SerializeField]
  private float m_beamLife = 5f;

  [SerializeField]
  private float m_beamDistance =  10f;

  [SerializeField]
  private float m_beamGrowTime = 0.5f;

  [SerializeField]
  private CombatProxyBeam m_beamPrefab;

  private CombatProxyBeam m_beam;
  private AIController m_controller;
  private Targetable m_target;
  private float m_updatedBeamDistance;
  /// <summary>
  /// Last distance sent to the beam; Update calls UpdateTarget only when the new distance differs,
  /// so an unmoving target costs no beam updates.
  /// </summary>
  private float m_oldDistance;

  /// <summary>
  /// One entry per target currently inside the beam, paired with the mask ApplyEffects returned so
  /// RevertEffects undoes those same effects.
  /// </summary>
  private List<ProxyTarget> m_targets = new List<ProxyTarget>();

  //==================================================================================================================//
  //  Properties                                                                                                      //
  //==================================================================================================================//

  public override bool BlocksAI
  {
    get { return false; }
  }

  //==================================================================================================================//
  //  Methods                                                                                                         //
  //==================================================================================================================//

  protected void Update()
  {
    m_target = m_controller.Target;

    if (m_target != null)
    {
      m_updatedBeamDistance = (this.Origin.position - m_target.transform.position).magnitude;
    }
    else
    {
      m_updatedBeamDistance = m_beamDistance;
    }

    if (m_oldDistance != m_updatedBeamDistance)
    {
      m_oldDistance = m_updatedBeamDistance;

      // The distance becomes a point along Vector3.forward; e.g. a target 7 units from Origin
      // gives (0, 0, 7).
      m_beam.UpdateTarget(m_updatedBeamDistance * Vector3.forward);
    }
  }

  protected override void OnEngage()
  {
    // Both distances start equal, so the first Update sends nothing unless the target's distance
    // differs from m_beamDistance.
    m_updatedBeamDistance = m_beamDistance;
    m_oldDistance = m_updatedBeamDistance;

    // Update reads m_controller every frame, so Origin must carry an AIController before engaging.
    m_controller = this.Origin.GetComponent<AIController>();
    m_target = m_controller.Target;

    m_beam = ObjectUtils.Instantiate<CombatProxyBeam>(m_beamPrefab, this.transform, this.transform.position, this.transform.rotation);

    m_beam.Engage(this, m_updatedBeamDistance * Vector3.forward, m_beamLife, m_beamGrowTime);
  }

  protected override void OnDisengage()
  {   
    m_beam = null;

    // Each entry leaves the list before its effects are reverted.
    while (m_targets.Count > 0)
    {
      int index = m_targets.Count - 1;
      ProxyTarget target = m_targets[index];
      m_targets.RemoveAt(index);

      RevertEffects(new CombatTarget(target.Targetable), target.EffectMask);
    }
  }

  private bool IsTarget(Targetable a_target)
  {
    for (int index = 0; index < m_targets.Count; index++)
    {
      // A target already recorded is rejected, so repeated contact reports apply effects once.
      if (m_targets[index].Targetable == a_target)
        return false;
    }

    return base.IsTarget(a_target);
  }

  #region ICombatProxyBeamParent Methods

  public bool RevertOnExit
  {
    get { return true; }
  }

  public void RemoveBeam(CombatProxyBeam a_beam)
  {
    this.Disengage();
  }

  public void Apply(CombatProxyBeam a_beam, Targetable a_target)
  {
    if (IsTarget(a_target))
    {
      int mask = ApplyEffects(new CombatTarget(a_target), this.transform);

      ProxyTarget target = new ProxyTarget(a_target, mask);

      m_targets.Add(target);
    }
  }

  public void Revert(CombatProxyBeam a_beam, Targetable a_target)
  {
    int index = -1;

    for (int i = 0; i < m_targets.Count; i++)
    {
      if (m_targets[i].Targetable == a_target)
      {
        index = i;
        break;
      }
    }

    // A target that Apply rejected has no entry, so reverting it does nothing.
    if (index != -1)
    {
      ProxyTarget target = m_targets[index];
      m_targets.RemoveAt(index);

      RevertEffects(new CombatTarget(a_target), target.EffectMask);
    }
  }

  #endregion
}
