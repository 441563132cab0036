/*
 * Runs one spawned shadow proxy as a small state machine driven by Update. Spawn plays an
 * animation whose exit callback moves it to Idle. PreCharge waits for the charge animation's exit
 * callback before entering Charge. Spawn, Idle and Charge each test nearby Player-team targets and
 * report each new hit through OnHitHandler. OnHit, Terminate or the end of a charge mark the proxy
 * dead, which starts a fade-out. Once DeathDuration has passed, the proxy drops to None, and it is
 * destroyed only after Terminate has been called.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionShadowMultiChargeProxy : MonoBehaviour
{
  /// <summary>
  /// None is 1 rather than 0, so a bitwise mask can exclude it like any other state.
  /// </summary>
  [System.Flags]
  public enum State
  {
    None = 1,
    Idle = 2,
    Spawn = 4,
    PreCharge = 8,
    Charge = 16, // 0x00000010
  }

  public delegate void OnHitCallback(
    ActionShadowMultiChargeProxy a_source,
    Targetable a_target);

  private const TeamType TARGET_TEAM_TYPE_MASK = TeamType.Player;
  /// <summary>
  /// Every state except None is hittable: for None, ~1 &amp; 1 is 0, while every other value shares
  /// a bit with the mask.
  /// </summary>
  private const ActionShadowMultiChargeProxy.State HITTABLE_STATE_MASK = ~ActionShadowMultiChargeProxy.State.None;
  /// <summary>
  /// Tracks whether the melee effect is running, so that start and stop calls stay paired even when
  /// they are requested twice.
  /// </summary>
  private bool m_meleeEffectActive;
  [SerializeField]
  private string m_animationIdle = "ProxyIdle";
  [SerializeField]
  private string m_animationSpawn = "ProxySpawn";
  [SerializeField]
  private string m_animationCharge = "ProxyCharge";
  [SerializeField]
  private string m_fadeInShaderEvent = "DeathFadeIn";
  [SerializeField]
  private string m_fadeOutShaderEvent = "DeathFadeOut";
  [SerializeField]
  private float m_chargeProxyRadius = 1f;
  [SerializeField]
  private float m_chargeSpeed = 1f;
  [SerializeField]
  private float m_maxChargeDuration = 1f;
  [SerializeField]
  private float m_deathDuration = 0.25f;
  /// <summary>
  /// Targets already hit by this proxy. The list is never cleared, so each target can be hit at
  /// most once in the proxy's lifetime.
  /// </summary>
  private List<Targetable> m_hitTargets = new List<Targetable>();
  /// <summary>
  /// Start point and unit direction of the charge, fixed once on entering Charge. The charge
  /// therefore runs in a straight line even if the target moves.
  /// </summary>
  private Vector3 m_from;
  private Vector3 m_direction;
  private Model m_model;
  private bool m_dead;
  /// <summary>
  /// Set only by Terminate. Until then, a proxy that reaches None stays in the scene instead of
  /// being destroyed.
  /// </summary>
  private bool m_canTerminate;
  private float m_deathTime;
  private ActionShadowMultiChargeProxy.State m_currState = ActionShadowMultiChargeProxy.State.None;
  private float m_stateEnterTime;

  public ActionShadowMultiChargeProxy.OnHitCallback OnHitHandler { get; set; }

  public Targetable Target { get; set; }

  public EffectSet CombatEffectSet { get; set; }

  public string AnimationIdle
  {
    get => this.m_animationIdle;
    set => this.m_animationIdle = value;
  }

  public string AnimationSpawn
  {
    get => this.m_animationSpawn;
    set => this.m_animationSpawn = value;
  }

  public string AnimationCharge
  {
    get => this.m_animationCharge;
    set => this.m_animationCharge = value;
  }

  public float ChargeProxyRadius
  {
    get => this.m_chargeProxyRadius;
    set => this.m_chargeProxyRadius = value;
  }

  public float ChargeSpeed
  {
    get => this.m_chargeSpeed;
    set => this.m_chargeSpeed = value;
  }

  public float MaxChargeDuration
  {
    get => this.m_maxChargeDuration;
    set => this.m_maxChargeDuration = value;
  }

  public bool FinishedCharge
  {
    // Uses the same elapsed-time test that ProcessCharge uses to end the charge, measured from the
    // last state change.
    get => (double) Time.time - (double) this.m_stateEnterTime >= (double) this.m_maxChargeDuration;
  }

  public float DeathDuration
  {
    get => this.m_deathDuration;
    set => this.m_deathDuration = value;
  }

  public ActionShadowMultiChargeProxy.State CurrentState
  {
    get => this.m_currState;
    // Assigning the current value does nothing, so exit and enter hooks run only on a real change,
    // and in exit-then-enter order.
    set
    {
      if (value == this.m_currState)
        return;
      this.OnStateExit(this.m_currState);
      this.m_currState = value;
      this.OnStateEnter(this.m_currState);
    }
  }

  private Model Model
  {
    get
    {
      if ((Object) this.m_model == (Object) null)
        this.m_model = ModelUtils.GetModel<ActionShadowMultiChargeProxy>(this);
      return this.m_model;
    }
  }

  private bool Dead
  {
    get => this.m_dead;
    // Setting false is ignored, so a proxy cannot come back to life. The first true records the
    // death time, stops the melee effect and fires the fade-out shader event.
    set
    {
      if (!value || this.m_dead == value)
        return;
      this.m_dead = value;
      if (this.m_dead)
      {
        this.m_deathTime = Time.time;
        this.StopMeleeEffect();
      }
      AnimatorEvents animatorEvents = this.Model.AnimatorProxy.GetAnimatorEvents();
      if (!((Object) animatorEvents != (Object) null))
        return;
      animatorEvents.TriggerUnmanagedShaderAnimationEvent(!this.m_dead ? this.m_fadeInShaderEvent : this.m_fadeOutShaderEvent);
    }
  }

  private void Update()
  {
    // With DeathDuration 0.25 and a death at time 10, the clamped ratio reaches 1 at time 10.25,
    // and the state is forced to None. That also stops the melee effect through OnStateEnter.
    if (this.Dead)
    {
      if ((double) Mathf.Clamp01((Time.time - this.m_deathTime) / this.DeathDuration) == 1.0)
        this.CurrentState = ActionShadowMultiChargeProxy.State.None;
    }
    // PreCharge has no per-frame case; it only waits for the charge animation's exit callback.
    switch (this.CurrentState)
    {
      case ActionShadowMultiChargeProxy.State.None:
        if (!this.m_canTerminate)
          break;
        ObjectUtils.Destroy(this.gameObject);
        break;
      case ActionShadowMultiChargeProxy.State.Idle:
        this.ProcessIdle();
        break;
      case ActionShadowMultiChargeProxy.State.Spawn:
        this.ProcessSpawn();
        break;
      case ActionShadowMultiChargeProxy.State.Charge:
        this.ProcessCharge();
        break;
    }
  }

  private bool IsHittable(ActionShadowMultiChargeProxy.State i_state)
  {
    return !this.Dead && (HITTABLE_STATE_MASK & i_state) != 0;
  }

  private void StartMeleeEffect()
  {
    if (this.m_meleeEffectActive)
      return;
    this.m_meleeEffectActive = true;
    CombatUtils.StartMeleeEffect(this.CombatEffectSet, this.Model);
  }

  private void StopMeleeEffect()
  {
    if (!this.m_meleeEffectActive)
      return;
    this.m_meleeEffectActive = false;
    CombatUtils.StopMeleeEffect(this.CombatEffectSet, this.Model);
  }

  private void OnStateEnter(ActionShadowMultiChargeProxy.State i_state)
  {
    // This time stamp is what both FinishedCharge and the charge motion measure from.
    this.m_stateEnterTime = Time.time;
    if (this.IsHittable(i_state))
      this.StartMeleeEffect();
    else
      this.StopMeleeEffect();
    switch (i_state)
    {
      case ActionShadowMultiChargeProxy.State.Spawn:
        // The exit delegate is registered before the trigger, so the Spawn animation's end always
        // finds a handler that moves the proxy to Idle.
        this.Model.AnimatorProxy.SetStateExitedDelegate(this.AnimationSpawn, new AnimatorProxy.AnimationExitedDelegate(this.OnAnimationSpawnExit));
        this.Model.AnimatorProxy.Trigger(this.AnimationSpawn);
        break;
      case ActionShadowMultiChargeProxy.State.Idle:
        this.Model.AnimatorProxy.Trigger(this.AnimationIdle);
        break;
      case ActionShadowMultiChargeProxy.State.PreCharge:
        this.Model.AnimatorProxy.Trigger(this.AnimationCharge);
        this.Model.AnimatorProxy.SetStateExitedDelegate(this.m_animationCharge, new AnimatorProxy.AnimationExitedDelegate(this.OnAnimationPreChargeExit));
        break;
      case ActionShadowMultiChargeProxy.State.Charge:
        this.m_from = this.transform.position;
        this.m_direction = (this.Target.transform.position - this.m_from).normalized;
        break;
    }
  }

  private void OnStateExit(ActionShadowMultiChargeProxy.State i_state)
  {
    switch (i_state)
    {
      case ActionShadowMultiChargeProxy.State.Spawn:
        // The callbacks are cleared on exit, so an animation that ends late cannot drive a
        // transition from a state already left.
        this.Model.AnimatorProxy.SetStateExitedDelegate(this.AnimationSpawn, (AnimatorProxy.AnimationExitedDelegate) null);
        this.Model.AnimatorProxy.ResetTrigger(this.AnimationSpawn);
        break;
      case ActionShadowMultiChargeProxy.State.Idle:
        this.Model.AnimatorProxy.ResetTrigger(this.AnimationIdle);
        break;
      case ActionShadowMultiChargeProxy.State.PreCharge:
        this.Model.AnimatorProxy.SetStateExitedDelegate(this.m_animationCharge, (AnimatorProxy.AnimationExitedDelegate) null);
        break;
      case ActionShadowMultiChargeProxy.State.Charge:
        this.Model.AnimatorProxy.ResetTrigger(this.AnimationCharge);
        break;
    }
  }

  private bool IsTarget(Targetable a_target)
  {
    // Rejects inactive, hidden or already-dead targets, and any target already in m_hitTargets.
    if (!a_target.gameObject.activeSelf || a_target.Hidden || (Object) a_target.Destroyable != (Object) null && a_target.Destroyable.IsDead || this.m_hitTargets.Contains(a_target))
      return false;
    return true;
  }

  private void OnAnimationSpawnExit(AnimatorStateInfo? a_stateInfo)
  {
    this.CurrentState = ActionShadowMultiChargeProxy.State.Idle;
  }

  private void OnAnimationPreChargeExit(AnimatorStateInfo? a_stateInfo)
  {
    this.CurrentState = ActionShadowMultiChargeProxy.State.Charge;
  }

  public void OnHit()
  {
    if (!this.IsHittable(this.CurrentState))
      return;
    this.Dead = true;
  }

  /// <summary>
  /// A proxy in PreCharge or Charge is not killed here. Its charge runs to MaxChargeDuration, dies,
  /// reaches None and is then destroyed because m_canTerminate is set.
  /// </summary>
  public void Terminate()
  {
    this.m_canTerminate = true;
    if (this.CurrentState == ActionShadowMultiChargeProxy.State.PreCharge || this.CurrentState == ActionShadowMultiChargeProxy.State.Charge)
      return;
    this.Dead = true;
  }

  private void ProcessHits()
  {
    // A dead proxy is fading out and deals no further hits.
    if (this.Dead)
      return;
    List<Targetable> targets = CombatManager.Instance.Targets;
    for (int index = 0; index < targets.Count; ++index)
    {
      Targetable a_target = targets[index];
      // Besides the IsTarget checks, a target must be on the Player team, must not be the proxy
      // itself, and must lie within ChargeProxyRadius. Distances are compared squared: with a
      // radius of 1, a target at squared distance 0.9 is hit and one at 1.1 is not.
      if (this.IsTarget(a_target) && (a_target.Team & TeamType.Player) != 0 && !ReferenceEquals((object) a_target, (object) this) && (double) Targetable.DistanceSq(a_target, this.transform.position) <= (double) this.ChargeProxyRadius * (double) this.ChargeProxyRadius)
      {
        // The target is recorded before the callback runs, so a handler cannot trigger a second
        // hit on it.
        this.m_hitTargets.Add(a_target);
        if (this.OnHitHandler != null)
          this.OnHitHandler(this, a_target);
      }
    }
  }

  private void ProcessSpawn() => this.ProcessHits();

  private void ProcessIdle()
  {
    Vector3 normalized = (this.Target.transform.position - this.transform.position).normalized;
    // Unity's normalized returns a zero vector when the target sits on the proxy, so the current
    // forward is kept instead of looking along zero.
    if (normalized.magnitude < 0.1f)
      normalized = this.transform.forward;
    this.transform.rotation = Quaternion.LookRotation(normalized);
    this.ProcessHits();
  }

  private void ProcessCharge()
  {
    // The position is recomputed from the start point and the elapsed time, not stepped each
    // frame. With ChargeSpeed 1, after 0.5 s the proxy is 0.5 units along m_direction.
    this.transform.position = this.m_from + this.m_direction * (Time.time - this.m_stateEnterTime) * this.ChargeSpeed;
    this.ProcessHits();
    double progress = (double) ((Time.time - this.m_stateEnterTime) / this.MaxChargeDuration);
    // Once the progress ratio clamps to 1 (for example 1.2 s into a 1 s charge), the proxy dies if
    // it has not already.
    if (this.Dead || (double) Mathf.Clamp01((float) progress) != 1.0)
      return;
    this.Dead = true;
  }
}
