using System.Linq;
using UnityEngine;

/// <summary>
/// When an ability's use counts as done for its cooldown: when it is used, or only when it hits.
/// </summary>
public enum AbilityUseCondition
{
    Use,
    Hit,
}

/// <summary>
/// A special attack carried by a piece of the player's equipment (a weapon or an artifact). It is charged by the
/// hits its owner lands, has a cooldown and, for artifacts, a number of uses; when used it applies its child
/// combat effects to its target. The top container of those effects.
/// </summary>
public abstract class Ability : MonoBehaviour, ICombatEffectContainer
{
    public delegate void AbilityDelegate(Ability a_ability);

    #region Exposed Fields

    [SerializeField]
    private CombatCategory m_category = CombatCategory.Ability;

    [SerializeField]
    private CombatStage m_stage = CombatStage.Primary;

    [SerializeField]
    private bool m_isBlockable;

    [SerializeField]
    private AbilityUseCondition m_useCondition = AbilityUseCondition.Use;

    [SerializeField]
    private float m_cooldown;

    [SerializeField]
    private int m_attackHitsRequired;

    /// <summary>
    /// A negative quantity means uses are not counted.
    /// </summary>
    [SerializeField]
    private int m_quantity = -1;

    [SerializeField]
    private string m_animation;

    [SerializeField]
    private string m_primaryAnimation;

    [SerializeField]
    private string m_outAnimation;

    [SerializeField]
    private bool m_animateEquipment;

    [SerializeField]
    private string m_chargeStart;

    [SerializeField]
    private string m_chargeStop;

    [SerializeField]
    private string m_trailStart;

    [SerializeField]
    private string m_trailStop;

    [SerializeField]
    private float m_idealSeparationForTeleport = 1.5f;

    #endregion // Exposed Fields

    #region Fields

    public int IgnoreAttackCounterReset;

    /// <summary>
    /// float.MinValue: the cooldown is over from the start.
    /// </summary>
    private float m_cooldownEndTime = float.MinValue;
    private int m_currentQuantity;
    private int m_used;
    private int m_currentAttackHitCounter;
    private int m_attackHitCounterOnLastUse;
    private Controller m_sourceController;
    private CombatEffect[] m_cachedCombatEffects;
    private AbilityDelegate m_onBegin;
    private AbilityDelegate m_onComplete;
    private AbilityDelegate m_onFail;

    #endregion // Fields

    #region Properties

    public AbilityDelegate OnBegin { get { return m_onBegin; } set { m_onBegin = value; } }
    public AbilityDelegate OnComplete { get { return m_onComplete; } set { m_onComplete = value; } }
    public AbilityDelegate OnFail { get { return m_onFail; } set { m_onFail = value; } }

    public AbilityUseCondition UseCondition { get { return m_useCondition; } }
    public string Animation { get { return m_animation; } }
    public string PrimaryAnimation { get { return m_primaryAnimation; } }
    public string OutAnimation { get { return m_outAnimation; } }
    public bool AnimateEquipment { get { return m_animateEquipment; } }
    public string ChargeStart { get { return m_chargeStart; } }
    public string ChargeStop { get { return m_chargeStop; } }
    public string TrailStart { get { return m_trailStart; } }
    public string TrailStop { get { return m_trailStop; } }
    public float IdealSeparationForTeleport { get { return m_idealSeparationForTeleport; } }

    /// <summary>
    /// How many times it has been used.
    /// </summary>
    public int Used { get { return m_used; } }

    public EquipmentCard Card
    {
        get
        {
            Equipment equipment = GetComponent<Equipment>();
            return equipment != null ? equipment.Card : null;
        }
    }

    /// <summary>
    /// Seconds of cooldown left; setting it restarts the cooldown with that many seconds.
    /// </summary>
    public float CooldownTime
    {
        get { return Mathf.Max(0.0f, m_cooldownEndTime - Time.time); }
        // Negative values clamp to zero, so taking more off than is left just ends the cooldown.
        set { m_cooldownEndTime = Time.time + Mathf.Max(0.0f, value); }
    }

