/*
 * Base Unity component for any combat participant: it holds tunable stats, timed disable states
 * (stun, prone, freeze, exhaust, snare, flurry), stacking buffs, timestamped tags, per-key
 * counters and per-key callbacks. Other code plugs in behaviour through two kinds of multicast
 * delegates: event delegates raised when something happens to or by this controller, and modifier
 * delegates that take a value by ref and adjust it before a Calculate method returns it. Awake
 * caches components, rolls a per-instance random value and normally builds the visual model. Start
 * then picks the base effect set, and Update ticks buffs and drops those that report inactive.
 * Hit, HitBy and Miss record the latest event and its time for later queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;
using UnityEngine;


/// <summary>
/// Abstract, so a concrete subclass supplies creature-specific behaviour by overriding the virtual
/// members such as CreatureType, CalculateAttackDamage, GetCombatSourceInfo and ApplyDefences.
/// </summary>
public abstract class Controller : MonoBehaviour, IModelOwner
{
    /// <summary>
    /// Prefab that InitModel instantiates. When it is null no model is created, and Animator cannot
    /// be read.
    /// </summary>
    [SerializeField]
    private   Model          m_modelPrefab;
    /// <summary>
    /// Passed unchanged to Model.Create when the model is built.
    /// </summary>
    [SerializeField]
    private   string[]       m_specificAccessories;
    /// <summary>
    /// Default base effect set. Start reads it only once, so changes made through
    /// OverrideBaseEffectSet after Start do not reach the active set.
    /// </summary>
    [SerializeField]
    private   EffectSet      m_effectSet;
    /// <summary>
    /// Used in place of m_effectSet when Start finds a spawner with its Brimstone flag set and this
    /// field is assigned.
    /// </summary>
    [SerializeField]
    private   EffectSet      m_brimstoneEffectSet;
    /// <summary>
    /// Combined with the DisableBlock counter in CanBlock, so blocking needs both this flag and a
    /// zero counter.
    /// </summary>
    [SerializeField]
    private   bool           m_canBlock;
    [SerializeField]
    private   bool           m_canMoveWhileBlocking;
    [SerializeField]
    private   ProneFinisherData   m_finisherData;
    /// <summary>
    /// When true, Awake skips InitModel and the model stays null until something else calls
    /// InitModel.
    /// </summary>
    [SerializeField]
    private   bool           m_delayedInitModel;
    [SerializeField]
    private   float          m_proneTargetScoreOffset;
    [SerializeField]
    private   bool           m_isMagic;

    // -------------------------------------------------------------------
    // Flags
    // -------------------------------------------------------------------
    public int DisableBlock;
    public int IgnoreHits;
    /// <summary>
    /// These public ints act as counters, not booleans. Flurry returns at once while IgnoreFlurry
    /// is above zero, and CanBlock needs DisableBlock to be exactly zero, so paired increments and
    /// decrements from several sources combine.
    /// </summary>
    public int IgnoreFlurry;
    public int GoblinSnare;
    public int WraithDrain;
    
    // -------------------------------------------------------------------
    // Action delegates
    // -------------------------------------------------------------------
    private TeleportDelegate              m_onTeleported;
    /// <summary>
    /// Event delegates behind the public On* properties. Each stays null until something
    /// subscribes, and every raise site in this class checks for null first.
    /// </summary>
    private DisableDelegate               m_onStunned;
    private DisableDelegate               m_onProne;
    private DisableDelegate               m_onFrozen;
    private DisableDelegate               m_onExhausted;
    private DisableDelegate               m_onSnare;
    private DisableDelegate               m_onSnareAttempt;
    private DisableDelegate               m_onFlurried;
    private IgnoreDelegate                m_onIgnore;
    private IgnoredDelegate               m_onIgnored;
    private IgnoreDefencesDelegate        m_onIgnoreDefences;
    private InterceptDelegate             m_onIntercept;
    private HitDelegate                   m_onHit;
    private HitDelegate                   m_onHitBy;
    private MissDelegate                  m_onMiss;
    private DamageDelegate                m_onDamaged;
    private RiposteStunDelegate           m_onRiposteStun;
    private KillDelegate                  m_onKilled;
    private BuffDelegate                  m_onBuffAdded;
    private BuffDelegate                  m_onBuffRemoved;
    private CombatEventDelegate           m_onCombatEvent;

    // -------------------------------------------------------------------
    // Modifier delegates
    // -------------------------------------------------------------------
    private ModifyTieredCombatEffectsMaxDeterminantDelegate m_modifyBashMaxDeterminant;
    /// <summary>
    /// Modifier delegates take the value by ref. A multicast delegate with a ref parameter runs its
    /// subscribers in subscription order, and each one sees the value left by the previous one, so
    /// the result is the whole chain applied in turn.
    /// </summary>
    private ModifyTieredCombatEffectsTierDelegate           m_modifyBashTier;
    private ModifyDamageDelegate                            m_modifyDamageIn;
    private ModifyDamageDelegate                            m_modifyDamageOut;
    private ModifyHealDelegate                              m_modifyHealIn;
    private ModifyHealDelegate                              m_modifyHealOut;
    private ModifyBlockBreakDelegate                        m_modifyBlockBreakIn;
    private ModifyBlockBreakDelegate                        m_modifyBlockBreakOut;
    private ModifyMoveSpeedDelegate                         m_modifyMoveSpeed;
    private ModifyAttackSpeedDelegate                       m_modifyAttackSpeed;
    private ModifyAttackDamageDelegate                      m_modifyAttackDamage;
    private ModifyPoisonDamageDelegate                      m_modifyPoisonDamage;
    private ModifyProjectileSpeedDelegate                   m_modifyProjectileSpeed;
    private ModifyStunDurationDelegate                      m_modifyStunDurationIn;
    private ModifyStunDurationDelegate                      m_modifyStunDurationOut;
    private ModifyAttacksForFinisherDelegate                m_modifyAttacksForFinisher;
    private ModifyFinisherHealthThresholdDelegate           m_modifyFinisherHealthThreshold;
    private ModifyBlockDurationDelegate                     m_modifyBlockDuration;
    private ModifyKnockbackDurationDelegate                 m_modifyKnockbackDuration;
    private ModifyCooldownModifierDelegate                  m_modifyCooldownMultiplier;
    private ModifyProtectionDamageDelegate                  m_modifyProtectionDamageIn;
    private ModifyProtectionDamageDelegate                  m_modifyProtectionDamageOut;
    private ModifyFlurryDurationDelegate                    m_modifyFlurryDurationIn;
    private ModifyFlurryDurationDelegate                    m_modifyFlurryDurationOut;
    private ModifyFlurrySpeedMultiplierDelegate             m_modifyFlurrySpeedMultiplier;
    private ModifyFlurryThresholdDelegate                   m_modifyFlurryThreshold;
    private ModifyFlurryThresholdDelegate                   m_modifyUnArmoredFlurryThreshold;
    private ModifyCompanionCooldownDelegate                 m_modifyCompanionCooldown;
    /// <summary>
    /// Returns bool. If this multicast delegate is invoked directly, only the last subscriber's
    /// return value comes back, unlike Ignore and IgnoreDefences, which walk the invocation list
    /// themselves.
    /// </summary>
    private WillHitsBreakArmorDelegate                      m_willHitsBreakArmor;

    // -------------------------------------------------------------------

    public ModifiableFloat          MoveSpeed              = 10.0f;
    /// <summary>
    /// ModifiableFloat converts implicitly to its current float value and also exposes BaseValue.
    /// CalculateMoveSpeed, CalculateAttackSpeed, CalculateAttackDamage and CalculatePoisonDamage
    /// floor their results at 10% of BaseValue. For example, with a base move speed of 10 and
    /// modifiers driving it to 0.5, CalculateMoveSpeed returns 1.0.
    /// </summary>
    public ModifiableFloat          AttackSpeed            = 1.0f;
    public ModifiableFloat          AttackDamage           = 0.0f;
    public ModifiableFloat          PoisonDamage           = 0.0f;
    public ModifiableFloat          BlockedDamageMultiplier= 1.0f;
    public ModifiableFloat          BlockBreakChance       = 0.0f;
    /// <summary>
    /// Starting value for CalculateCooldownMultiplier. Unlike the speed and damage stats, no floor
    /// is applied to its result.
    /// </summary>
    public ModifiableFloat          CooldownMultiplier     = 1.0f;
    /// <summary>
    /// Disable multipliers scale effect durations. Stun, Knockdown, Freeze, Snare and Flurry
    /// multiply the CombatManager base duration by the effect strength and by the matching
    /// multiplier, and Exhaust multiplies its raw seconds by ExhaustMultiplier. ConfuseMultiplier
    /// scales the confuse time.
    /// </summary>
    public ModifiableFloat          StunMultiplier         = 1.0f;
    public ModifiableFloat          KnockdownMultiplier    = 1.0f;
    public ModifiableFloat          FreezeMultiplier       = 1.0f;
    public ModifiableFloat          ConfuseMultiplier      = 1.0f;
    public ModifiableFloat          ExhaustMultiplier      = 1.0f;
    public ModifiableFloat          SnareMultiplier        = 1.0f;
    public ModifiableFloat          FlurryMultiplier       = 1.0f;
    /// <summary>
    /// Scales flurry attack speed in ModifyFlurrySpeed. Its BaseValue also sets the lower bound
    /// there.
    /// </summary>
    public ModifiableFloat          FlurrySpeedMultiplier  = 1.0f;
    public List<IArmored>           Armor                  = new List<IArmored>();

    /// <summary>
    /// Each tag name has at most one entry, because AddTag refreshes an existing entry instead of
    /// adding another. Lookups are linear.
    /// </summary>
    private List<CombatTag>         m_tags                 = new List<CombatTag>();
    /// <summary>
    /// Active buffs in insertion order. One effect may appear several times, once per stack, and
    /// the earliest stack sits first, which is the one AddBuff replaces when the stack cap is
    /// reached.
    /// </summary>
    private List<CombatBuff>        m_buffs                = new List<CombatBuff>();

    /// <summary>
    /// Reference counts per key. An entry is removed once its count reaches zero, so a missing key
    /// means a count of zero.
    /// </summary>
    private Dictionary<string, int>         m_keyCount     = new Dictionary<string, int>();
    /// <summary>
    /// Per-key multicast callbacks. A key may remain with a null value after its last handler is
    /// removed.
    /// </summary>
    private Dictionary<string, Action>      m_keyEvents    = new Dictionary<string, Action>();
    
    /// <summary>
    /// Read through AnimateDeath. It defaults to true when the field is not set in the inspector.
    /// </summary>
    [SerializeField]
    private bool                            m_animateDeath = true;

    // -------------------------------------------------------------------
    // Last Incoming & Outgoing events
    // -------------------------------------------------------------------

    private Model                   m_model;
    /// <summary>
    /// A null disable state means the effect was never applied or has been cleared. Otherwise the
    /// Disabled record holds its start Time and Duration, and a Locked record counts as active
    /// regardless of time.
    /// </summary>
    private Disabled?               m_stunned;
    private Disabled?               m_prone;
    private Disabled?               m_frozen;
    private Disabled?               m_exhausted;
    private Disabled?               m_snared;
    private Disabled?               m_flurried;
    /// <summary>
    /// Latest outgoing hit (Hit), latest incoming hit (HitBy) and latest miss, each with a matching
    /// timestamp below.
    /// </summary>
    private Hit                     m_lastHit;
    private Hit                     m_lastHitBy;
    private Vector3                 m_lastHitByDirection;
    private Miss                    m_lastMiss;
    /// <summary>
    /// Timestamps start at float.MinValue so that time-window checks such as IsStaggered are false
    /// before any event has been recorded.
    /// </summary>
    private float                   m_lastHitTime          = float.MinValue;
    private float                   m_lastHitByTime        = float.MinValue;
    /// <summary>
    /// Only advanced when the incoming hit's container reports IsBlockable, so it can lag behind
    /// LastHitByTime.
    /// </summary>
    private float                   m_lastHitByBlockableTime = float.MinValue;
    private float                   m_lastMissTime         = float.MinValue;
    private bool                    m_blocking;
    private int                     m_forceBlock;
    private Targetable              m_targetable;
    /// <summary>
    /// Performs a GetComponent lookup on every read. Nothing is cached.
    /// </summary>
    private NavMeshAgent            NavMeshAgent           { get { return GetComponent<NavMeshAgent>(); } }

    /// <summary>
    /// Created on first AddIndicator. It holds the instantiated copies, which OnDestroy destroys.
    /// </summary>
    protected List<Indicator>       m_indicators;
    /// <summary>
    /// The active set is what the EffectSet property returns. Start sets it to the base set unless
    /// something assigned it earlier, and SetOverrideEffectSet or ClearOverrideEffectSet replace it
    /// later.
    /// </summary>
    private   EffectSet             m_activeEffectSet;
    private   EffectSet             m_overrideEffectSet;
    private   EffectSet             m_baseEffectSet;
    /// <summary>
    /// Drawn once in Awake, so it stays fixed for the life of the instance.
    /// </summary>
    private   float                 m_randomRoll;
    private   float                 m_finisherHideRenderersTime;

    // -------------------------------------------------------------------
    // Properties
    // -------------------------------------------------------------------
    
    public TeleportDelegate         OnTeleported           { get { return m_onTeleported; }           set { m_onTeleported = value; } }
    /// <summary>
    /// These setters replace the whole delegate. Subscribers that use += on the property read the
    /// chain and write it back, while a plain = assignment discards every other subscriber.
    /// </summary>
    public DisableDelegate          OnStunned              { get { return m_onStunned; }              set { m_onStunned = value; } }
    public DisableDelegate          OnProne                { get { return m_onProne; }                set { m_onProne = value; } }
    public DisableDelegate          OnFrozen               { get { return m_onFrozen; }               set { m_onFrozen = value; } }
    public DisableDelegate          OnExhausted            { get { return m_onExhausted; }            set { m_onExhausted = value; } }
    /// <summary>
    /// OnSnared is backed by m_onSnare.
    /// </summary>
    public DisableDelegate          OnSnared               { get { return m_onSnare; }                set { m_onSnare = value; } }
    public DisableDelegate          OnSnareAttempt         { get { return m_onSnareAttempt; }         set { m_onSnareAttempt = value; } }
    public DisableDelegate          OnFlurried             { get { return m_onFlurried; }             set { m_onFlurried = value; } }
    public IgnoreDelegate           OnIgnore               { get { return m_onIgnore; }               set { m_onIgnore = value; } }
    public IgnoredDelegate          OnIgnored              { get { return m_onIgnored; }              set { m_onIgnored = value; } }
    public IgnoreDefencesDelegate   OnIgnoreDefences       { get { return m_onIgnoreDefences; }       set { m_onIgnoreDefences = value; } }
    public InterceptDelegate        OnIntercept            { get { return m_onIntercept; }            set { m_onIntercept = value; } }
    public HitDelegate              OnHit                  { get { return m_onHit; }                  set { m_onHit = value; } }
    public HitDelegate              OnHitBy                { get { return m_onHitBy; }                set { m_onHitBy = value; } }
    public MissDelegate             OnMiss                 { get { return m_onMiss; }                 set { m_onMiss = value; } }
    public DamageDelegate           OnDamaged              { get { return m_onDamaged; }              set { m_onDamaged = value; } }
    public RiposteStunDelegate      OnRiposteStun          { get { return m_onRiposteStun; }          set { m_onRiposteStun = value; } }
    public KillDelegate             OnKilled               { get { return m_onKilled; }               set { m_onKilled = value; } }
    public BuffDelegate             OnBuffAdded            { get { return m_onBuffAdded; }            set { m_onBuffAdded = value; } }
    public BuffDelegate             OnBuffRemoved          { get { return m_onBuffRemoved; }          set { m_onBuffRemoved = value; } }
    public CombatEventDelegate      OnCombatEvent          { get { return m_onCombatEvent; }          set { m_onCombatEvent = value; } }

    /// <summary>
    /// Same replace-on-set behaviour as the event properties. Use += and -= to add or remove one
    /// modifier without disturbing the others.
    /// </summary>
    public ModifyTieredCombatEffectsMaxDeterminantDelegate ModifyBashMaxDeterminant   { get { return m_modifyBashMaxDeterminant; }      set { m_modifyBashMaxDeterminant = value; } }
    public ModifyTieredCombatEffectsTierDelegate           ModifyBashTier             { get { return m_modifyBashTier; }                set { m_modifyBashTier = value; } }
    public ModifyDamageDelegate                            ModifyDamageIn             { get { return m_modifyDamageIn; }                set { m_modifyDamageIn = value; } }
    public ModifyDamageDelegate                            ModifyDamageOut            { get { return m_modifyDamageOut; }               set { m_modifyDamageOut = value; } }
    public ModifyHealDelegate                              ModifyHealIn               { get { return m_modifyHealIn; }                  set { m_modifyHealIn = value; } }
    public ModifyHealDelegate                              ModifyHealOut              { get { return m_modifyHealOut; }                 set { m_modifyHealOut = value; } }
    public ModifyBlockBreakDelegate                        ModifyBlockBreakIn         { get { return m_modifyBlockBreakIn; }            set { m_modifyBlockBreakIn = value; } }
    public ModifyBlockBreakDelegate                        ModifyBlockBreakOut        { get { return m_modifyBlockBreakOut; }           set { m_modifyBlockBreakOut = value; } }
    public ModifyMoveSpeedDelegate                         ModifyMoveSpeed            { get { return m_modifyMoveSpeed; }               set { m_modifyMoveSpeed = value; } }
    public ModifyAttackSpeedDelegate                       ModifyAttackSpeed          { get { return m_modifyAttackSpeed; }             set { m_modifyAttackSpeed = value; } }
    public ModifyAttackDamageDelegate                      ModifyAttackDamage         { get { return m_modifyAttackDamage; }            set { m_modifyAttackDamage = value; } }
    public ModifyPoisonDamageDelegate                      ModifyPoisonDamage         { get { return m_modifyPoisonDamage; }            set { m_modifyPoisonDamage = value; } }
    public ModifyProjectileSpeedDelegate                   ModifyProjectileSpeed      { get { return m_modifyProjectileSpeed; }         set { m_modifyProjectileSpeed = value; } }
    public ModifyStunDurationDelegate                      ModifyStunDurationIn       { get { return m_modifyStunDurationIn; }          set { m_modifyStunDurationIn = value; } }
    public ModifyStunDurationDelegate                      ModifyStunDurationOut      { get { return m_modifyStunDurationOut; }         set { m_modifyStunDurationOut = value; } }
    public ModifyAttacksForFinisherDelegate                ModifyAttacksForFinisher   { get { return m_modifyAttacksForFinisher; }      set { m_modifyAttacksForFinisher = value; } }
    public ModifyFinisherHealthThresholdDelegate           ModifyFinisherHealthThreshold { get { return m_modifyFinisherHealthThreshold; } set { m_modifyFinisherHealthThreshold = value; } }
    public ModifyBlockDurationDelegate                     ModifyBlockDuration        { get { return m_modifyBlockDuration; }           set { m_modifyBlockDuration = value; } }
    public ModifyKnockbackDurationDelegate                 ModifyKnockbackDuration    { get { return m_modifyKnockbackDuration; }       set { m_modifyKnockbackDuration = value; } }
    public ModifyCooldownModifierDelegate                  ModifyCooldownMultiplier   { get { return m_modifyCooldownMultiplier; }      set { m_modifyCooldownMultiplier = value; } }
    public ModifyProtectionDamageDelegate                  ModifyProtectionDamageIn   { get { return m_modifyProtectionDamageIn; }      set { m_modifyProtectionDamageIn = value; } }
    public ModifyProtectionDamageDelegate                  ModifyProtectionDamageOut  { get { return m_modifyProtectionDamageOut; }     set { m_modifyProtectionDamageOut = value; } }
    public ModifyFlurryDurationDelegate                    ModifyFlurryDurationIn     { get { return m_modifyFlurryDurationIn; }        set { m_modifyFlurryDurationIn = value; } }
    public ModifyFlurryDurationDelegate                    ModifyFlurryDurationOut    { get { return m_modifyFlurryDurationOut; }       set { m_modifyFlurryDurationOut = value; } }
    public ModifyFlurrySpeedMultiplierDelegate             ModifyFlurrySpeedMultiplier{ get { return m_modifyFlurrySpeedMultiplier; }   set { m_modifyFlurrySpeedMultiplier = value; } }
    public ModifyFlurryThresholdDelegate                   ModifyFlurryThreshold      { get { return m_modifyFlurryThreshold; }         set { m_modifyFlurryThreshold = value; } }
    public ModifyFlurryThresholdDelegate                   ModifyUnArmoredFlurryThreshold { get { return m_modifyUnArmoredFlurryThreshold; } set { m_modifyUnArmoredFlurryThreshold = value; } }
    public ModifyCompanionCooldownDelegate                 ModifyCompanionCooldown    { get { return m_modifyCompanionCooldown; }       set { m_modifyCompanionCooldown = value; } }
    public WillHitsBreakArmorDelegate                      WillHitsBreakArmor         { get { return m_willHitsBreakArmor; }            set { m_willHitsBreakArmor = value; } }

    /// <summary>
    /// Returns None unless a subclass overrides it. Killed only raises OnKilled for victims whose
    /// controller reports a type other than None.
    /// </summary>
    public virtual CreatureType     CreatureType           { get { return CreatureType.None; } }
    /// <summary>
    /// Changing the prefab after InitModel does not rebuild the existing model.
    /// </summary>
    public          Model           ModelPrefab            { get { return m_modelPrefab; }            protected set { m_modelPrefab = value; } }
    public          Model           Model                  { get { return m_model; } }
    public          EffectSet       EffectSet              { get { return m_activeEffectSet; }        protected set { m_activeEffectSet = value; } }
    /// <summary>
    /// Writes only the serialized default set. It matters only if assigned before Start runs, and
    /// only when Start does not take the brimstone branch.
    /// </summary>
    protected       EffectSet       OverrideBaseEffectSet  { set { m_effectSet = value; } }

    /// <summary>
    /// Reads through m_model without a check, so a model must have been created by InitModel first.
    /// </summary>
    public AnimatorProxy Animator
    {
        get { return m_model.AnimatorProxy; }
    }
    /// <summary>
    /// Public setters let other code install or clear a disable state directly. HitBy, for
    /// instance, sets Frozen and Flurried to null to break them.
    /// </summary>
    public Disabled?                Stunned                { get { return m_stunned; }                set { m_stunned = value; } }
    public Disabled?                Prone                  { get { return m_prone; }                  set { m_prone = value; } }
    public Disabled?                Frozen                 { get { return m_frozen; }                 set { m_frozen = value; } }
    public Disabled?                Exhausted              { get { return m_exhausted; }              set { m_exhausted = value; } }
    public Disabled?                Snared                 { get { return m_snared; }                 set { m_snared = value; } }
    public Disabled?                Flurried               { get { return m_flurried; }               set { m_flurried = value; } }

    public Hit                      LastHit                { get { return m_lastHit; } }
    public Hit                      LastHitBy              { get { return m_lastHitBy; } }
    public Vector3                  LastHitByDirection     { get { return m_lastHitByDirection; } }
    public Miss                     LastMiss               { get { return m_lastMiss; } }
    public float                    LastHitTime            { get { return m_lastHitTime; } }
    public float                    LastHitByTime          { get { return m_lastHitByTime; } }
    public float                    LastHitByBlockableTime { get { return m_lastHitByBlockableTime; } }
    public float                    LastMissTime           { get { return m_lastMissTime; } }

    public bool                     Blocking               { get { return m_blocking; }               set { m_blocking = value; } }
    public int                      ForceBlock             { get { return m_forceBlock; }             set { m_forceBlock = value; } }
    /// <summary>
    /// Needs both the serialized flag and no outstanding DisableBlock count.
    /// </summary>
    public bool                     CanBlock               { get { return m_canBlock && DisableBlock==0; } }
    public bool                     CanMoveWhileBlocking   { get { return m_canMoveWhileBlocking; } }

    public ProneFinisherData        FinisherData           { get { return m_finisherData; } }
    public float                    RandomRoll             { get { return m_randomRoll; } }
    
    public float                    FinisherHideRenderersTime { get { return m_finisherHideRenderersTime; } set { m_finisherHideRenderersTime = value; } }
    public float                    ProneTargetScoreOffset { get { return m_proneTargetScoreOffset; } }
    public bool                     IsMagic                { get { return m_isMagic; } }
    public bool                     AnimateDeath           { get { return m_animateDeath; } }
    /// <summary>
    /// True while the most recent incoming hit had Id "stagger" and arrived within the stagger
    /// duration that CombatManager gives for this controller. With a duration of 1.5 and a hit at
    /// t=10, it is true at t=11 and false at t=11.6.
    /// </summary>
    public bool                     IsStaggered            { get { return (LastHitBy.Id == "stagger") && LastHitByTime >= Time.time - CombatManager.Instance.GetStaggerDuration(this); } }

    public Targetable               Targetable             { get { return m_targetable; } }
    /// <summary>
    /// Forwards the Destroyable component's Invulnerable counter, or 0 when there is none. The
    /// disable methods treat any value above zero as meaning zero duration.
    /// </summary>
    private int                     Invulnerable           { get { Destroyable destroyable = GetComponent<Destroyable>(); return (destroyable != null) ? destroyable.Invulnerable : 0; } }

    /// <summary>
    /// Marked Serializable so the finisher settings appear as a nested block on m_finisherData in
    /// the inspector.
    /// </summary>
    [Serializable]
    public class ProneFinisherData
    {
        public  bool            limitVariants;
        public  CreatureType    overrideFaction;
        public  bool            useOverrideFaction;
    }

    // -------------------------------------------------------------------
    // MonoBehaviour functions
    // -------------------------------------------------------------------
    
    protected virtual void Awake()
    {
        // Cached here and exposed through the Targetable property.
        m_targetable = GetComponent<Targetable>();
        // The float overload of Random.Range includes both ends, so the roll lies in [0, 1].
        m_randomRoll = UnityEngine.Random.Range(0.0f, 1.0f);

        // With delayed init the model stays null, and the Animator property cannot be used, until
        // InitModel is called elsewhere.
        if (!m_delayedInitModel)
            InitModel();
    }

    /// <summary>
    /// Chooses the base effect set after Awake has run, then resets any NavMeshAgent on the object.
    /// </summary>
    protected virtual void Start()
    {
        // The spawner stays null when no AI component is attached, which sends Start to the
        // default effect set.
        AISpawner spawner = null;
        AI ai = GetComponent<AI>();

        if (ai != null)
            spawner = ai.Spawner;
        
        // Falls back to the default set unless all three hold: a spawner exists, its Brimstone
        // flag is set, and a brimstone set is assigned.
        if (spawner == null || spawner.Brimstone == false || m_brimstoneEffectSet == null)
        {
            // Only the chosen set is initialised. The other is left untouched.
            if (m_effectSet != null)
                m_effectSet.Init();
            m_baseEffectSet = m_effectSet;
        }
        else
        {
            if (m_brimstoneEffectSet != null)
                m_brimstoneEffectSet.Init();
            m_baseEffectSet = m_brimstoneEffectSet;
        }

        // An active set assigned before Start, for example through SetOverrideEffectSet in a
        // subclass Awake, is kept rather than overwritten by the base set.
        if (m_activeEffectSet == null)
            EffectSet = m_baseEffectSet;

        NavMeshAgent roleAgent = GetComponent<NavMeshAgent>();

        if (roleAgent != null)
        {
            // Disabling and re-enabling the agent makes Unity rebind it to the NavMesh at the
            // object's current position.
            roleAgent.enabled = false;
            roleAgent.enabled = true;
        }
    }

    /// <summary>
    /// Destroys the indicator copies made by AddIndicator and clears references and disable states,
    /// so reads after destruction see empty values.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (m_indicators != null)
        {
            for (int i = 0; i < m_indicators.Count; ++i)
                ObjectUtils.Destroy(m_indicators[i]);

            m_indicators = null;
        }

        m_model = null;
        m_modelPrefab = null;
        m_targetable = null;
        m_stunned = null;
        m_prone = null;
        m_frozen = null;
        m_exhausted = null;
        m_snared = null;
        m_flurried = null;
        m_lastHit = default(Hit);
        m_lastHitBy = default(Hit);
        m_lastMiss = default(Miss);
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void Update()
    {
        // The index only advances when the buff stays. RemoveBuff shifts later entries down, so
        // with [A, B, C] and A expiring at i=0, B becomes entry 0 and is checked next. Count is
        // read again on every pass.
        for (int i = 0; i < m_buffs.Count; )
        {
            CombatBuff buff = m_buffs[i];

            buff.Update();

            if (!buff.IsActive)
                RemoveBuff(buff);
            else
                i++;
        }
    }

    // -------------------------------------------------------------------
    // Actions & Events
    // -------------------------------------------------------------------
    
    public virtual void InitModel()
    {
        // Passes this controller as owner. Each call builds a new model and replaces the stored
        // reference.
        if (m_modelPrefab != null)
            m_model = Model.Create(m_modelPrefab, transform, this, m_specificAccessories);
    }

    public virtual CombatSourceInfo GetCombatSourceInfo(CombatSource a_combatSource)
    {
        // Throws unless a subclass overrides it, so any controller used as a combat source needs
        // its own implementation.
        throw new NotSupportedException();
    }

    public void PostCombatEvent(ICombatEffectContainer a_container, string a_event)
    {
        // The delegate is raised first, then the same event name is forwarded as a StimulusEvent
        // to an Actor component on this object, if one is attached.
        if (m_onCombatEvent != null)
            m_onCombatEvent(a_container, this, a_event);

        Actor actor = GetComponent<Actor>();

        if (actor != null)
            actor.PostStimulus(new StimulusEvent(a_event));
    }

    // -------------------------------------------------------------------
    // Combat Tags
    // -------------------------------------------------------------------

    public float? GetTagTime(string a_name)
    {
        // Returns the Time.time of the latest AddTag for this name, or null if the tag was never
        // added or has been removed.
        CombatTag tag = m_tags.FirstOrDefault(t => t.Name == a_name);

        if (tag != null)
            return tag.Time;
        return null;
    }

    public void AddTag(string a_name)
    {
        // Adding an existing tag only refreshes its timestamp. No duplicate entry is created.
        CombatTag tag = m_tags.FirstOrDefault(t => t.Name == a_name);
        
        if (tag == null)
        {
            tag = new CombatTag()
            {
                Name = a_name
            };
            m_tags.Add(tag);
        }

        tag.Time = Time.time;
    }

    public void RemoveTag(string a_name)
    {
        // Removing a tag that is absent does nothing.
        CombatTag tag = m_tags.FirstOrDefault(t => t.Name == a_name);

        if (tag != null)
            m_tags.Remove(tag);
    }

    // -------------------------------------------------------------------
    // Key Count
    // -------------------------------------------------------------------

    public int GetKeyCount(string a_key)
    {
        // When the key is missing, TryGetValue leaves count at its default of 0, which is what the
        // method returns.
        m_keyCount.TryGetValue(a_key, out var count);
        return count;
    }

    public void AddKeyCount(string a_key)
    {
        if (!m_keyCount.ContainsKey(a_key))
            m_keyCount.Add(a_key, 1);
        else
            m_keyCount[a_key]++;
    }

    public void RemoveKeyCount(string a_key)
    {
        // Decrements the count and removes the key at zero, so a count never goes negative and a
        // missing key is ignored. A count of 2 becomes 1 and is stored; a count of 1 becomes 0 and
        // the key is removed.
        if (m_keyCount.TryGetValue(a_key, out int count))
        {
            count--;
            if (count <= 0)
                m_keyCount.Remove(a_key);
            else
                m_keyCount[a_key] = count;
        }
    }

    // -------------------------------------------------------------------
    // Key Events
    // -------------------------------------------------------------------

    public void AddKeyEvent(string a_key, Action a_action)
    {
        // The key is inserted with a null value first because += on the indexer reads the current
        // value, and reading a missing key would throw KeyNotFoundException.
        if (!m_keyEvents.ContainsKey(a_key))
            m_keyEvents.Add(a_key, null);

        m_keyEvents[a_key] += a_action;
    }

    public void RemoveKeyEvent(string a_key, Action a_action)
    {
        // Removing the last handler leaves the key mapped to null rather than removing it, which
        // TriggerKeyEvent allows for.
        if (m_keyEvents.ContainsKey(a_key))
            m_keyEvents[a_key] -= a_action;
    }

    public void TriggerKeyEvent(string a_key)
    {
        // Unknown keys and keys whose handlers were all removed are both ignored.
        if (m_keyEvents.TryGetValue(a_key, out Action action) && action != null)
            action.Invoke();
    }

    // -------------------------------------------------------------------
    // Combat Buffs
    // -------------------------------------------------------------------

    public int GetBuffCount(CombatEffectBuff a_buffEffect)
    {
        // Counts one stack for each list entry whose Effect equals the given effect.
        return m_buffs.Count(b => b.Effect == a_buffEffect);
    }

    public int GetBuffGroupCount(string a_buffGroup)
    {
        // A null or empty group name returns 0, so buffs without a group are never counted
        // together as if they shared one.
        return !string.IsNullOrEmpty(a_buffGroup) ? m_buffs.Count(b => b.Effect.Group == a_buffGroup) : 0;
    }

    public void ClearBuff(CombatEffectBuff a_buffEffect)
    {
        // Uses the same remove-or-advance loop as Update, so consecutive matching stacks are all
        // removed.
        for (int i = 0; i < m_buffs.Count;)
        {
            CombatBuff buff = m_buffs[i];

            if (buff.Effect == a_buffEffect)
                RemoveBuff(buff);
            else
                i++;
        }
    }

    public void AddBuff(CombatBuff a_buff)
    {
        // A MaximumStackCount of zero or less means no cap. At the cap, the earliest stack is
        // removed before the new one is added, so with a cap of 3 and 3 stacks present the count
        // stays at 3.
        int maximumStackCount = a_buff.Effect.MaximumStackCount;
        
        if (maximumStackCount > 0 && GetBuffCount(a_buff.Effect) >= maximumStackCount)
        {
            // The cap check guarantees at least one matching entry, so First will find one.
            CombatBuff buffToReplace = m_buffs.First(b => b.Effect == a_buff.Effect);
            RemoveBuff(buffToReplace);
        }

        // Order matters here: the buff is listed and OnBuffAdded is raised before Activate, so
        // subscribers see the buff before it is active.
        m_buffs.Add(a_buff);

        if (m_onBuffAdded != null)
            m_onBuffAdded(a_buff, this);

        a_buff.Activate();
    }

    public void RemoveBuff(CombatBuff a_buff)
    {
        // Deactivates only if still active. Buffs removed by Update have already reported
        // themselves inactive.
        if (a_buff.IsActive)
            a_buff.Deactivate();

        m_buffs.Remove(a_buff);

        if (m_onBuffRemoved != null)
            m_onBuffRemoved(a_buff, this);
    }

    // -------------------------------------------------------------------
    // Modifiers
    // -------------------------------------------------------------------

    public float CalculateMoveSpeed()
    {
        // Starts from the current stat value, lets the modifier chain adjust it, then floors the
        // result at 10% of the base value.
        float moveSpeed = MoveSpeed;

        if (m_modifyMoveSpeed != null)
            m_modifyMoveSpeed(this, ref moveSpeed);

        return Mathf.Max(moveSpeed, MoveSpeed.BaseValue * 0.1f);
    }

    public float CalculateAttackSpeed()
    {
        // Same pattern as CalculateMoveSpeed. With a base of 1.0, any modified result below 0.1
        // returns 0.1.
        float attackSpeed = AttackSpeed;

        if (m_modifyAttackSpeed != null)
            m_modifyAttackSpeed(this, ref attackSpeed);

        return Mathf.Max(attackSpeed, AttackSpeed.BaseValue * 0.1f);
    }

    public float ModifyFlurrySpeed(float a_speed)
    {
        // Uses the already-floored attack speed. The multiplier then passes through its own
        // modifier chain.
        float attackSpeed = CalculateAttackSpeed();
        float flurrySpeedMultiplier = FlurrySpeedMultiplier;

        if (m_modifyFlurrySpeedMultiplier != null)
            m_modifyFlurrySpeedMultiplier(this, ref flurrySpeedMultiplier);

        // The floor leaves out a_speed. With attack speed 1.2, a base multiplier of 1.0, a
        // modified multiplier of 0.02 and a_speed 2, the product is 0.048, the floor is 0.12, and
        // 0.12 is returned.
        return Mathf.Max(attackSpeed * flurrySpeedMultiplier * a_speed, attackSpeed * FlurrySpeedMultiplier.BaseValue * 0.1f);
    }

    public float CalculateBashMaxDeterminant(float a_maxDeterminant)
    {
        // Passes the value through the modifier chain with no clamp.
        if (m_modifyBashMaxDeterminant != null)
            m_modifyBashMaxDeterminant(this, ref a_maxDeterminant);

        return a_maxDeterminant;
    }

    public int CalculateBashTier(int a_tier)
    {
        // The int tier passes through its modifier chain with no clamp.
        if (m_modifyBashTier != null)
            m_modifyBashTier(this, ref a_tier);

        return a_tier;
    }

    public virtual float CalculateAttackDamage()
    {
        // With the default base of 0 the floor is 0, so modifiers can lower damage to zero but not
        // below it.
        float attackDamage = AttackDamage;

        if (m_modifyAttackDamage != null)
            m_modifyAttackDamage(this, ref attackDamage);

        return Mathf.Max(attackDamage, AttackDamage.BaseValue * 0.1f);
    }

    public virtual float CalculatePoisonDamage()
    {
        // Same floor rule as attack damage, at 10% of the poison base value.
        float poisonDamage = PoisonDamage;

        if (m_modifyPoisonDamage != null)
            m_modifyPoisonDamage(this, ref poisonDamage);

        return Mathf.Max(poisonDamage, PoisonDamage.BaseValue * 0.1f);
    }

    public float CalculateProjectileSpeed(float a_speed)
    {
        // No floor, so modifiers alone decide the final projectile speed.
        float projectileSpeed = a_speed;

        if (m_modifyProjectileSpeed != null)
            m_modifyProjectileSpeed(this, ref projectileSpeed);

        return projectileSpeed;
    }
    
    public int CalculateAttacksForFinisher(int a_attacksForFinisher)
    {
        // Widened to float so modifiers can scale by fractions. FloorToInt then rounds down: 3
        // scaled by 1.5 gives 4.5, which returns 4.
        float attacksForFinisher = a_attacksForFinisher;

        if (m_modifyAttacksForFinisher != null)
            m_modifyAttacksForFinisher(this, ref attacksForFinisher);

        return Mathf.FloorToInt(attacksForFinisher);
    }

    public float CalculateFinisherHealthThreshold(float a_finisherHealthThreshold)
    {
        // Passes through the modifier chain with no clamp.
        float finisherHealthThreshold = a_finisherHealthThreshold;

        if (m_modifyFinisherHealthThreshold != null)
            m_modifyFinisherHealthThreshold(this, ref finisherHealthThreshold);

        return finisherHealthThreshold;
    }

    public float CalculateBlockDuration(float a_blockDuration)
    {
        // Passes through the modifier chain with no clamp.
        float blockDuration = a_blockDuration;

        if (m_modifyBlockDuration != null)
            m_modifyBlockDuration(this, ref blockDuration);

        return blockDuration;
    }

    public float CalculateKnockbackDuration(float a_knockbackDuration)
    {
        // Passes through the modifier chain with no clamp.
        float knockbackDuration = a_knockbackDuration;

        if (m_modifyKnockbackDuration != null)
            m_modifyKnockbackDuration(this, ref knockbackDuration);

        return knockbackDuration;
    }

    public float CalculateCooldownMultiplier(AbilitySource a_abilitySource)
    {
        // Modifiers also receive the ability source, so they can adjust only some abilities. The
        // result has no floor.
        float cooldownMultiplier = CooldownMultiplier;

        if (m_modifyCooldownMultiplier != null)
            m_modifyCooldownMultiplier(this, a_abilitySource, ref cooldownMultiplier);

        return cooldownMultiplier;
    }

    public float CalculateCompanionCooldown(float a_cooldown)
    {
        // Passes through the modifier chain with no clamp.
        if (m_modifyCompanionCooldown != null)
            m_modifyCompanionCooldown(this, ref a_cooldown);

        return a_cooldown;
    }

    // -------------------------------------------------------------------
    
    public bool IsStunned(float a_lookAhead = 0.0f)
    {
        // Active when locked, or when the current time is before the end time minus a_lookAhead.
        // Stunned at t=5 for 2 s, at t=6.5 a look-ahead of 0.3 gives true (6.5 < 6.7) and 0.6
        // gives false (6.5 < 6.4 fails).
        return m_stunned.HasValue && (m_stunned.Value.Locked || Time.time < m_stunned.Value.Time + m_stunned.Value.Duration - a_lookAhead);
    }
    
    public bool IsProne(float a_lookAhead = 0.0f)
    {
        // Same timing rule as IsStunned, applied to the prone record.
        return m_prone.HasValue && (m_prone.Value.Locked || Time.time < m_prone.Value.Time + m_prone.Value.Duration - a_lookAhead);
    }

    public bool IsFrozen(float a_lookAhead = 0.0f)
    {
        // Same timing rule as IsStunned, applied to the frozen record.
        return m_frozen.HasValue && (m_frozen.Value.Locked || Time.time < m_frozen.Value.Time + m_frozen.Value.Duration - a_lookAhead);
    }

    public bool IsExhausted(float a_lookAhead)
    {
        // Same timing rule as IsStunned, but a_lookAhead has no default here.
        return m_exhausted.HasValue && (m_exhausted.Value.Locked || Time.time < m_exhausted.Value.Time + m_exhausted.Value.Duration - a_lookAhead);
    }

    public bool IsSnared(float a_lookAhead = 0.0f)
    {
        // Same timing rule as IsStunned, applied to the snared record.
        return m_snared.HasValue && (m_snared.Value.Locked || Time.time < m_snared.Value.Time + m_snared.Value.Duration - a_lookAhead);
    }

    public bool IsFlurried(float a_lookAhead)
    {
        // Same timing rule as IsStunned, but a_lookAhead has no default here.
        return m_flurried.HasValue && (m_flurried.Value.Locked || Time.time < m_flurried.Value.Time + m_flurried.Value.Duration - a_lookAhead);
    }
    
    /// <summary>
    /// Replaces the stun record with a new one starting now. OnStunned is raised only when this
    /// call moves the controller from not stunned to stunned.
    /// </summary>
    public void Stun(ICombatEffectContainer a_container, float a_stun)
    {
        // Duration is zero while invulnerable. Otherwise it is the manager's base duration times
        // strength times StunMultiplier: a base of 2, a_stun of 0.5 and a multiplier of 1.5 give
        // 1.5 s.
        float duration = (Invulnerable <= 0) ? CombatManager.Instance.GetStunDuration(this) * a_stun * StunMultiplier : 0.0f;
        // Captured before the overwrite. Because of short-circuiting, m_stunned.Value below is
        // only read when locked is true, which implies the record exists.
        bool locked = IsStunned(0.0f);
        // The new record keeps Locked only if the controller was already stunned and locked.
        // Reapplying while stunned restarts the timer with the new duration, even if that duration
        // is shorter.
        m_stunned = new Disabled { Time = Time.time, Duration = duration, Locked = locked && m_stunned.Value.Locked };

        // No callback for a refresh of an existing stun, or for a zero-duration unlocked record,
        // which IsStunned already reports as inactive.
        if (m_onStunned != null && IsStunned(0.0f) && !locked)
            m_onStunned(a_container, this);
    }

    public void Knockdown(ICombatEffectContainer a_container, float a_knockdown)
    {
        // Same duration rule as Stun, using the knockdown base duration and KnockdownMultiplier.
        float duration = (Invulnerable <= 0) ? CombatManager.Instance.GetKnockdownDuration(this) * a_knockdown * KnockdownMultiplier : 0.0f;
        bool locked = IsProne(0.0f);
        // Same record replacement and Locked carry-over as Stun.
        m_prone = new Disabled { Time = Time.time, Duration = duration, Locked = locked && m_prone.Value.Locked };

        // OnProne is raised only on the move from not prone to prone.
        if (m_onProne != null && IsProne(0.0f) && !locked)
            m_onProne(a_container, this);
    }

    public void Freeze(ICombatEffectContainer a_container, float a_freeze)
    {
        // Same duration rule as Stun, using the freeze base duration and FreezeMultiplier.
        float duration = (Invulnerable <= 0) ? CombatManager.Instance.GetFreezeDuration(this) * a_freeze * FreezeMultiplier : 0.0f;
        bool locked = IsFrozen(0.0f);
        m_frozen = new Disabled { Time = Time.time, Duration = duration, Locked = locked && m_frozen.Value.Locked };

        // OnFrozen is raised only on the move from not frozen to frozen.
        if (m_onFrozen != null && IsFrozen(0.0f) && !locked)
            m_onFrozen(a_container, this);
    }

    public void Snare(ICombatEffectContainer a_container, float a_snare)
    {
        // Same duration rule as Stun, using the snare base duration and SnareMultiplier.
        float duration = (Invulnerable <= 0) ? CombatManager.Instance.GetSnareDuration(this) * a_snare * SnareMultiplier : 0.0f;
        bool locked = IsSnared(0.0f);
        m_snared = new Disabled { Time = Time.time, Duration = duration, Locked = locked && m_snared.Value.Locked };

        // Raised on every call, including when invulnerability made the duration zero or the
        // controller was already snared.
        if (m_onSnareAttempt != null)
            m_onSnareAttempt(a_container, this);

        // OnSnared and the AITarget bonus time apply only when this call newly snares the
        // controller.
        if (IsSnared(0.0f) && !locked)
        {
            if (m_onSnare != null)
                m_onSnare(a_container, this);

            AITarget aiTarget = GetComponent<AITarget>();

            if (aiTarget != null)
                aiTarget.GiveSnareBonusTime();
        }
    }

    public void Exhaust(ICombatEffectContainer a_container, float a_exhaust)
    {
        // Unlike the other disables, no CombatManager base is used: a_exhaust is already in
        // seconds and is scaled only by ExhaustMultiplier.
        float duration = (Invulnerable <= 0) ? a_exhaust * ExhaustMultiplier : 0.0f;
        bool locked = IsExhausted(0.0f);
        m_exhausted = new Disabled { Time = Time.time, Duration = duration, Locked = locked && m_exhausted.Value.Locked };

        if (m_onExhausted != null && IsExhausted(0.0f) && !locked)
            m_onExhausted(a_container, this);
    }
    
    public void Flurry(ICombatEffectContainer a_container, float a_flurry)
    {
        // Returns before touching the record, so an existing flurry state is left as it is.
        if (IgnoreFlurry > 0)
            return;

        // Same duration rule as Stun, using the flurry base duration and FlurryMultiplier.
        float duration = (Invulnerable <= 0) ? CombatManager.Instance.GetFlurryDuration(this) * a_flurry * FlurryMultiplier : 0.0f;
        bool locked = IsFlurried(0.0f);
        m_flurried = new Disabled { Time = Time.time, Duration = duration, Locked = locked && m_flurried.Value.Locked };

        // OnFlurried is raised only on the move from not flurried to flurried.
        if (m_onFlurried != null && IsFlurried(0.0f) && !locked)
            m_onFlurried(a_container, this);
    }

    public void RefreshFlurry()
    {
        // Restarts an active flurry from now with its previous duration. The new record does not
        // carry Locked over.
        if (m_flurried.HasValue && IsFlurried(0.0f))
            m_flurried = new Disabled { Time = Time.time, Duration = m_flurried.Value.Duration };
    }

    public void Confuse(float a_confuseDuration)
    {
        // A result of zero or less does nothing, including when ConfuseMultiplier is zero.
        float duration = a_confuseDuration * ConfuseMultiplier;

        if (duration > 0.0f)
        {
            Targetable team = GetComponent<Targetable>();

            // The team is flipped relative to InitialTeam, not the current team. Other team types
            // are left as they are, but BreakConfuse is still scheduled.
            switch (team.InitialTeam)
            {
            case TeamType.Enemy:
                team.Team = TeamType.Player;
                break;
            case TeamType.Player:
                team.Team = TeamType.Enemy;
                break;
            }

            // MonoBehaviour.Invoke finds the method by its name string, so renaming BreakConfuse
            // stops the restore without any compile error.
            Invoke("BreakConfuse", duration);
        }
    }

    public void BreakConfuse()
    {
        Targetable team = GetComponent<Targetable>();
        // Restores the starting team whatever the current team is.
        team.Team = team.InitialTeam;
    }

    public void Teleport(ICombatEffectContainer a_container, Vector3 a_position, Quaternion a_rotation)
    {
        Transform xform = transform;
        // Moves and rotates in one call, then raises OnTeleported.
        xform.SetPositionAndRotation(a_position, a_rotation);

        if (m_onTeleported != null)
            m_onTeleported(a_container, this);
    }

    public bool Ignore(ICombatEffectContainer a_container, Targetable a_target)
    {
        if (m_onIgnore != null)
        {
            bool ignored = false;

            // Walks the invocation list so every subscriber is asked and the answers are combined
            // with OR. Invoking the multicast delegate directly would return only the last
            // subscriber's answer. The non-short-circuit |= runs every subscriber even after one
            // returns true.
            foreach (var del in m_onIgnore.GetInvocationList())
            {
                IgnoreDelegate invokeDel = (IgnoreDelegate)del;
                ignored |= invokeDel(a_container, a_target);
            }

            // OnIgnored is raised once, only when at least one subscriber chose to ignore.
            if (ignored && m_onIgnored != null)
                m_onIgnored(a_container, a_target);

            return ignored;
        }
        return false;
    }

    public bool IgnoreDefences(ICombatEffectContainer a_container, Targetable a_target, Destroyable.DamageType a_damageType)
    {
        if (m_onIgnoreDefences != null)
        {
            bool ignore = false;

            // Same OR-combination over all subscribers as Ignore, but no follow-up event is
            // raised.
            foreach (var del in m_onIgnoreDefences.GetInvocationList())
            {
                IgnoreDefencesDelegate invokeDel = (IgnoreDefencesDelegate)del;
                ignore |= invokeDel(a_container, a_target, a_damageType);
            }

            return ignore;
        }
        return false;
    }

    public Targetable Intercept(ICombatEffectContainer a_container, Targetable a_target)
    {
        // The target is passed by ref, so each interceptor sees the previous one's replacement.
        // With no subscribers the original target is returned.
        if (m_onIntercept != null)
            m_onIntercept(a_container, ref a_target);
        return a_target;
    }

    public virtual void Hit(Hit a_hit)
    {
        // Records this controller's own outgoing hit and its time before notifying subscribers.
        m_lastHit                   = a_hit;
        m_lastHitTime               = Time.time;

        if (m_onHit != null)
            m_onHit(a_hit);
    }

    public virtual void HitBy(Hit a_hit, Vector3 a_direction)
    {
        // Records the incoming hit, its direction and its time before notifying subscribers.
        m_lastHitBy                 = a_hit;
        m_lastHitByDirection        = a_direction;
        m_lastHitByTime             = Time.time;

        // Reads a_hit.Effect.Container directly, so an incoming hit must carry an effect and a
        // container.
        if (a_hit.Effect.Container.IsBlockable)
            m_lastHitByBlockableTime = Time.time;

        if (m_onHitBy != null)
            m_onHitBy(a_hit);

        // Hits with Id "flinch" or "protection_absorbed" never break freeze or flurry.
        if (a_hit.Id != "flinch" && a_hit.Id != "protection_absorbed")
        {
            // Break Frozen
            if (IsFrozen(0.0f) && Time.time != Frozen.Value.Time)
                Frozen = null;

            // Break Flurry
            if (!a_hit.Id.Contains("flurry") && IsFlurried(0.0f) && Time.time != Flurried.Value.Time)
                Flurried = null;
        }

    }

    public void Miss(Miss a_miss)
    {
        // Records the miss and its time before notifying subscribers.
        m_lastMiss                  = a_miss;
        m_lastMissTime              = Time.time;

        if (m_onMiss != null)
            m_onMiss(a_miss);
    }

    public void Damaged(Destroyable.Damage a_damage, Destroyable a_destroyable)
    {
        // Only relays to subscribers. No state is stored here.
        if (m_onDamaged != null)
            m_onDamaged(a_damage, a_destroyable);
    }

    public void RiposteStun(Targetable a_targetable)
    {
        // Only relays to subscribers.
        if (m_onRiposteStun != null)
            m_onRiposteStun(a_targetable);
    }

    public void Killed(ICombatEffectContainer a_container, Destroyable a_destroyable)
    {
        // Victims without a Controller, or whose CreatureType is None, do not raise OnKilled.
        Controller controller = a_destroyable.GetComponent<Controller>();

        if (controller != null && controller.CreatureType != CreatureType.None && m_onKilled != null)
            m_onKilled(a_container, a_destroyable);
    }

    // -------------------------------------------------------------------
    public virtual float ApplyDefences(float a_damage)
    {
        // The base class applies no reduction. Subclasses override this to add defences.
        return a_damage;
    }
    // -------------------------------------------------------------------

    public void AddIndicator(Indicator a_indicator)
    {
        // The list is created lazily, so m_indicators stays null on controllers that never receive
        // an indicator.
        if (m_indicators == null)
            m_indicators = new List<Indicator>();

        // The instantiated copy, not the passed prefab, is stored, and it is what OnDestroy later
        // destroys.
        Indicator indicator = ObjectUtils.Instantiate(a_indicator, transform, true);
        m_indicators.Add(indicator);
    }

    public void SetIndicatorsVisible(bool a_visible)
    {
        // Does nothing when no indicator was ever added.
        if (m_indicators == null)
            return;

        for (int i = 0; i < m_indicators.Count; ++i)
            m_indicators[i].Visible = a_visible;
    }

    // ----------------------------------------------------

    public void SetOverrideEffectSet(EffectSet a_effectSet)
    {
        // A null argument falls back to the base set. Before Start that base set is still null.
        EffectSet = (a_effectSet != null) ? a_effectSet : m_baseEffectSet;
    }

    public void ClearOverrideEffectSet()
    {
        // Restores the base set chosen in Start.
        EffectSet = m_baseEffectSet;
    }

    // ----------------------------------------------------

    public delegate void HitDelegate(Hit a_hit);
    /// <summary>
    /// The return value is whether to ignore the target. Ignore ORs the answers of all subscribers.
    /// </summary>
    public delegate bool IgnoreDelegate(ICombatEffectContainer a_container, Targetable a_target);
    public delegate void IgnoredDelegate(ICombatEffectContainer a_container, Targetable a_target);
    public delegate bool IgnoreDefencesDelegate(ICombatEffectContainer a_container, Targetable a_target, Destroyable.DamageType a_damageType);
    /// <summary>
    /// Subscribers may replace the target through the ref parameter.
    /// </summary>
    public delegate void InterceptDelegate(ICombatEffectContainer a_container, ref Targetable a_target);
    public delegate void MissDelegate(Miss a_miss);
    public delegate void DamageDelegate(Destroyable.Damage a_damage, Destroyable a_destroyable);
    public delegate void DisableDelegate(ICombatEffectContainer a_container, Controller a_controller);
    public delegate void KillDelegate(ICombatEffectContainer a_container, Destroyable a_destroyable);
    public delegate void BuffDelegate(CombatBuff a_buff, Controller a_controller);
    public delegate void CombatEventDelegate(ICombatEffectContainer a_container, Controller a_controller, string a_event);

    public delegate void TeleportDelegate(ICombatEffectContainer a_container, Controller a_controller);
    public delegate void RiposteStunDelegate(Targetable a_target);

    public delegate void SimpleDelegate(Controller a_controller);

    /// <summary>
    /// Modifier delegates share one shape: the value comes in by ref and each subscriber edits it
    /// in place for the next one in the chain.
    /// </summary>
    public delegate void ModifyTieredCombatEffectsMaxDeterminantDelegate(Controller a_controller, ref float a_maxDeterminant);
    public delegate void ModifyTieredCombatEffectsTierDelegate(Controller a_controller, ref int a_tierIndex);
    /// <summary>
    /// Damage modifiers also receive the damage type and whether the hit was blocked.
    /// </summary>
    public delegate void ModifyDamageDelegate(ICombatEffectContainer a_container, Targetable a_target, ref float a_damage, Destroyable.DamageType a_damageType, bool a_blocked);
    public delegate void ModifyHealDelegate(ICombatEffectContainer a_container, Targetable a_target, ref float a_heal);
    public delegate void ModifyBlockBreakDelegate(ICombatEffectContainer a_container, Targetable a_target, ref float a_blockBreak);
    public delegate void ModifyMoveSpeedDelegate(Controller a_controller, ref float a_moveSpeed);
    public delegate void ModifyAttackSpeedDelegate(Controller a_controller, ref float a_attackSpeed);
    public delegate void ModifyAttackDamageDelegate(Controller a_controller, ref float a_attackDamage);
    public delegate void ModifyPoisonDamageDelegate(Controller a_controller, ref float a_poisonDamage);
    public delegate void ModifyProjectileSpeedDelegate(Controller a_controller, ref float a_projectileSpeed);
    public delegate void ModifyStunDurationDelegate(ICombatEffectContainer a_container, Targetable a_target, ref float a_damage);
    public delegate void ModifyAttacksForFinisherDelegate(Controller a_controller, ref float a_attacksForFinisher);
    public delegate void ModifyFinisherHealthThresholdDelegate(Controller a_controller, ref float a_finisherHealthThreshold);
    public delegate void ModifyBlockDurationDelegate(Controller a_controller, ref float a_blockDuration);
    public delegate void ModifyKnockbackDurationDelegate(Controller a_controller, ref float a_knockbackDuration);
    public delegate void ModifyCooldownModifierDelegate(Controller a_controller, AbilitySource a_abilitySource, ref float a_cooldownMultiplier);
    public delegate void ModifyProtectionDamageDelegate(ICombatEffectContainer a_container, Targetable a_target, ref float a_damage);
    public delegate void ModifyFlurryDurationDelegate(ICombatEffectContainer a_container, Targetable a_target, ref float a_damage);
    public delegate void ModifyFlurrySpeedMultiplierDelegate(Controller a_controller, ref float a_flurrySpeedMultiplier);
    public delegate void ModifyFlurryThresholdDelegate(Controller a_controller, Targetable a_target, ref float a_threshold);
    public delegate void ModifyCompanionCooldownDelegate(Controller a_controller, ref float a_cooldown);

    /// <summary>
    /// Returns bool and is not folded over its invocation list the way Ignore is.
    /// </summary>
    public delegate bool WillHitsBreakArmorDelegate(List<Hit> a_hits);
}
