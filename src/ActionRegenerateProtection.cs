/*
 * Restores an actor's broken protection. Begin raises the actor's invulnerability, fully
 * regenerates the Protection component, marks attachment nodes unbroken, plays the regeneration
 * animation and applies its combat effects to the actor itself. The animation state's exit calls
 * Complete, which lowers the invulnerability again and unhooks the animator. Check can gate on
 * lost health crossing a growing multiple of m_lostHealthRatio, or on a cooldown that starts each
 * time the Protection reports a break. Attachment nodes are restored from the m_attachments list
 * at Begin or from animation events with the regen_ prefix.
 */
using System.Linq;
using UnityEngine;

#nullable enable

public class ActionRegenerateProtection : Fentera.Action, IActionCondition, ICombatEffectContainer
{
    /// <summary>
    /// Selects which rule Check uses to allow a regeneration.
    /// </summary>
    [SerializeField] private RegenCondition m_condition = RegenCondition.HealthRatio;

    /// <summary>
    /// Fraction of health that must be lost per regeneration in HealthRatio mode; the required loss
    /// grows with each regeneration.
    /// </summary>
    [SerializeField] private float m_lostHealthRatio = 0.5f;
    /// <summary>
    /// Seconds after the protection breaks before Cooldown mode allows a regeneration.
    /// </summary>
    [SerializeField] private float m_cooldownTime = 20.0f;

    [SerializeField] private string m_animation = "RegenProtection";
    [SerializeField] private bool m_useAnimationEvents = false;
    /// <summary>
    /// Attach node names restored at once in Begin; when null, only regen_ animation events restore
    /// nodes.
    /// </summary>
    [SerializeField] private string[]? m_attachments = null;

    [SerializeField] private Transform m_effects = null!;

    public enum RegenCondition
    {
        HealthRatio,
        Cooldown
    }

    private AnimatorProxy Animator => m_controller.Animator;
    private readonly string m_regenEventPrefix = "regen_";

    /// <summary>
    /// Counts successful Begin calls and raises the lost-health threshold in Check.
    /// </summary>
    private int m_numRegens = 0; // This is private because we only care in this class.

    private Targetable m_targetable = null!;
    private Controller m_controller = null!;
    private Destroyable m_destroyable = null!;
    private Protection? m_protection = null!;
    /// <summary>
    /// float.MaxValue means no break has been recorded since the last regeneration, so Cooldown
    /// mode stays closed until OnBroken sets a real time.
    /// </summary>
    private float m_protectionRegenTime = float.MaxValue;

    private CombatEffect[] m_cachedCombatEffects = null!;

    protected override void Start()
    {
        base.Start();

        m_targetable = Actor.GetComponent<Targetable>();
        m_controller = Actor.GetComponent<Controller>();
        m_destroyable = Actor.GetComponent<Destroyable>();
        m_protection = Actor.GetComponent<Protection>();

        if (m_protection != null)
        {
            Protection? protection = m_protection;
            // Subscribed at Start and removed in OnDestroy, so each break reported during the
            // component's life restarts the timer.
            protection.OnBroken += OnProtectionBroken;
        }
    }

    protected override void OnDestroy()
    {
        if (m_protection != null)
        {
            Protection? protection = m_protection;
            protection.OnBroken -= OnProtectionBroken;
        }

        base.OnDestroy();
    }

    private void OnProtectionBroken(ICombatEffectContainer? a_container, Protection? a_protection)
    {
        // A later break pushes the time back; for example, a break at 30 s with the default 20 s
        // allows regeneration from 50 s.
        m_protectionRegenTime = Time.time + m_cooldownTime;
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        m_numRegens++;

        m_protectionRegenTime = float.MaxValue; // Reset the cooldown time.

        // Start regeneration
        if (m_protection != null)
        {
            // Invulnerable is a counter, so this increment pairs with the decrement in Complete
            // without overriding other sources of invulnerability.
            m_destroyable.Invulnerable += 1;
            m_protection.FullRegen(true);

            if (m_attachments != null)
            {
                foreach (string attachNode in m_attachments)
                {
                    FixAttachmentAtNode(attachNode);
                }
            }

            var animator = Animator;
            if (animator != null)
            {
                animator.SetGlobalSpeed(1.0f); // Regenerating protection should be unaffected by action-speed modifiers.
                animator.SetStateExitedDelegate(m_animation, OnAnimationExit);

                AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
                animatorEvents.OnAnimationEvent += OnAnimationEvent;

                animator.Trigger(m_animation);
            }
            else
            {
                Complete();
            }
        }

        // The combat effects target this actor itself and are applied whether or not a Protection
        // component exists.
        CombatEffect.Apply(this, new CombatTarget(m_targetable), m_controller.transform);

        return true;
    }

    public override void Complete()
    {
        base.Complete();

        m_destroyable.Invulnerable -= 1;

        var animator = Animator;
        if (animator != null)
        {
            animator.SetStateExitedDelegate(m_animation, null);
            animator.ResetTrigger(m_animation);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        }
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

        string eventString = a_animationEvent.stringParameter;
        if (eventString.StartsWith(m_regenEventPrefix))
        {
            // An event named regen_X restores attach node X, letting the animation repair nodes
            // one at a time.
            eventString = eventString.Substring(m_regenEventPrefix.Length);
            FixAttachmentAtNode(eventString);
        }
    }

    private void FixAttachmentAtNode(string a_attachNode)
    {
        // A missing node is skipped; otherwise the node and its direct children, one level only,
        // are set to Unbroken.
        Transform attachmentTransform = m_controller.Model.FindAttachNode(a_attachNode);
        if (attachmentTransform != null)
        {
            ProtectionAttachment attachment = attachmentTransform.GetComponent<ProtectionAttachment>();
            if (attachment != null)
            {
                attachment.SetState(ProtectionAttachment.State.Unbroken);
            }

            foreach (Transform child in attachmentTransform)
            {
                attachment = child.GetComponent<ProtectionAttachment>();
                if (attachment != null)
                {
                    attachment.SetState(ProtectionAttachment.State.Unbroken);
                }
            }
        }
    }

    #region IActionCondition

    public int CheckCost => 2;

    public bool Check()
    {
        if (m_destroyable == null)
        {
            return false;
        }

        float healthRatio = m_destroyable.HealthRatio;

        // Monsters are dead, no point casting spells or regenerating protection or anything!
        if (healthRatio <= 0)
        {
            return false;
        }

        if (m_condition == RegenCondition.Cooldown)
        {
            // Because Begin resets the time and each break sets it, this holds only from
            // m_cooldownTime seconds after a break until the next regeneration.
            return Time.time >= m_protectionRegenTime;
        }

        // If we're trying to regen, then we've already used this ability once, so +1
        float thresholdRatio = (m_numRegens + 1) * m_lostHealthRatio;
        // With the default 0.5, the first regeneration needs at least half the health lost. The
        // second would need all of it, which the dead check above rejects, so it happens once.
        // With 0.3 it happens at 30, 60 and 90 percent lost.
        return (1.0f - healthRatio) >= thresholdRatio;
    }

    #endregion

    #region ICombatSourceContainer

    public Targetable Source => m_targetable;
    public Model Model => m_controller.Model;
    public EffectSet EffectSet => m_controller.EffectSet;

    public CombatSourceInfo CombatSourceInfo => CombatUtils.GetCombatSourceInfo(Source, CombatSource.Primary);

    #endregion

    #region ICombatEffectSource

    CombatCategory ICombatEffectContainer.Category => CombatCategory.LightMelee;
    public CombatStage Stage => CombatStage.Start;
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
