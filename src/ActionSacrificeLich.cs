/*
 * Runs an AI ability that heals the actor from a target. Check allows it only when the cooldown
 * has passed and the actor's health ratio is below m_healthThreshold. Begin captures the
 * controller's target, starts the cooldown and plays the animation. The animation's hit event
 * heals the actor and applies the combat effects to that target. When the animation state exits,
 * Complete unhooks the exit delegate and event handler.
 */
using System.Linq;
using UnityEngine;

#nullable enable

/// <summary>
/// Taking the Monster 2.1.1 design of Sacrifice Lich and replacing the Bomb Form with the new Skull Golem.
/// </summary>
public class ActionSacrificeLich : Fentera.Action, IActionCondition, IActionTarget, ICombatEffectContainer
{
    [SerializeField] private Transform m_effects = null!;

    /// <summary>
    /// Check needs the actor's own health ratio strictly below this; at the default 0.5, exactly
    /// half health does not qualify.
    /// </summary>
    [SerializeField] private float m_healthThreshold = 0.5f;
    [SerializeField] private float m_healthRatio = 0.5f; // 50% of target's current HP
    [SerializeField] private float m_cooldown = 20.0f; // 20 seconds

    [SerializeField] private string m_animation = "Ability";
    // Note: Animation Events
    //       hit - when the blast happens/the sacrifice takes place

    private AIController Controller => Actor.GetComponent<AIController>();
    private Targetable Targetable => Actor.GetComponent<Targetable>();
    private Destroyable Destroyable => Actor.GetComponent<Destroyable>();
    private AnimatorProxy Animator => Controller.Animator;

    private bool IsCoolingDown => m_nextAvailableTime > Time.time;
    /// <summary>
    /// Scales with the controller's multiplier; the default 20 s with a multiplier of 1.5 becomes
    /// 30 s.
    /// </summary>
    private float Cooldown => m_cooldown * Controller.CooldownMultiplier;

    private Targetable m_target = null!; // To Skeleton
    private float m_nextAvailableTime;
    private CombatEffect[] m_cachedCombatEffects = null!;

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        m_target = Controller.Target!;
        // The cooldown starts at Begin, before the hit, so an interrupted sacrifice still uses it.
        m_nextAvailableTime = Time.time + Cooldown;

        var animator = Animator;
        animator.Trigger(m_animation);
        animator.SetStateExitedDelegate(m_animation, OnAnimationExit);

        AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent += OnAnimationEvent;

        return true;
    }

    public override void Complete()
    {
        var animator = Animator;
        animator.SetStateExitedDelegate(m_animation, null);
        animator.ResetTrigger(m_animation);

        AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent -= OnAnimationEvent;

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

        switch (a_animationEvent.stringParameter)
        {
            case "hit":
                OnHit();
                break;
        }
    }

    private void OnHit()
    {
        // Heal this actor
        Destroyable targetDestroyable = m_target.GetComponent<Destroyable>();
        if (targetDestroyable != null)
        {
            // The heal is a share of the target's health read before the effects are applied; a
            // target with 200 health and the default 0.5 heals the actor by 100. A target without
            // a Destroyable gives no heal but still receives the effects.
            float healAmount = targetDestroyable.CurrentHealth * m_healthRatio;
            Destroyable.ApplyHeal(new Destroyable.Heal{Container = this, Amount = healAmount});
        }

        // Apply CombatEffects
        CombatEffect.Apply(this, new CombatTarget(m_target), Actor.transform);
    }

    #region IActionCondition

    public int CheckCost => 2;

    public bool Check()
    {
        if (IsCoolingDown)
        {
            return false;
        }

        if (Destroyable.HealthRatio >= m_healthThreshold)
        {
            return false;
        }

        return true;
    }

    #endregion

    #region IActionTarget

    public Targetable Target => m_target;

    #endregion

    #region ICombatSourceContainer

    public Targetable Source => Targetable;
    public Model Model => Controller.Model;
    public EffectSet EffectSet => Controller.EffectSet;

    public CombatSourceInfo CombatSourceInfo => null!;

    #endregion

    #region ICombatEffectSource

    CombatCategory ICombatEffectContainer.Category => CombatCategory.Ability;
    CombatStage ICombatEffectContainer.Stage => CombatStage.None;

    public bool IsBlockable => false;
    public bool IsInterceptable => false;
    public bool IgnoreBlock => false; // Monsters never ignore block. Yet. :)

    /// <summary>
    /// Built on first access from the CombatEffect children of m_effects, or of this object when
    /// m_effects is unassigned, then cached.
    /// </summary>
    public CombatEffect[] CombatEffects =>
        m_cachedCombatEffects ??= ObjectUtils.GetChildren<CombatEffect>(m_effects != null ? m_effects : transform).ToArray();

    #endregion
}
