/*
 * Runs a ranged attack for an AI actor. Begin starts the cooldown, locks onto the controller's
 * current target, turns the actor to face it and triggers the attack animation. Process keeps
 * turning toward that target each frame. Named animation events then drive the hit, the parry
 * window, the slowed wind-up and the visible bomb prop. When the animation state exits, Complete
 * unhooks the animator handlers, reports to the AI manager whether the attack hit, and resets the
 * per-attack flags. Check gates only on the cooldown.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

#nullable enable

/// <summary>
/// NOTE: This is the replaced version of the original WeaponRangedSkeleton
/// </summary>
public class ActionRangedSkeletonQueen : Fentera.Action, IActionCondition, IActionTarget, IActionAICombat, ICombatEffectContainer
{
    /// <summary>
    /// Combined with the actor's Targetable through CombatUtils.GetCombatSourceInfo to build
    /// CombatSourceInfo.
    /// </summary>
    [SerializeField] private CombatSource m_combatSource;
    [SerializeField] private Transform m_effects = null!;

    /// <summary>
    /// Process only keeps turning while the angle between the current facing and the target
    /// direction is below this many degrees; once the target moves further off, the actor holds its
    /// facing.
    /// </summary>
    [SerializeField] private float m_rotationAngle = 60.0f;
    /// <summary>
    /// Turn speed in degrees per second; at the default 90 and 60 frames per second, each frame
    /// turns at most 1.5 degrees.
    /// </summary>
    [SerializeField] private float m_rotationRate = 90.0f;
    /// <summary>
    /// Base cooldown in seconds, scaled by the controller's CooldownMultiplier; for example 4 with
    /// a multiplier of 1.5 gives 6 seconds.
    /// </summary>
    [SerializeField] private float m_cooldown;
    /// <summary>
    /// Global animator speed used between the antic_start and antic_stop events, so the default
    /// 0.15 plays the wind-up at 15 percent speed.
    /// </summary>
    [SerializeField] private float m_anticSpeed = 0.15f;

    /// <summary>
    /// Used as the trigger name and also as the animator state whose exit ends the action and whose
    /// events are accepted.
    /// </summary>
    [SerializeField] private string m_animation = "Queen";

    private AIController Controller => Actor.GetComponent<AIController>();
    private AnimatorProxy Animator => Controller.Animator;
    private Targetable Targetable => m_targetable;

    private bool IsCoolingDown => m_nextAvailableTime > Time.time;
    private float Cooldown => m_cooldown * Controller.CooldownMultiplier;

    private Targetable m_targetable = null!; // To skeleton
    private Targetable m_target = null!;
    /// <summary>
    /// Time.time from which Check allows the attack again; set when Begin succeeds and left
    /// untouched by Complete.
    /// </summary>
    private float m_nextAvailableTime;
    private bool m_isParryWindowOpen;
    /// <summary>
    /// Set by the hit event and passed to the AI manager in Complete so it knows whether the attack
    /// landed.
    /// </summary>
    private bool m_hasHit;
    private bool m_isPlayingAntic;
    private CombatEffect[] m_cachedCombatEffects = null!;

    protected override void Start()
    {
        base.Start();

        m_targetable = Actor.GetComponent<Targetable>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // The cooldown starts at Begin, so an attack interrupted before its hit event still costs
        // the full cooldown.
        m_nextAvailableTime = Time.time + Cooldown;

        // The target is captured once; Process, OnHit and Complete use this copy even if the
        // controller picks another target meanwhile.
        m_target = Controller.Target!;

        // Rotate towards target.
        Vector3 direction = m_target.transform.position - Actor.transform.position;
        // Flattening to the horizontal plane keeps the actor upright when the target is higher or
        // lower.
        direction.y = 0.0f;
        direction.Normalize();
        Actor.transform.rotation = Quaternion.LookRotation(direction);

        var animator = Animator;
        if (animator != null)
        {
            animator.Trigger(m_animation);
            // Exiting the animation state is what calls Complete and ends the action.
            animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
            animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), Controller.CalculateAttackSpeed());

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent += OnAnimationEvent;
        }

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        Transform actorTransform = Actor.transform;

        // Rotate towards target.
        Vector3 direction = m_target.transform.position - actorTransform.position;
        direction.y = 0.0f;
        direction.Normalize();

        // Skips turning when the target is straight above or below the actor, where the flattened
        // direction is zero and gives no facing.
        if (direction.sqrMagnitude > 0.0f)
        {
            Quaternion targetOrientation = Quaternion.LookRotation(direction);
            Quaternion orientation = actorTransform.rotation;

            float orientationAngle = Quaternion.Angle(targetOrientation, orientation);
            if (orientationAngle < m_rotationAngle)
            {
                float step = m_rotationRate * Time.deltaTime;
                // A zero step, as when Time.deltaTime is zero, leaves the rotation untouched.
                if (step != 0.0f)
                {
                    actorTransform.rotation = Quaternion.RotateTowards(orientation, targetOrientation, step);
                }
            }
        }

        // Refreshed every frame so attack-speed changes during the attack take effect
        // mid-animation.
        Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), Controller.CalculateAttackSpeed());

        return true;
    }

    public override void Complete()
    {
        var animator = Animator;
        if (animator != null)
        {
            // Clearing the exit delegate and trigger keeps a stale exit callback or queued trigger
            // from ending or restarting a later action.
            animator.SetStateExitedDelegate(m_animation, null);
            animator.ResetTrigger(m_animation);

            // Restores normal playback in case Complete runs during the slowed antic, because the
            // coroutine that would restore it is stopped below.
            animator.SetGlobalSpeed(1.0f);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        }

        // HACK: Don't send proximity check when transitioning to combat.
        bool isTransitionToCombat = CombatUtils.IsTransitioningToCombat(this);
        if (!isTransitionToCombat)
        {
            AIManager.Instance.OnCombatantRangedAttack(m_target, Controller, m_hasHit);
        }

        // Closing the parry window and hiding the bomb here covers attacks cut off between the
        // matching open and close events.
        OnParryWindowClose();
        OnBombOff();
        m_hasHit = false;
        m_isPlayingAntic = false;
        m_target = null!;

        // Stops a running PlayAntic so it cannot keep waiting on a flag that is already cleared.
        StopAllCoroutines();
        CancelInvoke();

        base.Complete();
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Ignore animation events from states we're not in.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
        {
            return;
        }

        // Event names not listed here are ignored.
        switch (a_animationEvent.stringParameter)
        {
            case "hit":
                OnHit();
                break;
            case "parry":
                OnParryWindowOpen();
                break;
            case "antic_start":
                OnStartAntic();
                break;
            case "antic_stop":
                OnStopAntic();
                break;
            case "bomb_on":
                OnBombOn();
                break;
            case "bomb_off":
                OnBombOff();
                break;
        }
    }

    private void OnHit()
    {
        m_hasHit = true;

        CombatEffect.Apply(this, new CombatTarget(m_target), Actor.transform);

        // The hit ends any open parry window, so parrying is possible only between the parry and
        // hit events.
        OnParryWindowClose();
    }

    private void OnParryWindowOpen()
    {
        // The parry window and its ranged effect only open when the target is the player's
        // Targetable.
        if (m_target != Player.Instance.PlayerController.Targetable)
        {
            return;
        }

        m_isParryWindowOpen = true;
        CombatUtils.StartRangedEffect(EffectSet, Model, false);
    }

    private void OnParryWindowClose()
    {
        if (m_isParryWindowOpen)
        {
            m_isParryWindowOpen = false;
            CombatUtils.StopRangedEffect(EffectSet, Model, false);
        }
    }

    private void OnStartAntic()
    {
        m_isPlayingAntic = true;
        // The coroutine lowers the animator's global speed and waits until antic_stop clears the
        // flag.
        StartCoroutine(PlayAntic());
    }

    private void OnStopAntic()
    {
        m_isPlayingAntic = false;
    }

    private void OnBombOn()
    {
        // The bomb prop is the queen_attack_proxy attach node; bomb_off or Complete deactivates it
        // again.
        Transform bombAttachment = Model.FindAttachNode("queen_attack_proxy");
        bombAttachment.gameObject.SetActive(true);
    }

    private void OnBombOff()
    {
        Transform bombAttachment = Model.FindAttachNode("queen_attack_proxy");
        bombAttachment.gameObject.SetActive(false);
    }

    private IEnumerator PlayAntic()
    {
        Animator.SetGlobalSpeed(m_anticSpeed);

        while (m_isPlayingAntic)
        {
            yield return null;
        }

        Animator.SetGlobalSpeed(1.0f);
    }

    #region IActionCondition

    public int CheckCost => 1;

    public bool Check()
    {
        if (IsCoolingDown)
        {
            return false;
        }

        return true;
    }

    #endregion

    #region IActionTarget

    public Targetable? Target => m_target;

    #endregion

    #region IActionAICombat

    public bool IsPolite => true;

    #endregion

    #region ICombatSourceContainer

    public Targetable Source => Targetable;
    public Model Model => Controller.Model;
    public EffectSet EffectSet => Controller.EffectSet;

    public CombatSourceInfo CombatSourceInfo => CombatUtils.GetCombatSourceInfo(Source, m_combatSource);

    #endregion

    #region ICombatEffectContainer

    CombatCategory ICombatEffectContainer.Category => CombatCategory.Ranged;
    CombatStage ICombatEffectContainer.Stage => CombatStage.Start;
    public bool IsBlockable => false;
    public bool IsInterceptable => false;
    public bool IgnoreBlock => false; // Monsters never ignore block. Yet. :)

    /// <summary>
    /// Built on first access from the CombatEffect children of m_effects, or of this object when
    /// m_effects is unassigned, then cached, so effects added afterwards are not picked up.
    /// </summary>
    public CombatEffect[] CombatEffects =>
        m_cachedCombatEffects ??= ObjectUtils.GetChildren<CombatEffect>(m_effects != null ? m_effects : transform).ToArray();

    #endregion
}