    /// <summary>
    /// The share (0 to 1) of the full cooldown left.
    /// </summary>
    public float CooldownPercent
    {
        // A zero cooldown reads as 0 percent, which avoids a division by zero.
        get { return m_cooldown > 0.0f ? Mathf.Clamp01(CooldownTime / m_cooldown) : 0.0f; }
        set { CooldownTime = Mathf.Clamp01(value) * m_cooldown; }
    }

    public bool IsCoolingDown { get { return CooldownTime > 0.0f; } }

    /// <summary>
    /// The uses left of an artifact; -1 where uses are not counted.
    /// </summary>
    public int CurrentArtifactQuantity { get { return m_quantity < 0 ? -1 : m_currentQuantity; } }

    public bool AreChargesRemaining { get { return m_quantity < 0 || m_currentQuantity > 0; } }

    public int AttackHitsRequired { get { return m_attackHitsRequired; } set { m_attackHitsRequired = value; } }
    public int CurrentAttackHitCounter { get { return m_currentAttackHitCounter; } }
    public int AttackHitCounterOnLastUse { get { return m_attackHitCounterOnLastUse; } }
    /// <summary>
    /// Example: a last use at 7 hits with 5 required makes the target 12 hits.
    /// </summary>
    public int NextAttackHitCounterTarget { get { return m_attackHitCounterOnLastUse + m_attackHitsRequired; } }

    /// <summary>
    /// Whether its owner has landed the hits it needs since its last use.
    /// </summary>
    public bool CanAfford { get { return m_currentAttackHitCounter >= NextAttackHitCounterTarget; } }

    public bool CanUse { get { return !IsCoolingDown && CanAfford && AreChargesRemaining; } }

    #endregion // Properties

    #region ICombatEffectContainer

    public Targetable Source { get { return ObjectUtils.GetParent<Targetable>(transform); } }

    public Model Model
    {
        get
        {
            Equipment equipment = GetComponent<Equipment>();
            return equipment != null ? equipment.Model : null;
        }
    }

    public EffectSet EffectSet
    {
        get
        {
            Equipment equipment = GetComponent<Equipment>();
            return equipment != null ? equipment.EffectSet : null;
        }
    }

    public CombatSourceInfo CombatSourceInfo
    {
        get
        {
            Targetable source = Source;
            return source != null ? CombatUtils.GetCombatSourceInfo(source, CombatSource.Primary) : null;
        }
    }

    public CombatCategory Category { get { return m_category; } }
    public CombatStage Stage { get { return m_stage; } }
    public bool IsBlockable { get { return m_isBlockable; } }
    public bool IsInterceptable { get { return false; } }
    public bool IgnoreBlock { get { return false; } }

    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                // Cached on first access; combat effects added as children later are not picked
                // up.
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(transform).ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

    #endregion // ICombatEffectContainer

    #region MonoBehaviour

    protected virtual void Start()
    {
        // Charges are set in Start; before it, a counted ability reports none left.
        m_currentQuantity = m_quantity;
        m_sourceController = ObjectUtils.GetParent<Controller>(transform);
        // Hits are counted from the Controller above this object; OnDestroy unsubscribes.
        if (m_sourceController != null)
            m_sourceController.OnHit += OnSourceHit;
    }

    protected virtual void OnDestroy()
    {
        if (m_sourceController != null)
            m_sourceController.OnHit -= OnSourceHit;
    }

    #endregion // MonoBehaviour

    #region Use

    public virtual void Begin(Targetable a_target)
    {
        ++m_used;
        // A counted ability never goes below zero charges, even when begun without any.
        if (m_quantity >= 0 && m_currentQuantity > 0)
            --m_currentQuantity;

        // While IgnoreAttackCounterReset is above zero, a use leaves the hit baseline in place and
        // costs no hits.
        if (IgnoreAttackCounterReset <= 0)
            m_attackHitCounterOnLastUse = m_currentAttackHitCounter;

        // Use-conditioned abilities start cooling down here. Hit-conditioned ones start in Hit, so
        // a use that never hits costs no cooldown.
        if (m_useCondition == AbilityUseCondition.Use)
            CooldownTime = m_cooldown;

        if (m_onBegin != null)
            m_onBegin(this);
    }

