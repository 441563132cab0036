using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Per-player combat state: the tier, counter and reflect sets found under this object, plus the
/// hit, attack and combo counters. Create runs Init. An instance made any other way keeps empty
/// lists and null prone and flurry references.
/// </summary>
public class PlayerCombat : MonoBehaviour
{
    /// <summary>
    /// Delegate for attack events.
    /// </summary>
    /// <param name="a_attack">The attack used.</param>
    /// <param name="a_target">The target the attack was used on.</param>
    public delegate void AttackDelegate(PlayerCombatAttack a_attack, Targetable a_target);

    /// <summary>
    /// Delegate for counter events.
    /// </summary>
    /// <param name="a_counter">The counter used.</param>
    public delegate void CounterDelegate(PlayerCombatCounter a_counter);

    /// <summary>
    /// Delegate for reflect events.
    /// </summary>
    /// <param name="a_reflect">The reflect used.</param>
    public delegate void ReflectDelegate(PlayerCombatReflect a_reflect);

    /// <summary>
    /// Delegate on attack hit counter changed.
    /// </summary>
    /// <param name="a_playerCombat">The player combat object.</param>
    /// <param name="a_hitCounter">The hit counter value.</param>
    public delegate void AttackCounterDelegate(PlayerCombat a_playerCombat, int a_hitCounter);

    /// <summary>
    /// Delegate when the combo counter has changed.
    /// </summary>
    /// <param name="a_playerCombat">The player combat object.</param>
    /// <param name="a_comboCounter">The combo count.</param>
    /// <param name="a_lastComboCounter">The last combo count.</param>
    public delegate void ComboCounterDelegate(PlayerCombat a_playerCombat, int a_comboCounter, int a_lastComboCounter);

    /// <summary>
    /// Delegate for bash events.
    /// </summary>
    /// <param name="a_attack">The attack used.</param>
    /// <param name="a_target">The target the attack was used on.</param>
    /// <param name="a_targetBlocked">True, if the target is also blocking</param>
    /// <param name="a_isCharged">True, if the attack is a charged bash.</param>
    public delegate void BashDelegate(PlayerCombatAttack a_attack, Targetable a_target, bool a_targetBlocked, bool a_isCharged);

    /// <summary>
    /// Decides whether a container may be reflected at a target. CheckReflect asks it only while
    /// Reflect is above zero.
    /// </summary>
    public delegate bool CanReflectDelegate(ICombatEffectContainer a_container, Targetable a_target);

    [SerializeField]
    private float m_defaultAttackRange = 3.0f;

    /// <summary>
    /// The default attack angle.
    /// </summary>
    [SerializeField]
    private float m_defaultAttackAngle = 120.0f * 0.5f;

    /// <summary>
    /// The default slide time.
    /// </summary>
    [SerializeField]
    private float m_defaultSlideTime = 0.5f;

