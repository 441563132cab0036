/*
 * Drives the player's character: it dresses the model from the player's customisation, builds the
 * combat component that matches the equipped weapon, and feeds the combat, poison and event hooks
 * that other systems subscribe to. Each frame, Update scans enemy projectiles to set reflect or
 * avoid targets, then shows the most urgent warning indicator, then decays poison, in that order,
 * so a warning queued by the scan is shown in the same frame. The instance registers itself as the
 * static Instance in Awake and clears it in OnDestroy. InitPlayerCombat must run before anything
 * that reads Combat, because the per-frame scan and the hit handlers dereference it.
 */
using Fentera;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerController : Controller
{
    /// <summary>
    /// Instantiated under the model's "weapon" attach node by InitModel on trap levels only, and
    /// destroyed in OnDestroy.
    /// </summary>
    [SerializeField] private GameObject m_trapTorchPrefab;
    [SerializeField] private Inventory m_inventory;
    [SerializeField] private Modifiers m_modifiers;
    [SerializeField] private Utilities m_utilities;
    [SerializeField] private RuleChanges m_ruleChanges;
    /// <summary>
    /// HitBy uses only the first entry whose HitIds contain the incoming hit's id.
    /// </summary>
    [SerializeField] private CameraVignetteHitConfig[] m_cameraVignetteHitConfigs;
    /// <summary>
    /// One-handed combat prefab; also the fallback for unmatched handedness and the one forced on
    /// trap levels.
    /// </summary>
    [SerializeField] private PlayerCombat m_combatPrefab;
    [SerializeField] private PlayerCombat m_combatPrefabTwoHanded;
    [SerializeField] private PlayerCombat m_combatPrefabDualWielding;
    /// <summary>
    /// Seconds: a reflectable projectile enters the reflect state only once its predicted time to
    /// hit is at or below this.
    /// </summary>
    [SerializeField] private float m_projectileReflectTime = 1.0f;
    /// <summary>
    /// Seconds: a non-reflectable projectile raises the avoid warning only once its predicted time
    /// to hit is at or below this.
    /// </summary>
    [SerializeField] private float m_projectileAvoidTime = 1.0f;
    /// <summary>
    /// Upper clamp on defence points; ApplyDefences reads the clamped value as a percentage, so 75
    /// caps the reduction at 75% of each hit.
    /// </summary>
    [SerializeField] private int m_maximumDefences = 75;
    [SerializeField] private CombatSourceInfo m_combatSourceTertiary;
    
    /// <summary>
    /// Set in Awake and nulled in OnDestroy, so it is null while no player exists and holds the
    /// most recently awoken one otherwise.
    /// </summary>
    private static PlayerController m_instance;

    [System.Serializable]
    public class CameraVignetteHitConfig
    {
        public CameraVignetteConfig Config;
        public string[] HitIds;
    }

    /// <summary>
    /// Entries are compared by reference when added, removed and switched, so each warning should
    /// be one shared instance, as with the reflect and avoid fields below.
    /// </summary>
    [System.Serializable]
    public class WarningIndicator
    {
        /// <summary>
        /// Declaration order matters: AddWarningIndicator compares levels with &gt;, so Affected
        /// outranks Warning, which outranks None.
        /// </summary>
        public enum WarningLevel
        {
            None,
            Warning,
            Affected
        }

        public WarningIndicator(WarningLevel a_level, int a_priority, string a_startEffect, string a_stopEffect)
        {
            Level = a_level;
            Priority = a_priority;
            StartEffect = a_startEffect;
            StopEffect = a_stopEffect;
        }

        public WarningLevel Level;
        public int Priority;
        public string StartEffect;
        public string StopEffect;
    }

    public static PlayerController Instance
    {
        get
        {
            return m_instance;
        }
    }

    public override CreatureType CreatureType
    {
        get
        {
            return CreatureType.Player;
        }
    }

    public Handedness WeaponHandedness
    {
        get
        {
            return m_inventory.InventoryData.Weapon.Prefab.Handedness;
        }
    }

    //	Trap Level
    public int DisableWeaponAbility = 0;
    public int DisableArtifactAbility = 0;
    public int FreeArtifactAbility = 0;

    public Inventory Inventory
    {
        get
        {
            return m_inventory;
        }
    }

    public Modifiers Modifiers
    {
        get
        {
            return m_modifiers;
        }
    }

    public Utilities Utilities
    {
        get
        {
            return m_utilities;
        }
    }

    public RuleChanges RuleChanges
    {
        get
        {
            return m_ruleChanges;
        }
    }

    /// <summary>
    /// The setter fires OnCombatChanged with the new and old values only when the reference
    /// actually changes; assigning the current value does nothing.
    /// </summary>
    public PlayerCombat Combat
    {
        get
        {
            return m_combat;
        }
        set
        {
            if (m_combat != value)
            {
                var old = m_combat;
                m_combat = value;

                if (m_onCombatChanged != null)
                {
                    m_onCombatChanged(m_combat, old);
                }
            }
        }
    }

    /// <summary>
    /// The hit value is passed by ref so every subscriber in a multicast chain sees and adjusts the
    /// value left by the one before it.
    /// </summary>
    public delegate void ModifyHitByCountHitValueDelegate(Controller a_controller, Handedness a_handedness, ref float a_hitValue);
    private ModifyHitByCountHitValueDelegate m_modifyHitByCountHitValue;
    public ModifyHitByCountHitValueDelegate ModifyHitByCountHitValue
    {
        get
        {
            return m_modifyHitByCountHitValue;
        }
        set
        {
            m_modifyHitByCountHitValue = value;
        }
    }

    public ModifiableFloat EquipmentSuitIncomingPostitive = -0.1f;
    public ModifiableFloat EquipmentSuitIncomingNegative = 0.1f;
    public ModifiableFloat EquipmentSuitOutgoingPostitive = 0.1f;
    public ModifiableFloat EquipmentSuitOutgoingNegative = -0.1f;
    public ModifiableFloat ProjectileReflectDamageMultiplier = 2.0f;
    public ModifiableFloat SnareStruggleStrengthMultiplier = 1.0f;
    public ModifiableFloat PoisonResistance = 1.0f;
    /// <summary>
    /// This and the next multiplier scale the player's base recovery delay and rate inside
    /// UpdatePoison.
    /// </summary>
    public ModifiableFloat PoisonRecoverDelayMultiplier = 1.0f;
    public ModifiableFloat PoisonRecoveryRateMultiplier = 1.0f;

    // Delegates
    public delegate void AbilityUseDelegate(Ability a_ability, Targetable a_target);
    private AbilityUseDelegate m_onAbilityUse;
    public AbilityUseDelegate OnAbilityUse
    {
        get
        {
            return m_onAbilityUse;
        }
        set
        {
            m_onAbilityUse = value;
        }
    }

    public delegate void CounterDelegate(ICombatEffectContainer a_container, Targetable a_target);
    private CounterDelegate m_onCountered;
    public CounterDelegate OnCountered
    {
        get
        {
            return m_onCountered;
        }
        set
        {
            m_onCountered = value;
        }
    }

    public delegate void ReflectDelegate(ICombatEffectContainer a_container, Targetable a_target);
    private ReflectDelegate m_onReflected;
    public ReflectDelegate OnReflected
    {
        get
        {
            return m_onReflected;
        }
        set
        {
            m_onReflected = value;
        }
    }

    public delegate void DefendDelegate(ICombatEffectContainer a_container, Targetable a_target);
    private DefendDelegate m_onDefended;
    public DefendDelegate OnDefended
    {
        get
        {
            return m_onDefended;
        }
        set
        {
            m_onDefended = value;
        }
    }

    public delegate void CompanionDelegate(Targetable a_target);
    private CompanionDelegate m_onCompanionAbility;
    public CompanionDelegate OnCompanionAbility
    {
        get
        {
            return m_onCompanionAbility;
        }
        set
        {
            m_onCompanionAbility = value;
        }
    }

    private CompanionDelegate m_onCompanionRevive;
    public CompanionDelegate OnCompanionRevive
    {
        get
        {
            return m_onCompanionRevive;
        }
        set
        {
            m_onCompanionRevive = value;
        }
    }

    private SimpleDelegate m_onLateUpdate;
    /// <summary>
    /// Invoked from Unity's LateUpdate with this controller as the argument.
    /// </summary>
    public SimpleDelegate OnLateUpdate
    {
        get
        {
            return m_onLateUpdate;
        }
        set
        {
            m_onLateUpdate = value;
        }
    }

    public float LastFollowNoseTime { get; set; } = -100f;
    public Vector3 LastStrafeForwardDirection { get; set; } = Vector3.zero;

    private PlayerCombat m_combat;

    /// <summary>
    /// Written by UpdateReflectAndAvoid; at most one of this and ProjectileOwnerToReflect is
    /// non-null at a time.
    /// </summary>
    private CombatProxyProjectile m_projectileToReflect;
    public CombatProxyProjectile ProjectileToReflect
    {
        get
        {
            return m_projectileToReflect;
        }
    }
    private ICombatProjectileOwner m_projectileOwnerToReflect;
    public ICombatProjectileOwner ProjectileOwnerToReflect
    {
        get
        {
            return m_projectileOwnerToReflect;
        }
    }

    /// <summary>
    /// Groups of warnings, each group sharing one Level, ordered by Level descending; within a
    /// group entries are ordered by Priority descending, and the first entry of the first group is
    /// the one shown.
    /// </summary>
    private List<List<WarningIndicator>> m_warningIndicators = new List<List<WarningIndicator>>();
    /// <summary>
    /// Both built-in warnings share the Warning level, so when both are queued the reflect warning
    /// (priority 1) sits ahead of the avoid warning (priority 0).
    /// </summary>
    private WarningIndicator m_reflectWarning = new WarningIndicator(WarningIndicator.WarningLevel.Warning, 1, "reflect_start", "reflect_stop");
    private WarningIndicator m_projectileAvoidWarning = new WarningIndicator(WarningIndicator.WarningLevel.Warning, 0, "ranged_uncounterable_start", "ranged_uncounterable_stop");

    private CombatProxyProjectile m_projectileToAvoid;
    private ICombatProjectileOwner m_projectileOwnerToAvoid;

    /// <summary>
    /// Leftover hundredths of damage reduction carried between ApplyDefences calls so fractional
    /// reductions are not lost.
    /// </summary>
    private int m_damageReductionRemainder = 0;

    /// <summary>
    /// Uses the shield's source info when a shield is equipped, otherwise falls back to the
    /// weapon's.
    /// </summary>
    private CombatSourceInfo CombatSourceSecondary
    {
        get
        {
            if (m_inventory.Shield != null)
            {
                return m_inventory.Shield.CombatSourceInfo;
            }
            else
            {
                return m_inventory.Weapon.CombatSourceInfo;
            }
        }
    }

    /// <summary>
    /// Trap levels always use the one-handed prefab regardless of the weapon; otherwise the
    /// weapon's handedness picks it, with the one-handed prefab as fallback.
    /// </summary>
    private PlayerCombat PlayerCombatPrefab
    {
        get
        {
            if (LevelManager.Instance.CurrentLevel.IsTrapLevel)
            {
                return m_combatPrefab;
            }
            else
            {
                switch (m_inventory.InventoryData.Weapon.Prefab.Handedness)
                {
                    case Handedness.OneHanded:
                        return m_combatPrefab;

                    case Handedness.TwoHanded:
                        return m_combatPrefabTwoHanded;

                    case Handedness.DualWielding:
                        return m_combatPrefabDualWielding;
                }
            }

            return m_combatPrefab;
        }
    }

    /// <summary>
    /// Same handedness mapping as PlayerCombatPrefab but without the trap-level override, for
    /// callers that already know the handedness.
    /// </summary>
    public PlayerCombat GetPlayerCombatPrefab(Handedness a_handedness)
    {
        switch (a_handedness)
        {
            case Handedness.OneHanded:
                return m_combatPrefab;

            case Handedness.TwoHanded:
                return m_combatPrefabTwoHanded;

            case Handedness.DualWielding:
                return m_combatPrefabDualWielding;
        }

        return m_combatPrefab;
    }

    public float ProjectileReflectTime
    {
        get
        {
            return m_projectileReflectTime;
        }
    }
    
    public bool Riposte
    {
        get
        {
            return m_riposte;
        }
        set
        {
            m_riposte = value;
        }
    }

    public Targetable RiposteTarget
    {
        get
        {
            return m_riposteTarget;
        }
        set
        {
            m_riposteTarget = value;
        }
    }

    public PlayerCombatAttack RiposteAttack
    {
        get
        {
            return m_riposteAttack;
        }
        set
        {
            m_riposteAttack = value;
        }
    }

    private bool m_riposte = false;
    private Targetable m_riposteTarget = null;
    private PlayerCombatAttack m_riposteAttack = null;

    // Trap
    private GameObject m_trapTorch;

    /// <summary>
    /// Registers the singleton and copies the gender set's model prefab and effect set before
    /// base.Awake runs, then subscribes to damage. A missing Destroyable component makes the
    /// subscription throw.
    /// </summary>
    protected override void Awake()
    {
        m_instance = this;

        PlayerGenderSet genderSet = Player.Instance.Customisation.GenderSet;
        ModelPrefab = genderSet.ModelPrefab;
        OverrideBaseEffectSet = genderSet.EffectSet;

        Destroyable destroyable = GetComponent<Destroyable>();
        destroyable.OnDamaged +=  new Destroyable.DamageDelegate(OnDamageTaken);

        base.Awake();
    }

    /// <summary>
    /// Taking damage resets the current attack, closing the parry window, unless Apprentice Mode is
    /// on; nothing happens before combat exists.
    /// </summary>
    void OnDamageTaken(Destroyable a_destroyable, Destroyable.Damage a_damage)
    {
        if (m_combat != null && !Fentera.Settings.SettingsManager.Instance.GeneralSettings.ApprenticeMode)
        {
            // Disable the parry window when taking damage.
            m_combat.ResetAttack(true, false);
        }
    }

    /// <summary>
    /// Creates the combat component under this transform, which fires OnCombatChanged via the
    /// setter, and restores poison stacks from the player's stored value.
    /// </summary>
    public void InitPlayerCombat()
    {
        Combat = PlayerCombat.Create(PlayerCombatPrefab, transform);

        // Init poison.
        m_poisonStacks = Player.Instance.Poison.Get();
    }

    /// <summary>
    /// Destroys the existing combat component before assigning the new one through the setter, so
    /// OnCombatChanged reports the destroyed component as the old value.
    /// </summary>
    public void ReplacePlayerCombat(PlayerCombat a_playerCombat)
    {
        if (m_combat != null)
        {
            ObjectUtils.Destroy(m_combat);
        }
        
        Combat = a_playerCombat;
    }

    /// <summary>
    /// Unsubscribing with a fresh delegate works because delegates with the same target and method
    /// compare equal. References are cleared so they are not kept alive after destruction.
    /// </summary>
    protected override void OnDestroy()
    {
        m_instance = null;

        Destroyable destroyable = GetComponent<Destroyable>();
        if (destroyable)
        {
            destroyable.OnDamaged -= new Destroyable.DamageDelegate(OnDamageTaken);
        }

        if (m_trapTorch != null)
        {
            ObjectUtils.Destroy(m_trapTorch);
            m_trapTorch = null;
        }

        m_riposteTarget = null;
        m_riposteAttack = null;
        m_combat = null;
        m_projectileToReflect = null;
        m_projectileOwnerToReflect = null;
        m_projectileToAvoid = null;
        m_projectileOwnerToAvoid = null;

        base.OnDestroy();
    }

    protected override void Update()
    {
        base.Update();

        UpdateReflectAndAvoid();
        UpdateWarnings();
        UpdatePoison();
    }

    void LateUpdate()
    {
        if (m_onLateUpdate != null)
        {
            m_onLateUpdate(this);
        }
    }

    /// <summary>
    /// Finds the single enemy threat, either a projectile or a projectile owner, with the smallest
    /// predicted time to hit. If it can be reflected and combat allows a reflect (CheckReflect or
    /// Defend above 0), it becomes the reflect target once inside the reflect window; otherwise it
    /// becomes the avoid target once inside the avoid window. Example with both windows at 1.0: a
    /// projectile 0.4s away beats an owner 0.7s away. A reflectable threat still outside the
    /// reflect window never falls into the avoid branch; it reaches the clearing code instead.
    /// </summary>
    private void UpdateReflectAndAvoid()
    {
        CombatProxyProjectile projectile = null;
        ICombatProjectileOwner owner = null;
        float closestTimeToHit = float.MaxValue;

        var activeProjectiles = CombatManager.Instance.Projectiles;

        for (var i = 0; i < activeProjectiles.Count; ++i)
        {
            var proj = activeProjectiles[i];

            // Projectiles from the player's own team are never treated as threats.
            if (proj.Effect.Source.Team == TeamType.Player)
            {
                continue;
            }

            var hitTime = proj.TestForFutureHit(Targetable, false, true);
            if (hitTime.HasValue && hitTime.Value < closestTimeToHit)
            {
                projectile = proj;
                // Clearing the owner keeps the invariant that only one of projectile and owner
                // holds the current closest threat.
                owner = null;
                closestTimeToHit = hitTime.Value;
            }
        }

        var activeOwners = CombatManager.Instance.ProjectileOwners;

        for (var i = 0; i < activeOwners.Count; ++i)
        {
            var proj = activeOwners[i];

            if (proj.Team == TeamType.Player)
            {
                continue;
            }

            var hitTime = proj.TestForFutureHit(Targetable, false);
            if (hitTime.HasValue && hitTime.Value < closestTimeToHit)
            {
                projectile = null;
                owner = proj;
                closestTimeToHit = hitTime.Value;
            }
        }

        var hasProjectile = projectile != null || owner != null;

        if (hasProjectile)
        {
            var canReflect = (projectile != null && projectile.CanReflect) || (owner != null && owner.CanReflect);
            // The container passed to CheckReflect comes from whichever of the two kinds won the
            // scan.
            ICombatEffectContainer container = null;
            if (projectile != null)
            {
                container = projectile.Effect;
            }
            else if (owner != null)
            {
                container = owner.ProfileEffectContainer;
            }

            if (canReflect && (Combat.CheckReflect(container, Targetable) || Combat.Defend > 0))
            {
                if (closestTimeToHit <= m_projectileReflectTime)
                {
                    // The warning is queued only on the transition from no reflect target, so it
                    // is not inserted again every frame while the threat persists.
                    if (m_projectileToReflect == null && m_projectileOwnerToReflect == null)
                    {
                        AddWarningIndicator(m_reflectWarning);
                    }

                    m_projectileToReflect = projectile;
                    m_projectileOwnerToReflect = owner;
                    // Returning skips the clearing below, so a previously set avoid target and its
                    // warning stay queued while a reflect target is active, and vice versa in the
                    // avoid branch.
                    return;
                }
            }
            else
            {
                if (closestTimeToHit <= m_projectileAvoidTime)
                {
                    if (m_projectileToAvoid == null && m_projectileOwnerToAvoid == null)
                    {
                        AddWarningIndicator(m_projectileAvoidWarning);
                    }

                    m_projectileToAvoid = projectile;
                    m_projectileOwnerToAvoid = owner;
                    return;
                }
            }
        }

        // Nothing to reflect so clear 
        if (m_projectileToReflect != null || m_projectileOwnerToReflect != null)
        {
            RemoveWarningIndicator(m_reflectWarning);
            m_projectileToReflect = null;
            m_projectileOwnerToReflect = null;
        }

        if (m_projectileToAvoid != null || m_projectileOwnerToAvoid != null)
        {
            RemoveWarningIndicator(m_projectileAvoidWarning);
            m_projectileToAvoid = null;
            m_projectileOwnerToAvoid = null;
        }
    }

    private WarningIndicator m_currentWarning;

    /// <summary>
    /// Shows the first entry of the highest group. Effects fire only when that entry changes: the
    /// old warning's stop effect first, then the new one's start effect, with the evade input hint
    /// tied to the avoid warning.
    /// </summary>
    private void UpdateWarnings()
    {
        var oldWarning = m_currentWarning;
        if (m_warningIndicators.Count > 0)
        {
            var warningList = m_warningIndicators[0];
            m_currentWarning = warningList.Count > 0 ? warningList[0] : null;
        }
        else
        {
            m_currentWarning = null;
        }

        if (oldWarning != m_currentWarning)
        {
            // Stop the old one.
            if (oldWarning != null)
            {
                EffectSet.Trigger(oldWarning.StopEffect, Model);
                if (oldWarning == m_projectileAvoidWarning)
                {
                    InputHintsUI.StopHint(InputHintsUI.HintType.Evade);
                }
            }

            // Start the new one.
            if (m_currentWarning != null)
            {
                EffectSet.Trigger(m_currentWarning.StartEffect, Model);
                if (m_currentWarning == m_projectileAvoidWarning)
                {
                    DoUIHint(InputHintsUI.HintType.Evade);
                }
            }
        }
    }
    
    /// <summary>
    /// Anchors the hint to the model's "parry" attach node and shows it for 3 seconds; does nothing
    /// without a model.
    /// </summary>
    private void DoUIHint(InputHintsUI.HintType a_hintType)
    {
        var model = Model;
        if (model == null) return;

        Transform hintMarker = model.FindAttachNode("parry");
        Transform hintTarget = model.transform;
        InputHintsUI.Hint(a_hintType, hintMarker, hintTarget, 3f);
    }

    /// <summary>
    /// Walks the groups from the highest level. A higher level than a group starts a new group
    /// before it; an equal level inserts before the first entry with lower or equal priority, so
    /// the newest of equal priority goes first; otherwise a new group is appended at the end.
    /// Example: groups [Affected] and [Warning p1]; adding Warning p0 lands after p1 in the second
    /// group. Adding the same instance twice queues it twice.
    /// </summary>
    public void AddWarningIndicator(WarningIndicator indicator)
    {
        for (var i = 0; i < m_warningIndicators.Count; ++i)
        {
            var warningList = m_warningIndicators[i];
            if (indicator.Level > warningList[0].Level)
            {
                m_warningIndicators.Insert(i, new List<WarningIndicator>());
                m_warningIndicators[i].Add(indicator);
                return;
            }
            else if (indicator.Level == warningList[0].Level)
            {
                for (var j = 0; j < warningList.Count; ++j)
                {
                    if (indicator.Priority >= warningList[j].Priority)
                    {
                        warningList.Insert(j, indicator);
                        return;
                    }
                }
                warningList.Add(indicator);
                return;
            }
        }
        m_warningIndicators.Add(new List<WarningIndicator>());
        m_warningIndicators[m_warningIndicators.Count - 1].Add(indicator);
    }

    /// <summary>
    /// Removes every copy of the indicator by reference. It stops at the first group left empty,
    /// deleting that group; a match in a group that still has entries lets the scan continue.
    /// </summary>
    public void RemoveWarningIndicator(WarningIndicator indicator)
    {
        for (var i = 0; i < m_warningIndicators.Count; ++i)
        {
            if (m_warningIndicators[i].RemoveAll(w => w == indicator) > 0)
            {
                // Remove empty lists.
                if (m_warningIndicators[i].Count == 0)
                {
                    m_warningIndicators.Remove(m_warningIndicators[i]);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Dresses the spawned model: the ethnicity head and eye material, the animator controller
    /// chosen by whether this is a trap level, and each style attachment. Attachments that carry a
    /// Model are initialised with this controller; others get the DynamicBone colliders on this
    /// object whose layer matches the attachment's. Every attachment's renderers are added to the
    /// helm skin group's renderer list.
    /// </summary>
    public override void InitModel()
    {
        base.InitModel();

        bool isTrapLevel = LevelManager.Instance.CurrentLevel.IsTrapLevel;

        Model modelInstance = Model;
        if (modelInstance != null)
        {
            PlayerEthnicitySet etSet = Player.Instance.Customisation.EthnicitySet;

            if (etSet.HeadModelPrefab != null)
            {
                global::Model.Create(etSet.HeadModelPrefab, modelInstance.transform, this);
            }

            if (etSet.EyeMaterial != null)
            {
                var eyes = modelInstance.FindMultiAttachNode("eyes");

                foreach (var eye in eyes)
                {
                    Renderer eyeRenderer = eye.GetComponent<Renderer>();
                    eyeRenderer.sharedMaterial = etSet.EyeMaterial;
                }
            }

            Animator animator = modelInstance.Animator;
            if (animator != null)
            {
                animator.runtimeAnimatorController = isTrapLevel ? Player.Instance.Customisation.TrapLevelAnimatorController : 
                    Player.Instance.Customisation.AnimatorController;
            }

            PlayerSkin playerSkin = modelInstance.gameObject.GetComponent<PlayerSkin>();
            List<Renderer> playerRenderers = new List<Renderer>(playerSkin.HelmSkinGroup.Renderers);

            foreach(var attach in Player.Instance.Customisation.StyleSet.m_playerStyles)
            {
                if(attach.m_prefab != null)
                {
                    // The helm skin group's parent, when set, takes precedence over each
                    // attachment's own attach node.
                    Transform parent = (playerSkin.HelmSkinGroup.Parent != null) ? playerSkin.HelmSkinGroup.Parent : modelInstance.FindAttachNode(attach.m_attachTo);
                    attach.Instance = ObjectUtils.Instantiate(attach.m_prefab, parent, false);
                    Model attachModel = attach.Instance.GetComponent<Model>();

                    if (attachModel != null)
                    {
                        attachModel.Init(this);
                        playerRenderers.AddRange(attach.Instance.GetComponentsInChildren<Renderer>());
                    }
                    else
                    {
                        DynamicBone d = attach.Instance.GetComponent<DynamicBone>();

                        if (d)
                        {
                            DynamicBoneCollider[] dynamicBoneColliders = base.gameObject.GetComponentsInChildren<DynamicBoneCollider>();
                            d.m_Colliders = dynamicBoneColliders.Where(c => c.m_layer == attach.m_dynamicBoneLayer).ToList();
                        }

                        playerRenderers.AddRange(attach.Instance.GetComponentsInChildren<Renderer>());
                    }

                }
            }

            playerSkin.HelmSkinGroup.Renderers = playerRenderers.ToArray();

            if (isTrapLevel)
            {
                // Instantiating with world position kept and then zeroing the local transform
                // snaps the torch exactly onto the weapon node.
                m_trapTorch = ObjectUtils.Instantiate(m_trapTorchPrefab, modelInstance.FindAttachNode("weapon").transform, true);
                m_trapTorch.transform.localPosition = Vector3.zero;
                m_trapTorch.transform.localRotation = Quaternion.identity;
            }
        }
    }

    /// <summary>
    /// Primary is always the weapon, Secondary prefers the shield, and Tertiary is the serialized
    /// source; any other value throws NotSupportedException.
    /// </summary>
    public override CombatSourceInfo GetCombatSourceInfo(CombatSource a_combatSource)
    {
        switch (a_combatSource)
        {
            case CombatSource.Primary:
                {
                    return m_inventory.Weapon.CombatSourceInfo;
                }

            case CombatSource.Secondary:
                {
                    return CombatSourceSecondary;
                }

            case CombatSource.Tertiary:
                {
                    return m_combatSourceTertiary;
                }
        }

        throw new System.NotSupportedException();
    }

    public override void Hit(Hit a_hit)
    {
        // Flinch hits and effects flagged to ignore the combo counter never count.
        bool isCountableHit = a_hit.Id != "flinch" && !a_hit.Effect.IgnoreForComboCounter;
        // The combo counter rises only for unblocked hits on targets carrying an AI component, and
        // only during the level play game state.
        if (!a_hit.Blocked && a_hit.Target != null && a_hit.Target.GetComponent<AI>() != null && Game.Instance.ActiveGameState is GameState_Level_Play)
        {
            if (isCountableHit)
            {
                m_combat.ComboCounter += 1;
            }
        }

        base.Hit(a_hit);
    }

    /// <summary>
    /// Unblocked hits, while IgnoreHits is zero, may set the camera vignette before the base
    /// handling runs. A matching config with a zero duration still ends the search, so later
    /// configs listing the same id are never used.
    /// </summary>
    public override void HitBy(Hit a_hit, Vector3 a_direction)
    {
        if (!a_hit.Blocked)
        {
            if (IgnoreHits == 0)
            {
                for (var i = 0; i < m_cameraVignetteHitConfigs.Length; ++i)
                {
                    var config = m_cameraVignetteHitConfigs[i];
                    if (config.HitIds.Any(id => id == a_hit.Id))
                    {
                        if (config.Config.Duration > 0f)
                        {
                            CameraVignette cameraVignette = Fentera.Cameras.PlayerCamera.Instance.GetComponent<CameraVignette>();
                            cameraVignette.SetConfig(config.Config);
                        }
                        break;
                    }
                }
            }
        }

        base.HitBy(a_hit, a_direction);
    }

    /// <summary>
    /// Forward to the subscribed handlers; nothing happens when there are none.
    /// </summary>
    public void Countered(ICombatEffectContainer a_container, Targetable a_target)
    {
        if (m_onCountered != null)
        {
            m_onCountered(a_container, a_target);
        }
    }

    public void Reflected(ICombatEffectContainer a_container, Targetable a_target)
    {
        if (m_onReflected != null)
        {
            m_onReflected(a_container, a_target);
        }
    }

    public void Defended(ICombatEffectContainer a_container, Targetable a_target)
    {
        if (m_onDefended != null)
        {
            m_onDefended(a_container, a_target);
        }
    }

    // Poison
    public delegate void PoisonStackDelegate(ICombatEffectContainer a_container);
    private PoisonStackDelegate m_onPoisonStackGained;
    public PoisonStackDelegate OnPoisonStack
    {
        get
        {
            return m_onPoisonStackGained;
        }
        set
        {
            m_onPoisonStackGained = value;
        }
    }

    public delegate void PoisonDamageDelegate(ICombatEffectContainer a_container, float a_amount);
    private PoisonDamageDelegate m_onPoisonDamageGained;
    public PoisonDamageDelegate OnPoisonDamage
    {
        get
        {
            return m_onPoisonDamageGained;
        }
        set
        {
            m_onPoisonDamageGained = value;
        }
    }

    public delegate void CombatChangedDelegate(PlayerCombat a_newCombat, PlayerCombat a_oldCombat);
    private CombatChangedDelegate m_onCombatChanged;
    public CombatChangedDelegate OnCombatChanged
    {
        get
        {
            return m_onCombatChanged;
        }
        set
        {
            m_onCombatChanged = value;
        }
    }

    private float m_poisonAmount = 0.0f;
    public float PoisonAmount
    {
        get
        {
            return m_poisonAmount;
        }
    }

    private float m_lastPoisonTime;
    private int m_poisonStacks = 0;
    public int PoisonStacks
    {
        get
        {
            return m_poisonStacks;
        }
    }

    /// <summary>
    /// Public entry point that adds poison damage toward the next stack.
    /// </summary>
    public void Poison(ICombatEffectContainer a_container, float a_amount)
    {
        AddPoisonDamage(a_container, a_amount);
    }

    /// <summary>
    /// The base attack damage is scaled by the player's weapon damage multiplier.
    /// </summary>
    public override float CalculateAttackDamage()
    {
        return base.CalculateAttackDamage() * Player.Instance.WeaponDamageMultiplier;
    }

    /// <summary>
    /// Defence points are floored and clamped to 0..m_maximumDefences, then used as a percentage,
    /// working in hundredths so that remainders carry over. Example with 30 defences and 7.5
    /// damage: 225 hundredths gives a reduction of 2 with 25 left over; the next identical hit
    /// gives 250, so 2 with 50 left; the fourth reaches 300 and reduces by 3, averaging 30%.
    /// </summary>
    public override float ApplyDefences(float a_damage)
    {
        int defences = Mathf.FloorToInt(Player.Instance.DefenceTotal.Get());
        int maxDefences = Mathf.Clamp(defences, 0, m_maximumDefences);

        int fractionalDamageReduction = Mathf.RoundToInt(a_damage * maxDefences) + m_damageReductionRemainder;
        int damageReduction = fractionalDamageReduction / 100;
        m_damageReductionRemainder = fractionalDamageReduction - (damageReduction * 100);

        return a_damage - (float)damageReduction;
    }

    /// <summary>
    /// Returns the hit value unchanged when no modifier delegate is subscribed.
    /// </summary>
    public float CalculateHitByCountValue(Controller a_controller, Handedness a_handedness, float a_hitValue)
    {
        // Modifications will be handled by modifying the delegate.
        if (m_modifyHitByCountHitValue != null)
        {
            m_modifyHitByCountHitValue(a_controller, a_handedness, ref a_hitValue);
        }
        return a_hitValue;
    }

    /// <summary>
    /// Adds the poison and restarts the recovery delay. The damage callback first receives the
    /// amount capped at the stack threshold; crossing it grants one stack, subtracts the threshold,
    /// then fires the stack callback and a second damage callback with the leftover. Example with a
    /// threshold of 10: 0 plus 12 reports 10, gains a stack, and reports 2. At most one stack is
    /// gained per call, so an excess of two thresholds or more stays above the threshold until the
    /// next call.
    /// </summary>
    private void AddPoisonDamage(ICombatEffectContainer a_container, float a_amount)
    {
        m_poisonAmount += a_amount;
        m_lastPoisonTime = Time.time;

        var clampedAmount = Mathf.Min(m_poisonAmount, Player.Instance.DamageUntilPoisoned);

        if (m_onPoisonDamageGained != null)
        {
            m_onPoisonDamageGained(a_container, clampedAmount);
        }

        if (m_poisonAmount >= Player.Instance.DamageUntilPoisoned)
        {
            // Gain a stack of poison.
            m_poisonStacks += 1;
            m_poisonAmount -= Player.Instance.DamageUntilPoisoned;

            if (m_onPoisonStackGained != null)
            {
                m_onPoisonStackGained(a_container);
            }

            if (m_onPoisonDamageGained != null)
            {
                m_onPoisonDamageGained(a_container, m_poisonAmount);
            }
        }
    }

    /// <summary>
    /// Poison decays at the scaled recovery rate per second only after the scaled recovery delay
    /// has passed since the last poison; stacks are never reduced here.
    /// </summary>
    private void UpdatePoison()
    {
        if (m_poisonAmount > 0.0f)
        {
            float recoverDelay = PoisonRecoverDelayMultiplier.Value * Player.Instance.PoisonRecoveryDelay;
            if (m_lastPoisonTime + recoverDelay < Time.time)
            {
                float recoveryRate = PoisonRecoveryRateMultiplier.Value * Player.Instance.PoisonRecoveryRate;
                m_poisonAmount -= recoveryRate * Time.deltaTime;
            }
        }
    }
}