    /// <summary>
    /// The ability reached its target (its callers, ActionMelee and ActionAbility, have applied its effects).
    /// </summary>
    public virtual void Hit(Targetable a_target)
    {
        if (m_useCondition == AbilityUseCondition.Hit)
            CooldownTime = m_cooldown;
    }

    public virtual void Complete(Targetable a_target)
    {
        if (m_onComplete != null)
            m_onComplete(this);
    }

    public void Fail()
    {
        if (m_onFail != null)
            m_onFail(this);
    }

    /// <summary>
    /// Gives back the last use: its charge, its cooldown and the hits it took.
    /// </summary>
    public void Refund()
    {
        // Never past the full quantity.
        if (m_quantity >= 0 && m_currentQuantity < m_quantity)
            ++m_currentQuantity;

        // The cooldown ends outright, whatever was left of it.
        m_cooldownEndTime = float.MinValue;
        // Puts the target at the current count, so the ability is affordable at once: current 9
        // and required 5 give baseline 4 and target 9.
        m_attackHitCounterOnLastUse = m_currentAttackHitCounter - m_attackHitsRequired;
    }

    /// <summary>
    /// Takes a share (0 to 1) of the full cooldown and of the hits it still needs off what is left of them.
    /// </summary>
    public void Reset(float a_percent)
    {
        // The share is of the full cooldown, not of what is left. Example: with a 10 s cooldown
        // and 4 s left, 0.5 takes 5 s and ends it.
        CooldownTime -= m_cooldown * a_percent;
        ResetAttackHitCounter(a_percent);
    }

    /// <summary>
    /// Brings the hits it still needs down by a share (0 to 1) of the hits it requires.
    /// </summary>
    public void ResetAttackHitCounter(float a_percent)
    {
        int hitsLeft = Mathf.Max(0, NextAttackHitCounterTarget - m_currentAttackHitCounter);
        // Example: 10 required, last use at 0 and current 4 leave 6 needed. A share of 0.5 takes
        // 5, leaving 1; 1.0 takes all 6. Mathf.RoundToInt sends halves to the even number, so 0.25
        // of 10 takes 2.
        int hitsTaken = Mathf.Min(hitsLeft, Mathf.RoundToInt(m_attackHitsRequired * a_percent));
        m_attackHitCounterOnLastUse -= hitsTaken;
    }

    /// <summary>
    /// Puts the ability out of use for its full cooldown.
    /// </summary>
    public void Suppress()
    {
        CooldownTime = m_cooldown;
    }

    /// <summary>
    /// Whether an animation event is one of this ability's: sent from its animation, or naming no state.
    /// </summary>
    public bool CheckAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // An event from the primary animation's state counts too.
        return string.IsNullOrEmpty(m_animation) || a_animatorEvents.IsEventFromState(m_animation, a_animationEvent)
            || (!string.IsNullOrEmpty(m_primaryAnimation) && a_animatorEvents.IsEventFromState(m_primaryAnimation, a_animationEvent));
    }

    /// <summary>
    /// Whether the ability is ready, or will be within the given number of hits, so that a combo hint can show.
    /// </summary>
    public bool CheckComboHint(int a_hits)
    {
        // With no hits given, this matches CanUse.
        return !IsCoolingDown && AreChargesRemaining && m_currentAttackHitCounter + a_hits >= NextAttackHitCounterTarget;
    }

    private void OnSourceHit(Hit a_hit)
    {
        // Hits with no effect still count; only effects flagged to be ignored do not.
        if (a_hit.Effect != null && a_hit.Effect.IgnoreForComboCounter)
            return;

        ++m_currentAttackHitCounter;
    }

    #endregion // Use
}