    /// <summary>
    /// The default slide curve.
    /// </summary>
    [SerializeField]
    private AnimationCurve m_defaultSlideCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);

    /// <summary>
    /// Must perform this many tier attacks to have the max tier.
    /// </summary>
    [SerializeField]
    private int m_maxTierHitsRequired = 2;

    [SerializeField]
    private PlayerCombatAttack m_initialAttack;

    [SerializeField]
    private PlayerCombatAttack m_initialAttackLong;

    [SerializeField]
    private PlayerCombatAttack m_stunAttack;

    [SerializeField]
    private PlayerCombatAttack m_stunAttackLong;

    [SerializeField]
    private PlayerCombatAttack m_chargedStunAttack;

    [SerializeField]
    private PlayerCombatAttack m_chargedStunAttackLong;

    [SerializeField]
    private PlayerCombatAttack m_noTargetStunAttack;

    [SerializeField]
    private PlayerCombatCounter m_counterPushedBack;

    [SerializeField]
    private PlayerCombatHelper m_throwHelperPrefab;

    [SerializeField]
    private TemporaryCameraTarget m_tempCameraTargetPrefab;

    [SerializeField]
    private PlayerCombatHelper m_targetHelperPrefab;

    [SerializeField]
    private PlayerCombatHelper m_directionHelperPrefab;

    [SerializeField]
    private string m_weaponChargedTrailStart = "trail_charged_start";

    /// <summary>
    /// Read as a flag, where any positive value enables it. It gates CheckReflect.
    /// </summary>
    public int Reflect;
    public int Defend;
    public int Finisher;
    /// <summary>
    /// Any positive value makes CurrentTier return the highest non-final tier whatever the attack
    /// counter is. It also makes GetNextAttack consult the tiers even with no last attack.
    /// </summary>
    public int ForceFinalTier;
    /// <summary>
    /// Not serialized, so it starts at 0 on every load. ResetAttack also sets it back to 0.
    /// </summary>
    [NonSerialized]
    public int DebugTier;

    private PlayerCombatAttack m_lastAttack;

    private List<PlayerCombatTier> m_tiers = new List<PlayerCombatTier>();

    private List<PlayerCombatCounter> m_counters = new List<PlayerCombatCounter>();

    private List<PlayerCombatReflect> m_reflects = new List<PlayerCombatReflect>();

    /// <summary>
    /// Scratch list reused by GetNextCounter to avoid a new allocation per call. It is cleared
    /// before that method returns, so it is empty between calls.
    /// </summary>
    private List<PlayerCombatCounter> m_countersQuery = new List<PlayerCombatCounter>();

    private PlayerCombatProne m_prone;

    private PlayerCombatFlurry m_flurry;

    /// <summary>
    /// The hit counter. Is reset after a long time without an attack.
    /// </summary>
    private int m_attackHitCounter;

    /// <summary>
    /// The attack counter. Is reset after a short delay.
    /// </summary>
    private int m_attackCounter;

    /// <summary>
    /// The combo counter. Is reset when the hit counter is 0.
    /// </summary>
    private int m_comboCounter;

    private int m_highestTier;

    private ComboCounterDelegate m_comboCounterChanged;

    private CanReflectDelegate m_canReflect;

    /// <summary>
    /// Counts down in Update. When it crosses zero, AI rapid attacks are switched back on.
    /// </summary>
    private float m_timedRapidAttackTimer;

    /// <summary>
    /// The player controller.
    /// </summary>
    public PlayerController Controller
    {
        // Assumes this object sits directly under the PlayerController's object. The lookup runs
        // on every access.
        get { return base.transform.parent.GetComponent<PlayerController>(); }
    }

    /// <summary>
    /// Gets the tiers.
    /// </summary>
    public List<PlayerCombatTier> Tiers
    {
        get { return m_tiers; }
    }

    /// <summary>
    /// Gets the stun attack.
    /// </summary>
    public PlayerCombatAttack StunAttack
    {
        get { return m_stunAttack; }
    }

    /// <summary>
    /// Gets the stun attack long.
    /// </summary>
    public PlayerCombatAttack StunAttackLong
    {
        get { return m_stunAttackLong; }
    }

    /// <summary>
    /// Gets the charged stun attack.
    /// </summary>
    public PlayerCombatAttack ChargedStunAttack
    {
        get { return m_chargedStunAttack; }
    }

    /// <summary>
    /// Gets the charged stun attack long.
    /// </summary>
    public PlayerCombatAttack ChargedStunAttackLong
    {
        get { return m_chargedStunAttackLong; }
    }

    /// <summary>
    /// Gets the stun attack without a target.
    /// </summary>
    public PlayerCombatAttack NoTargetStunAttack
    {
        get { return m_noTargetStunAttack; }
    }

    /// <summary>
    /// Gets the prone manager.
    /// </summary>
    public PlayerCombatProne Prone
    {
        get { return m_prone; }
    }

    /// <summary>
    /// Gets the flurry manager.
    /// </summary>
    public PlayerCombatFlurry Flurry
    {
        get { return m_flurry; }
    }

    /// <summary>
    /// Gets the counter pushed back.
    /// </summary>
    public PlayerCombatCounter CounterPushedBack
    {
        get { return m_counterPushedBack; }
    }

    /// <summary>
    /// Gets the throw helper prefab.
    /// </summary>
    public PlayerCombatHelper ThrowHelperPrefab
    {
        get { return m_throwHelperPrefab; }
    }

    /// <summary>
    /// Gets the temporary camera target prefab.
    /// </summary>
    public TemporaryCameraTarget TemporaryCameraTargetPrefab
    {
        get { return m_tempCameraTargetPrefab; }
    }

    /// <summary>
    /// Gets the target helper prefab.
    /// </summary>
    public PlayerCombatHelper TargetHelperPrefab
    {
        get { return m_targetHelperPrefab; }
    }

    /// <summary>
    /// Gets the direction helper prefab.
    /// </summary>
    public PlayerCombatHelper DirectionHelperPrefab
    {
        get { return m_directionHelperPrefab; }
    }

    /// <summary>
    /// The default attack range.
    /// </summary>
    public float DefaultAttackRange
    {
        get { return m_defaultAttackRange; }
    }

    /// <summary>
    /// Gets the default attack angle.
    /// </summary>
    public float DefaultAttackAngle
    {
        get { return m_defaultAttackAngle; }
    }

    /// <summary>
    /// Gets the default slide time.
    /// </summary>
    public float DefaultSlideTime
    {
        get { return m_defaultSlideTime; }
    }

    /// <summary>
    /// Gets the default slide curve.
    /// </summary>
    public AnimationCurve DefaultSlideCurve
    {
        get { return m_defaultSlideCurve; }
    }

    /// <summary>
    /// Gets the highest tier.
    /// </summary>
    public int HighestTier
    {
        get { return m_highestTier; }
    }

    /// <summary>
    /// The delegate for a hit attack.
    /// </summary>
    public AttackCounterDelegate OnAttackHitCounterChanged { get; set; }

    /// <summary>
    /// Gets the combo counter changed.
    /// </summary>
    public ComboCounterDelegate ComboCounterChanged
    {
        get { return m_comboCounterChanged; }
        set { m_comboCounterChanged = value; }
    }

    /// <summary>
    /// Gets the check to see if a attack container can be reflected.
    /// </summary>
    public CanReflectDelegate CanReflect
    {
        get { return m_canReflect; }
        set { m_canReflect = value; }
    }

    /// <summary>
    /// The counter delegate.
    /// </summary>
    public CounterDelegate OnCounterUsedEvent { get; set; }

    /// <summary>
    /// The reflect delegate.
    /// </summary>
    public ReflectDelegate OnReflectUsedEvent { get; set; }

    /// <summary>
    /// The delegate for using a riposte.
    /// </summary>
    public AttackDelegate OnRiposteUsedEvent { get; set; }

    /// <summary>
    /// The delegate for using a bash.
    /// </summary>
    public BashDelegate OnBashEvent { get; set; }

    /// <summary>
    /// Gets/sets the current attack hit counter.
    /// </summary>
    public int AttackHitCounter
    {
        get
        {
            return m_attackHitCounter;
        }

        set
        {
            // The event fires on every assignment, even when the value is unchanged. A ++ on this
            // property goes through this setter.
            m_attackHitCounter = value;

            if (this.OnAttackHitCounterChanged != null)
            {
                this.OnAttackHitCounterChanged(this, m_attackHitCounter);
            }

            // allow rapids AI after a delay once the player hits 0
            if (m_attackHitCounter > 0)
            {
                // Each positive assignment restarts the 2.5 second window. Update re-enables rapid
                // attacks when the window runs out, even if the counter is still above zero.
                AIManager.Instance.RapidAttacks = false;
                m_timedRapidAttackTimer = 2.5f;
            }
            else
            {
                // Zero or below re-enables immediately. A timer still running will only set true
                // again when it expires.
                AIManager.Instance.RapidAttacks = true;
            }
        }
    }

    /// <summary>
    /// Gets/sets the current attack counter.
    /// </summary>
    public int AttackCounter
    {
        get
        {
            return m_attackCounter;
        }

        set
        {
            m_attackCounter = value;
        }
    }

    /// <summary>
    /// Gets/sets the current combo counter.
    /// </summary>
    public int ComboCounter
    {
        get
        {
            return m_comboCounter;
        }

        set
        {
            // The old value is captured before the overwrite so listeners receive both values.
            // Assigning the same value still raises the event.
            int lastCombo = m_comboCounter;
            m_comboCounter = value;

            if (this.ComboCounterChanged != null)
            {
                this.ComboCounterChanged(this, m_comboCounter, lastCombo);
            }
        }
    }

    /// <summary>
    /// Gets the current tier.
    /// </summary>
    public int CurrentTier
    {
        get
        {
            // Relies on m_tiers being sorted by HitCount ascending, with the last entry being the
            // final tier, which is never returned here. It returns the highest index whose
            // HitCount is at most AttackCounter. Example: HitCounts 0, 3, 6, 9 give tier 1 for
            // AttackCounter 4 and tier 2 for AttackCounter 10.
            for (int i = m_tiers.Count - 2; i >= 0; --i)
            {
                PlayerCombatTier combatTier = m_tiers[i];
                if (this.ForceFinalTier > 0 || combatTier.HitCount <= this.AttackCounter)
                {
                    return i;
                }
            }

            // Reached when there are fewer than two tiers, or when the lowest tier's HitCount
            // exceeds AttackCounter and ForceFinalTier is not set. Every caller of CurrentTier can
            // throw here.
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Gets whether the player is at max tier.
    /// </summary>
    public bool IsMaxTier
    {
        get
        {
            // True at the highest non-final tier, index Count - 2. It throws in the same cases as
            // CurrentTier.
            return this.CurrentTier == m_tiers.Count - 2;
        }
    }

    /// <summary>
    /// Gets the final tier.
    /// </summary>
    public int FinalTier
    {
        get
        {
            // Gives -1 when no tiers were found.
            return m_tiers.Count - 1;
        }
    }

    /// <summary>
    /// Gets the number of hits that are required to max the tier.
    /// </summary>
    public int MaxTierHitsRequired
    {
        get
        {
            return m_maxTierHitsRequired;
        }
    }

    /// <summary>
    /// Gets the charged trail start
    /// </summary>
    public string WeaponChargedTrailStart
    {
        get { return m_weaponChargedTrailStart; }
    }

    /// <summary>
    /// Update the rapid attack timer.
    /// </summary>
    private void Update()
    {
        if (m_timedRapidAttackTimer > 0.0f)
        {
            m_timedRapidAttackTimer -= Time.deltaTime;

            if (m_timedRapidAttackTimer <= 0.0f)
            {
                AIManager.Instance.RapidAttacks = true;
            }
        }
    }

    /// <summary>
    /// Create a new player combat object from the prefab.
    /// </summary>
    /// <param name="a_prefab">The prefab to instantiate them with.</param>
    /// <param name="a_parent">The parent transform to attach to.</param>
    /// <returns>Returns the new attack object.</returns>
    public static PlayerCombat Create(PlayerCombat a_prefab, Transform a_parent)
    {
        // Init must run on the new instance so the tier, counter and reflect lists come from its
        // own children.
        PlayerCombat instance = ObjectUtils.Instantiate<PlayerCombat>(
            a_prefab,
            a_parent,
            true);
        instance.Init();
        return instance;
    }

    /// <summary>
    /// Gets the default range from the given attack.
    /// </summary>
    /// <param name="a_attack">The attack to check.</param>
    /// <returns>Returns the default range.</returns>
    public float GetDefaultAttackRange(PlayerCombatAttack a_attack)
    {
        // Only the plain stun attack takes tier values, not the long, charged or no-target
        // variants. The tier lookup can throw as described for CurrentTier.
        if (a_attack == m_stunAttack)
        {
            PlayerCombatTier combatTier = m_tiers[this.CurrentTier];
            return combatTier.Range;
        }
        else
        {
            return m_defaultAttackRange;
        }
    }

    /// <summary>
    /// Gets the default attack angle from the given attack.
    /// </summary>
    /// <param name="a_attack">The attack to check.</param>
    /// <returns>Returns the default attack angle.</returns>
    public float GetDefaultAttackAngle(PlayerCombatAttack a_attack)
    {
        if (a_attack == m_stunAttack)
        {
            PlayerCombatTier combatTier = m_tiers[this.CurrentTier];
            return combatTier.Angle;
        }
        else
        {
            return m_defaultAttackAngle;
        }
    }

    /// <summary>
    /// Gets the default slide time from a given attack.
    /// </summary>
    /// <param name="a_attack">The attack to check.</param>
    /// <returns>Returns the slide time.</returns>
    public float GetDefaultSlideTime(PlayerCombatAttack a_attack)
    {
        if (a_attack == m_stunAttack)
        {
            PlayerCombatTier combatTier = m_tiers[this.CurrentTier];
            return combatTier.SlideTime;
        }
        else
        {
            return m_defaultSlideTime;
        }
    }

    /// <summary>
    /// Gets the default slide curve from a given attack.
    /// </summary>
    /// <param name="a_attack">The attack to check.</param>
    /// <returns>Returns the slide curve.</returns>
    public AnimationCurve GetDefaultSlideCurve(PlayerCombatAttack a_attack)
    {
        if (a_attack == m_stunAttack)
        {
            PlayerCombatTier combatTier = m_tiers[this.CurrentTier];
            return combatTier.SlideCurve;
        }
        else
        {
            return m_defaultSlideCurve;
        }
    }

    /// <summary>
    /// Reset the attacks.
    /// </summary>
    public void ResetAttack(bool a_resetAttackHits = true, bool a_resetLastAttack = true)
    {
        if (a_resetLastAttack)
        {
            m_lastAttack = null;
        }

        if (a_resetAttackHits)
        {
            this.AttackHitCounter = 0;
            InputHintsUI.StopHint(InputHintsUI.HintType.WeaponAbility);
        }
        else
        {
            // When hits are kept, the hit counter drops by one and never goes below 0. The attack
            // and combo counters below are zeroed either way.
            this.AttackHitCounter = Mathf.Max(0, this.AttackHitCounter - 1);
        }

        this.AttackCounter = 0;
        this.ComboCounter = 0;
        this.DebugTier = 0;
    }

    /// <summary>
    /// Gets the next attack available.
    /// </summary>
    /// <returns>Returns the attack.</returns>
    public PlayerCombatAttack GetNextAttack()
    {
        // With no previous attack and no forced tier, the chain always restarts at the initial
        // attack. It also falls back to the initial attack when the tier offers no follow-up.
        if (m_lastAttack != null || this.ForceFinalTier > 0)
        {
            PlayerCombatTier combatTier = m_tiers[this.CurrentTier];
            PlayerCombatAttack attack = combatTier.GetNextAttack(m_lastAttack);
            if (attack != null)
            {
                return attack;
            }
        }

        return m_initialAttack;
    }

    /// <summary>
    /// Gets the attack in the long set.
    /// </summary>
    /// <returns>Returns the attack.</returns>
    public PlayerCombatAttack GetLongAttack()
    {
        return m_initialAttackLong;
    }

    /// <summary>
    /// Gets an attack from the final tier only.
    /// </summary>
    /// <returns>Returns the longest attack.</returns>
    public PlayerCombatAttack GetFinalTierAttack()
    {
        // With no tiers the index is -1 and this throws.
        PlayerCombatTier combatTier = m_tiers[this.FinalTier];
        PlayerCombatAttack attack = combatTier.GetNextAttack(null);
        if (attack != null)
        {
            return attack;
        }

        return m_initialAttack;
    }

    /// <summary>
    /// Gets the next available counter.
    /// </summary>
    /// <param name="a_angle">The attack angle.</param>
    /// <param name="a_canPause">True, if the control has control of the timescale.</param>
    /// <returns>Returns the <see cref="PlayerCombatCounter"/>, or null, if none found.</returns>
    public PlayerCombatCounter GetNextCounter(float a_angle, bool a_canPause)
    {
        for (int i = 0; i < m_counters.Count; ++i)
        {
            PlayerCombatCounter counter = m_counters[i];

            Vector2 angle = counter.Angle;

            // The counter angle is an inclusive range from x to y. When x is not below y the range
            // wraps. Example: (300, 60) matches 350 and 30 but not 180. Equal ends match every
            // angle.
            if (angle.x < angle.y)
            {
                if (a_angle >= angle.x && a_angle <= angle.y)
                {
                    m_countersQuery.Add(counter);
                }
            }
            else if (a_angle >= angle.x || a_angle <= angle.y)
            {
                m_countersQuery.Add(counter);
            }
        }

        PlayerCombatCounter best = null;
        float bestLastTime = float.MaxValue;
        for (int i = 0; i < m_countersQuery.Count; ++i)
        {
            PlayerCombatCounter counter = m_countersQuery[i];
            // Picks the least recently used counter, the one with the smallest LastTime. When the
            // caller cannot pause, a non-pausing counter displaces a pausing best regardless of
            // time. A later counter with an earlier LastTime can still replace it.
            if (best == null || counter.LastTime < bestLastTime ||
                (!a_canPause && !counter.PauseTarget && best.PauseTarget))
            {
                best = counter;
                bestLastTime = counter.LastTime;
            }
        }

        // Cleared here so the next call starts from an empty query.
        m_countersQuery.Clear();

        return best;
    }

    /// <summary>
    /// Gets the next available reflect.
    /// </summary>
    /// <param name="a_angle">The attack angle.</param>
    /// <returns>Returns the <see cref="PlayerCombatReflect"/>, or null, if none found.</returns>
    public PlayerCombatReflect GetNextReflect(float a_angle)
    {
        // Unlike counters, reflect ranges do not wrap. Only x <= angle <= y matches.
        IEnumerable<PlayerCombatReflect> query = m_reflects.Where(delegate(PlayerCombatReflect a)
        {
            return a_angle >= a.Angle.x && a_angle <= a.Angle.y;
        });

        PlayerCombatReflect best = null;
        float bestLastTime = float.MaxValue;
        foreach (PlayerCombatReflect reflect in query)
        {
            // Strict comparison, so on equal LastTime the earlier reflect in the list wins.
            // Returns null when nothing matches.
            if (reflect.LastTime < bestLastTime)
            {
                best = reflect;
                bestLastTime = reflect.LastTime;
            }
        }

        return best;
    }

    /// <summary>
    /// Called when an attack is used.
    /// </summary>
    /// <param name="a_attack">The attack used.</param>
    public void OnAttackUsed(PlayerCombatAttack a_attack)
    {
        // Recorded first so GetNextAttack chains from this attack. Tiered attacks also raise the
        // highest tier reached.
        m_lastAttack = a_attack;

        if (a_attack.Tier != null)
        {
            m_highestTier = Mathf.Max(m_highestTier, this.CurrentTier);
        }
        else
        {
            // was finisher or charged attack
            if (m_prone.IsAttackFinisher(a_attack))
            {
                // A prone finisher clears the chain, so the next attack starts from the initial
                // attack.
                m_lastAttack = null;
            }
        }
    }

    /// <summary>
    /// Resets the last attack.
    /// </summary>
    public void ResetLastAttack()
    {
        // Clears the chain and the attack counter only. Hit and combo counters are left as they
        // are.
        m_lastAttack = null;

        this.AttackCounter = 0;
    }

    /// <summary>
    /// Called when the prone attack is used.
    /// </summary>
    /// <param name="a_prone">The attack used.</param>
    public void OnProneUsed(PlayerCombatProne a_prone)
    {
        // Clearing the last attack makes the next GetNextAttack start from the initial attack.
        m_lastAttack = null;
    }

    /// <summary>
    /// Called when a counter is used.
    /// </summary>
    /// <param name="a_counter">The counter used.</param>
    public void OnCounterUsed(PlayerCombatCounter a_counter)
    {
        // Same chain reset as for prone, done before listeners are notified.
        m_lastAttack = null;

        if (this.OnCounterUsedEvent != null)
        {
            this.OnCounterUsedEvent(a_counter);
        }
    }

    /// <summary>
    /// Called when a reflect is used.
    /// </summary>
    /// <param name="a_reflect">The reflect used.</param>
    public void OnReflectUsed(PlayerCombatReflect a_reflect)
    {
        // Same chain reset as for counters, done before listeners are notified.
        m_lastAttack = null;

        if (this.OnReflectUsedEvent != null)
        {
            this.OnReflectUsedEvent(a_reflect);
        }
    }

    /// <summary>
    /// Called when a riposte is used.
    /// </summary>
    /// <param name="a_combatAttack">The attack used.</param>
    /// <param name="a_target">The target hit.</param>
    public void OnRiposteUsed(PlayerCombatAttack a_combatAttack, Targetable a_target)
    {
        if (this.OnRiposteUsedEvent != null)
        {
            this.OnRiposteUsedEvent(a_combatAttack, a_target);
        }
    }

    /// <summary>
    /// Called when a bash is used.
    /// </summary>
    /// <param name="a_combatAttack">The attack used.</param>
    /// <param name="a_target">The target hit.</param>
    /// <param name="a_targetBlocked">True, if the target is also blocking.</param>
    /// <param name="a_isCharged">True, if the attack is a charged bash.</param>
    public void OnBash(PlayerCombatAttack a_combatAttack, Targetable a_target, bool a_targetBlocked, bool a_isCharged)
    {
        if (this.OnBashEvent != null)
        {
            this.OnBashEvent(a_combatAttack, a_target, a_targetBlocked, a_isCharged);
        }
    }

    /// <summary>
    /// Do initialisation.
    /// </summary>
    private void Init()
    {
        // Tiers with no children are dropped. Ascending HitCount order is what CurrentTier and
        // FinalTier depend on. OrderBy is stable, so equal HitCounts keep their child order.
        m_tiers = ObjectUtils.GetChildren<PlayerCombatTier>(transform)
            .Where(t => t.transform.childCount > 0).OrderBy(t => t.HitCount).ToList();

        m_counters = ObjectUtils.GetChildren<PlayerCombatCounter>(transform).ToList();
        m_reflects = ObjectUtils.GetChildren<PlayerCombatReflect>(transform).ToList();
        m_prone = ObjectUtils.GetChild<PlayerCombatProne>(transform);
        m_flurry = ObjectUtils.GetChild<PlayerCombatFlurry>(transform);

        // pushed back isn't a counter
        m_counters.Remove(m_counterPushedBack);
    }

    /// <summary>
    /// Checks if the given attack is a stun attack.
    /// </summary>
    /// <param name="a_attack">The attack.</param>
    /// <returns>True, if check succeeds, false if not.</returns>
    public bool IsStunAttack(PlayerCombatAttack a_attack)
    {
        if (a_attack == null)
        {
            return false;
        }

        // Compares identity only, bypassing Unity's overloaded equality.
        return object.ReferenceEquals(a_attack, m_stunAttack) ||
            object.ReferenceEquals(a_attack, m_stunAttackLong) ||
            object.ReferenceEquals(a_attack, m_chargedStunAttack) ||
            object.ReferenceEquals(a_attack, m_chargedStunAttackLong) ||
            object.ReferenceEquals(a_attack, m_noTargetStunAttack);
    }

    public bool CheckReflect(ICombatEffectContainer a_container, Targetable a_target)
    {
        if (this.Reflect > 0)
        {
            // With no CanReflect delegate assigned, every container passes.
            return m_canReflect == null || m_canReflect.Invoke(a_container, a_target);
        }

        return false;
    }
}
