/*
 * Posts a rage-inciting stimulus from an AI actor, alternating between two targeting modes through
 * a static flag shared by every instance. FindTarget picks the valid target farthest from the
 * player. Begin resets a combat timer, raises a combat counter, plays effects and an animation,
 * and makes the actor invulnerable and ignore hits. The animation's exit forces the stimulus out
 * and completes the action. When the actor targets itself with delay skipping enabled, the
 * animation is skipped and CanComplete returns true instead. Complete reverts each change and
 * flips the mode.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentera;

public class ActionInciteRage : ActionPostSoftStimulus
{
  [SerializeField]
  private string m_animation;
  [SerializeField]
  private string m_timerId;
  [SerializeField]
  private string m_counterId;
  [SerializeField]
  private CombatFilter m_multiChargeFilter;
  [SerializeField]
  private CombatFilter m_rageFilter;
  [SerializeField]
  private string m_projectileEffect;
  [SerializeField]
  private string m_selfEffectStart;
  [SerializeField]
  private string m_selfEffectStop;
  [SerializeField]
  private string m_targetEffectStart;
  [SerializeField]
  private string m_targetEffectStop;
  [SerializeField]
  private bool m_ignoreDelayWhenTargetingSelf;
  private const int COUNTER_DELTA = 1;
  private bool m_ignoreHits;
  private bool m_invulnerable;
  private bool m_ignoreDelay;
  private bool m_effectsTriggered;
  private AIController m_aiController;
  private Destroyable m_destroyable;
  /// <summary>
  /// Shared by all instances: each Start overwrites it with a coin flip and each Complete flips it,
  /// so consecutive runs alternate modes.
  /// </summary>
  private static bool ApplyMultiChargeFilter = true;

  /// <summary>
  /// Changes the controller's IgnoreHits counter only on a real change, so repeated sets cannot
  /// unbalance it; Invulnerable does the same for Destroyable.
  /// </summary>
  private bool IgnoreHits
  {
    get
    {
      return m_ignoreHits;
    }
    set
    {
      if (m_ignoreHits == value)
        return;
      m_ignoreHits = value;
      if (m_ignoreHits)
        ++m_aiController.IgnoreHits;
      else
        --m_aiController.IgnoreHits;
    }
  }

  private bool Invulnerable
  {
    get
    {
      return m_invulnerable;
    }
    set
    {
      if (m_invulnerable == value)
        return;
      m_invulnerable = value;
      if (m_invulnerable)
        ++m_destroyable.Invulnerable;
      else
        --m_destroyable.Invulnerable;
    }
  }

  protected override void Start()
  {
    base.Start();
    ApplyMultiChargeFilter = (double) Random.value > 0.5;
    m_aiController = Actor.GetComponent<AIController>();
    m_destroyable = Actor.GetComponent<Destroyable>();
  }

  private void StartEffects()
  {
    if (m_effectsTriggered)
      return;
    m_effectsTriggered = true;
    m_aiController.EffectSet.Trigger(m_selfEffectStart, m_aiController.Model);
    if ((Object) StimulusTarget != (Object) null)
      m_aiController.EffectSet.Trigger(m_targetEffectStart, StimulusTarget.Controller.Model);
    // The projectile effect plays on the target's EffectSet and model, placed by the actor's
    // "incite_rage" attach node.
    Transform transform = m_aiController.Model.FindAttachNode("incite_rage");
    EffectContext local = new EffectContext() { Transform = transform };
    StimulusTarget.Controller.EffectSet.Trigger(m_projectileEffect, StimulusTarget.Controller.Model, local);
  }

  private void StopEffects()
  {
    if (!m_effectsTriggered)
      return;
    m_effectsTriggered = false;
    m_aiController.EffectSet.Trigger(m_selfEffectStop, m_aiController.Model);
    if ((Object) StimulusTarget != (Object) null)
      m_aiController.EffectSet.Trigger(m_targetEffectStop, StimulusTarget.Controller.Model);
  }

  protected override Targetable FindTarget()
  {
    Vector3 position = PlayerController.Instance.Targetable.transform.position;
    int farthestIndex = -1;
    // Squared distances keep the order of real distances; farthestIndex < 0 makes the first valid
    // target win, and null is returned when none is valid.
    float farthestSqrDistance = float.MinValue;
    List<Targetable> targets = CombatManager.Instance.Targets;
    for (int i = 0; i < targets.Count; ++i)
    {
      Targetable target = targets[i];
      if (this.IsValidTarget(target))
      {
        float sqrMagnitude = (position - target.transform.position).sqrMagnitude;
        if (farthestIndex < 0 || (double) sqrMagnitude > (double) farthestSqrDistance)
        {
          farthestSqrDistance = sqrMagnitude;
          farthestIndex = i;
        }
      }
    }
    if (farthestIndex >= 0)
      return targets[farthestIndex];
    return (Targetable) null;
  }

  protected override bool IsValidTarget(Targetable a_target)
  {
    if (!base.IsValidTarget(a_target))
      return false;
    // Multi-charge mode accepts only the actor's own Targetable and applies m_multiChargeFilter;
    // rage mode applies m_rageFilter to any base-valid target.
    CombatFilter combatFilter = !ActionInciteRage.ApplyMultiChargeFilter ? m_rageFilter : m_multiChargeFilter;
    return (!ActionInciteRage.ApplyMultiChargeFilter || object.ReferenceEquals((object) a_target, (object) m_aiController.Targetable)) && combatFilter.DoCheck(ActorTargetable, a_target);
  }

  protected override bool CanPostStimulus() => base.CanPostStimulus() || m_ignoreDelay;

  protected override bool CanComplete() => m_ignoreDelay;

  public override bool Begin()
  {
    if (!base.Begin())
      return false;
    // The timer is reset here and on every Process while this runs; Complete lowers the counter by
    // the same 1.
    CombatManager.Instance.ResetTimer(m_timerId);
    CombatManager.Instance.AddCounter(m_counterId, 1);
    // Targeting itself with m_ignoreDelayWhenTargetingSelf skips effects and animation and allows
    // immediate posting.
    m_ignoreDelay = m_ignoreDelayWhenTargetingSelf && object.ReferenceEquals((object) ActorTargetable, (object) StimulusTarget);
    if (!m_ignoreDelay)
    {
      StartEffects();
      m_aiController.Animator.Trigger(m_animation);
      m_aiController.Animator.SetStateExitedDelegate(m_animation, new AnimatorProxy.AnimationExitedDelegate(OnAnimationExit));
    }
    Invulnerable = true;
    IgnoreHits = true;
    return true;
  }

  public override bool Process()
  {
    if (!base.Process())
      return false;
    CombatManager.Instance.ResetTimer(m_timerId);
    return true;
  }

  public override void Complete()
  {
    base.Complete();
    ActionInciteRage.ApplyMultiChargeFilter = !ActionInciteRage.ApplyMultiChargeFilter;
    StopEffects();
    m_aiController.Animator.SetStateExitedDelegate(m_animation, (AnimatorProxy.AnimationExitedDelegate) null);
    Invulnerable = false;
    IgnoreHits = false;
    CombatManager.Instance.AddCounter(m_counterId, -1);
  }

  private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
  {
    // Forces the stimulus out even if the base delay has not passed, then completes.
    ForcePostStimulus();
    Complete();
  }
}
