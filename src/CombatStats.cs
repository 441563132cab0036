/*
 * Keeps a per-run tally of combat statistics in one CombatStatsData object. It fills that tally by
 * subscribing to events on the player, its combat and flurry attacks, prone finishers, broken
 * protections, the combat manager and each spawned AI's Destroyable. Awake registers the static
 * instance and creates empty data. Attach wires the handlers once the player and combat manager
 * exist, and Detatch, which both Attach and OnDestroy run, removes them. Most handlers turn a
 * target or source into its CreatureType as an int, append it to a list and raise OnStatIncrease
 * with an action type, an equipment card id or empty string, and that int; Save and Load build new
 * CombatStatsData objects from the current or given data.
 */
using System;
using System.Collections.Generic;
using Fentera.Data;
using UnityEngine;

public class CombatStats : MonoBehaviour
{
    // Static Reference
	private static CombatStats m_instance;

    // Data
    private CombatStatsData m_data;

    // Events
    public delegate void StatIncreaseEvent(EquipmentCard.ActionType a_actionType, string a_equipmentId, int a_creatureId);

    // This is dependent on the order of evaluation, cant attach to specific input types
    public static StatIncreaseEvent OnStatIncrease;

    // Properties
    public static CombatStats Instance {
        // Set in Awake and cleared in OnDestroy, so it is null before the component has awoken and
        // after it is destroyed; if several CombatStats exist, the last one to run Awake is the
        // one returned.
        get {
            return m_instance;
        }
    }

    public float PlayerTotalDamage {
        get {
            return m_data.PlayerTotalDamage;
        }
    }

    public int PlayerWeaponAbilityUse {
        get {
            return m_data.PlayerWeaponAbilityUse;
        }
    }

    public int PlayerArtifactAbilityUse {
        get {
            return m_data.PlayerArtifactAbilityUse;
        }
    }

    /// <summary>
    /// Sum of the two ability counters, for example 3 weapon uses and 2 artifact uses give 5.
    /// </summary>
    public int PlayerAbilityUse {
        get {
            return m_data.PlayerWeaponAbilityUse + m_data.PlayerArtifactAbilityUse;
        }
    }

    /// <summary>
    /// Count properties report list lengths, so a creature type finished, killed or reflected twice
    /// counts twice.
    /// </summary>
    public int PlayerProneFinisherCount {
        get {
            return m_data.PlayerProneFinisher.Count;
        }
    }

    public int PlayerFlurryFinisherCount {
        get {
            return m_data.PlayerFlurryFinisher.Count;
        }
    }

    public int PlayerCounterCount {
        get {
            return m_data.PlayerCounter.Count;
        }
    }

    public int PlayerReflectCount {
        get {
            return m_data.PlayerReflect.Count;
        }
    }

    public int EnemyAISpawned {
        get {
            return m_data.EnemyAISpawned;
        }
    }

    public int EnemyAIKilledCount {
        get {
            return m_data.EnemyAIKilled.Count;
        }
    }

    public int FriendlyAISpawned {
        get {
            return m_data.FriendlyAISpawned;
        }
    }

    public int FriendlyAIKilledCount {
        get {
            return m_data.FriendlyAIKilled.Count;
        }
    }

    public int CompanionAbilityUse {
        get {
            return m_data.CompanionAbilityUse;
        }
    }

    public int CompanionProneFinisherCount {
        get {
            return m_data.CompanionProneFinisher.Count;
        }
    }

    public int NumPoisonStacks {
        get {
            return m_data.NumPoisonStacks;
        }
    }

    /// <summary>
    /// Stored as an int in the data and cast back to the flags enum; OnTargetAdded ORs each new
    /// enemy's type into it.
    /// </summary>
    public CreatureType EnemyCreatureTypes {
        get {
            return (CreatureType)m_data.EnemyCreatureTypes;
        }
    }

    /// <summary>
    /// List and dictionary properties hand out the data's own collections, so the handlers below
    /// append through them and any caller sees, and can change, the live values.
    /// </summary>
    public List<int> EnemyAIKilled {
        get {
            return m_data.EnemyAIKilled;
        }
    }

    public List<int> PlayerRiposte {
        get {
            return m_data.PlayerRiposte;
        }
    }

    public List<int> PlayerProneFinisher {
        get {
            return m_data.PlayerProneFinisher;
        }
    }

    public List<int> PlayerFlurryFinisher {
        get {
            return m_data.PlayerFlurryFinisher;
        }
    }

    public List<int> PlayerBlockBash {
        get {
            return m_data.PlayerBlockBash;
        }
    }

    public List<int> PlayerArmourBreak {
        get {
            return m_data.PlayerArmourBreak;
        }
    }

    public List<int> PlayerHitBy {
        get {
            return m_data.PlayerHitBy;
        }
    }

    public List<int> PlayerChargedBash {
        get {
            return m_data.PlayerChargedBash;
        }
    }

    public List<int> PlayerCounter {
        get {
            return m_data.PlayerCounter;
        }
    }
    
    public List<int> PlayerReflect {
        get {
            return m_data.PlayerReflect;
        }
    }

    public List<int> CompanionProneFinisher {
        get {
            return m_data.CompanionProneFinisher;
        }
    }

    public Dictionary<string, List<int>> ItemKillTally {
        get {
            return m_data.ItemKillTally;
        }
    }

    public Dictionary<string, List<int>> ItemHitTally {
        get {
            return m_data.ItemHitTally;
        }
    }

    public bool WasTrapLevel {
        get {
            return m_data.WasTrapLevel;
        }
    }

    // Methods
    private void Awake() {
        m_instance = this;

        // Init replaces the data, so a freshly awoken component starts with zeroed counters until
        // Load is called.
        this.Init();        
    }

    private void OnDestroy() {
        // Unsubscribing before clearing the instance stops the event sources from calling back
        // into a destroyed component.
        this.Detatch();

        m_instance = null;
    }

    /// <summary>
    /// Discards all recorded stats by swapping in a new, empty CombatStatsData.
    /// </summary>
    public void Init() {
        m_data = new CombatStatsData();
    }

    public CombatStatsData Save() {
        // Hands out a new CombatStatsData built from the current one rather than m_data itself.
        return new CombatStatsData(m_data);
    }

    public void Load(CombatStatsData a_data) {
        m_data = new CombatStatsData(a_data);
    }

    public void Attach() {
        // Detaching first means a second call to Attach does not leave the same handlers
        // subscribed twice to these events.
        this.Detatch();

        // Player-caused stat events
        PlayerController player = PlayerController.Instance;
        Destroyable destroyable = player.GetComponent<Destroyable>();
        destroyable.OnDamaged += this.OnPlayerDamaged;
        player.OnHitBy += this.OnPlayerHitBy;
        player.OnHit += this.OnPlayerHit;
        player.OnAbilityUse += this.OnPlayerAbilityUse;
        player.OnReflected += this.OnPlayerReflect;
        player.OnCountered += this.OnPlayerCounter;

        // Both flurry finisher variants feed the same handler, so either one counts as a flurry
        // finisher.
        PlayerCombatAttack finisherAttack = player.Combat.Flurry.FinisherAttack;
        finisherAttack.OnHit += this.OnPlayerFlurryFinisher;
        PlayerCombatAttack finisherAttackAlt = player.Combat.Flurry.FinisherAttackAlt;
        finisherAttackAlt.OnHit += this.OnPlayerFlurryFinisher;
        PlayerCombat combat = player.Combat;
        combat.OnRiposteUsedEvent += this.OnPlayerRiposte;
        combat.OnBashEvent += this.OnPlayerBash;

        // Companion-caused stat events
        player.OnCompanionAbility += this.OnCompanionAbility;

        // Status tracking
        player.OnPoisonStack += this.OnPoisonStack;
     
        // Events
        PlayerCombatProne.OnFinisherHit += OnProneFinisher;
        // Both events are static, so these subscriptions do not go through the player object, and
        // Detatch removes them outside its player null check.
        Protection.OnProtectionBroken +=  HandleOnProtectionBroken;
        
        // Targets
        CombatManager cm = CombatManager.Instance;
        cm.OnTargetAdded += this.OnTargetAdded;
        {
            // Targets registered before Attach never raise OnTargetAdded, so they are replayed
            // here to count their spawns and hook their destroy and reanimate events.
            List<Targetable> targets = CombatManager.Instance.Targets;
            for (int i = 0; i < targets.Count; i++) {
                Targetable target = targets[i];
                this.OnTargetAdded(target);
            }
        }

        LevelManager lm = LevelManager.Instance;
        // Without a level manager or a current level, the run is recorded as not a trap level.
        if ((lm != null) && (lm.CurrentLevel != null)) {
            m_data.WasTrapLevel = lm.CurrentLevel.IsTrapLevel;
        } else {
            m_data.WasTrapLevel = false;
        }
    }

    private void Detatch() {
        PlayerController player = PlayerController.Instance;
        // If there is no player, only the static and combat manager subscriptions are removed.
        if (player != null) {
            Destroyable destroyable = player.GetComponent<Destroyable>();
            destroyable.OnDamaged -= this.OnPlayerDamaged;
            player.OnHitBy -= this.OnPlayerHitBy;
            player.OnHit -= this.OnPlayerHit;
            player.OnAbilityUse -= this.OnPlayerAbilityUse;
            player.OnReflected -= this.OnPlayerReflect;
            player.OnCountered -= this.OnPlayerCounter;

            PlayerCombatAttack finisherAttack = player.Combat.Flurry.FinisherAttack;
            finisherAttack.OnHit -= this.OnPlayerFlurryFinisher;
            PlayerCombatAttack finisherAttackAlt = player.Combat.Flurry.FinisherAttackAlt;
            finisherAttackAlt.OnHit -= this.OnPlayerFlurryFinisher;
            PlayerCombat combat = player.Combat;
            combat.OnRiposteUsedEvent -= this.OnPlayerRiposte;
            combat.OnBashEvent -= this.OnPlayerBash;

            // Companion-caused stat events
            player.OnCompanionAbility -= this.OnCompanionAbility;

            player.OnPoisonStack -= this.OnPoisonStack;
        }

        // Events
        PlayerCombatProne.OnFinisherHit -= OnProneFinisher;
        Protection.OnProtectionBroken -= HandleOnProtectionBroken;

        // Targets
        if (CombatManager.Instance != null) {
            CombatManager cm = CombatManager.Instance;
            cm.OnTargetAdded -= this.OnTargetAdded;
        }
    }

    private void OnPlayerBash(PlayerCombatAttack a_attack, Targetable a_target, bool a_targetBlocked, bool a_isCharged) {
        // Bashes on targets without an AI controller are ignored; a bash that is both blocked and
        // charged is recorded in both lists and raises two events.
        if (a_target != null && a_target.AIController != null) {
            int creatureType = (int)a_target.AIController.CreatureType;

            if (a_targetBlocked) {
                this.OnBashBlock(creatureType);
            }

            if (a_isCharged) {
                this.OnChargedBash(creatureType);
            }
        }
    }

    private void OnBashBlock(int a_creatureType) {
        PlayerBlockBash.Add(a_creatureType);

        if (OnStatIncrease != null) {
            OnStatIncrease(EquipmentCard.ActionType.BashBlock, string.Empty, a_creatureType);
        }
    }

    private void OnChargedBash(int a_creatureType) {
        PlayerChargedBash.Add(a_creatureType);

        if (OnStatIncrease != null) {
            OnStatIncrease(EquipmentCard.ActionType.ChargedBash, string.Empty, a_creatureType);
        }
    }

    private void HandleOnProtectionBroken(ICombatEffectContainer a_container, Protection a_protection) {
        // The creature type comes from the protection's controller, the creature whose protection
        // broke.
        int creatureType = (int)a_protection.Controller.CreatureType;

        PlayerArmourBreak.Add(creatureType);

        if (OnStatIncrease != null) {
            OnStatIncrease(EquipmentCard.ActionType.ArmourBreak, string.Empty, creatureType);
        }
    }

    private void OnPlayerHit(Hit a_hit) {
        if (a_hit.Source != null && a_hit.Target != null) {
            if (a_hit.Target.AIController != null) {
                int targetId = (int)a_hit.Target.AIController.CreatureType;
                // The hit effect's top container is taken as the item that dealt the hit; if it is
                // not a MonoBehaviour the cast yields null, nothing is tallied and the event
                // carries an empty equipment id.
                MonoBehaviour topContainer = CombatUtils.GetTopContainer(a_hit.Effect.Container) as MonoBehaviour;
                string equipmentId = this.UpdateTargetTally(targetId, topContainer, ref m_data.ItemHitTally);

                if (OnStatIncrease != null) {
                    OnStatIncrease(EquipmentCard.ActionType.HitUsingThis, equipmentId, targetId);
                }
            }
        }
    }

    // Player caused Stats
    private void OnPlayerHitBy(Hit a_hit) {
        // Only hits whose source has an AI controller are recorded here; the damage amount is
        // summed separately in OnPlayerDamaged.
        if (a_hit.Source != null && a_hit.Source.AIController != null) {
            int damageSourceId = (int)a_hit.Source.AIController.CreatureType;

            PlayerHitBy.Add(damageSourceId);

            if (OnStatIncrease != null) {
                OnStatIncrease(EquipmentCard.ActionType.PlayerHit, string.Empty, damageSourceId);
            }
        }
    }

    /// <summary>
    /// Takes the callbacks as delegates so enemies and friendlies share this hookup with different
    /// handlers.
    /// </summary>
    private void AttachAI(AI a_ai, Destroyable.DestroyDelegate a_onAIDestroyed, Destroyable.ReanimateDelegate a_onAIReanimated) {
        Destroyable destroyable = a_ai.GetComponent<Destroyable>();
        destroyable.OnDestroyed += a_onAIDestroyed;            
        destroyable.OnReanimated += a_onAIReanimated;
    }

    private void OnPlayerDamaged(Destroyable a_destroyable, Destroyable.Damage a_damage) {
        // Running float sum of every damage amount the player's Destroyable reports.
        m_data.PlayerTotalDamage += a_damage.Amount;
    }

    private void OnPlayerAbilityUse(Ability a_ability, Targetable a_target) {        
        Equipment equipment = a_ability.GetComponent<Equipment>();
        // The Weapon and Artifact checks are independent; the event passes -1 as the creature id
        // because an ability use is not tied to a target creature here.
        if (equipment != null) {
            Weapon weapon = equipment as Weapon;
            if (weapon != null) {
                m_data.PlayerWeaponAbilityUse++;

                if (OnStatIncrease != null) {
                    OnStatIncrease(EquipmentCard.ActionType.AbilityUse, weapon.Card.CardData.Id, -1);
                }
            }

            Artifact artifact = equipment as Artifact;
            if (artifact != null) {
                m_data.PlayerArtifactAbilityUse++;

                if (OnStatIncrease != null) {
                    OnStatIncrease(EquipmentCard.ActionType.AbilityUse, artifact.Card.CardData.Id, -1);
                }
            }
        }
    }

    private void OnProneFinisher(PlayerCombatAttack a_attack, Targetable a_target) {
        if (a_target != null && a_target.AIController != null) {
            int targetId = (int)a_target.AIController.CreatureType;

            // The static event fires for any prone finisher, so the attack's controller decides:
            // the player's finishers are counted and raise ProneFinisher, any other controller's
            // go to the companion list without an event.
            if (a_attack.Controller is PlayerController) {
                m_data.PlayerProneFinisher.Add(targetId);

                if (OnStatIncrease != null) {
                    OnStatIncrease(EquipmentCard.ActionType.ProneFinisher, string.Empty, targetId);
                }
            } else {
                m_data.CompanionProneFinisher.Add(targetId);
            }
        }
    }

    private void OnPlayerFlurryFinisher(PlayerCombatAttack a_attack, Targetable a_target) {
        if (a_target != null && a_target.AIController != null) {
            // Recorded without raising OnStatIncrease.
            int targetId = (int)a_target.AIController.CreatureType;
            m_data.PlayerFlurryFinisher.Add(targetId);
        }
    }

    private void OnPlayerCounter(ICombatEffectContainer a_container, Targetable a_target) {
        // The countered creature is the container's source, not a_target, and only AI sources are
        // recorded.
        Targetable source = a_container.Source;
        if (source != null && source.AIController != null) {
            int sourceId = (int)source.AIController.CreatureType;

            this.PlayerCounter.Add(sourceId);

            if (OnStatIncrease != null) {
                OnStatIncrease(EquipmentCard.ActionType.Counter, string.Empty, sourceId);
            }
        }
    }

    private void OnPlayerReflect(ICombatEffectContainer a_container, Targetable a_target) {
        Targetable source = a_container.Source;
        if (source != null && source.AIController != null) {
            int sourceId = (int)source.AIController.CreatureType;

            PlayerReflect.Add(sourceId);

            if (OnStatIncrease != null) {
                OnStatIncrease(EquipmentCard.ActionType.Reflect, string.Empty, sourceId);
            }
        }
    }

    private void OnPlayerRiposte(PlayerCombatAttack a_attack, Targetable a_target) {
        if (a_target != null && a_target.AIController != null) {
            int ripostedId = (int)a_target.AIController.CreatureType;

            PlayerRiposte.Add(ripostedId);

            if (OnStatIncrease != null) {
                OnStatIncrease(EquipmentCard.ActionType.Riposte, string.Empty, ripostedId);
            }
        }
    }

    // Enemy-caused Stats
    private void OnTargetAdded(Targetable a_target) {
        // Track AI kills
        AI ai = a_target.GetComponent<AI>();
        if (ai != null) {
            bool isEnemy = true;

            // If we're spawned by a spawner in friendly mode, count that under "friendly spawned"
            AISpawner spawner = ai.Spawner;
            // An AI counts as friendly only when its spawner is in the encounter's
            // FriendlySpawners; one with no spawner counts as an enemy.
            if (spawner != null && CombatEncounter.Instance.FriendlySpawners.Contains(spawner)) {
                isEnemy = false;
            }

            if (isEnemy) {
                m_data.EnemyAISpawned++;
                this.AttachAI(ai, this.OnEnemyAIDestroyed, this.OnEnemyAIReanimated);

                Creature creature = ai.GetComponent<Creature>();
                if (creature != null) {
                    CreatureType types = this.EnemyCreatureTypes;
                    // OR accumulates types, for example an enemy with flag A and then one with
                    // flag B leave A|B, and repeats change nothing.
                    types |= creature.CreatureType;
                    m_data.EnemyCreatureTypes = (int)types;
                }
            } else {
                m_data.FriendlyAISpawned++;

                Controller controller = ai.GetComponent<Controller>();
                // Companions still count as friendly spawns but get no destroy or reanimate
                // handlers here.
                if (controller != null && controller.CreatureType == CreatureType.Companion) {
                    // Companion to be handled by Player since that takes special care to worry about companion hit anims
                } else {
                    this.AttachAI(ai, this.OnFriendlyAIDestroyed, this.OnFriendlyAIReanimated);
                }
            }
        }
    }

    private void OnEnemyAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container) {
        AI ai = a_destroyable.GetComponent<AI>();
        if (ai != null) {
            // The type is read from the AI's creature reference rather than its AIController.
            int targetId = (int)ai.Ref.CreatureRef.CreatureType;

            m_data.EnemyAIKilled.Add(targetId);

            if (OnStatIncrease != null) {
                OnStatIncrease(EquipmentCard.ActionType.KillUsingAnything, string.Empty, targetId);
            }

            // After the general kill is recorded, the item behind the killing effect is credited
            // as well.
            this.UpdateItemKill(targetId, a_container);
        }
    }

    private void UpdateItemKill(int a_targetId, ICombatEffectContainer a_container) {
        ICombatEffectContainer topContainer = CombatUtils.GetTopContainer(a_container);
        // Only a MonoBehaviour container can be searched for an Equipment component.
        if (topContainer != null && topContainer is MonoBehaviour) {
            string equipmentId = this.UpdateTargetTally(a_targetId, (MonoBehaviour)topContainer, ref m_data.ItemKillTally);

            if (OnStatIncrease != null) {
                OnStatIncrease(EquipmentCard.ActionType.KillUsingItem, equipmentId, a_targetId);
            }
        }
    }

    private string UpdateTargetTally(int a_targetId, MonoBehaviour a_topContainer, ref Dictionary<string, List<int>> a_dataDictionary) {
        string cardId = string.Empty;

        if (a_topContainer != null) {
            Equipment equipment = a_topContainer.GetComponent<Equipment>();
            if (equipment != null) {
                cardId = equipment.Card.CardData.Id;
            } else {
                // A container without Equipment is credited to the card of the weapon in the
                // player's inventory.
                cardId = Player.Instance.InventoryData.Weapon.Card.CardData.Id;
            }

            List<int> targetIds;
            // For example, with card "a" mapped to [3], a type-5 entry through card "a" gives [3,
            // 5], while an unseen card id starts a new list [5]; the write below stores that new
            // list under its key.
            if (!a_dataDictionary.TryGetValue(cardId, out targetIds)) {
                targetIds = new List<int>();
            }

            targetIds.Add(a_targetId);

            a_dataDictionary[cardId] = targetIds;
        }

        // Empty when no container was given, and callers pass it straight into OnStatIncrease.
        return cardId;
    }

    private void OnEnemyAIReanimated(Destroyable a_destroyable) {
        AI ai = a_destroyable.GetComponent<AI>();
        if (ai != null) {
            // Remove deletes only the first matching entry, undoing one kill of that type, so [4,
            // 4, 7] becomes [4, 7]; with no match the list is unchanged.
            m_data.EnemyAIKilled.Remove((int)ai.Ref.CreatureRef.CreatureType);
        }
    }

    // Friendly AI Stats
    private void OnFriendlyAIDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container) {
        AI ai = a_destroyable.GetComponent<AI>();
        if(ai != null) {
            // Friendly deaths are only listed; they raise no OnStatIncrease.
            m_data.FriendlyAIKilled.Add((int)ai.Ref.CreatureRef.CreatureType);
        }
    }

    private void OnFriendlyAIReanimated(Destroyable a_destroyable) {
        AI ai = a_destroyable.GetComponent<AI>();
        if (ai != null) {
            m_data.FriendlyAIKilled.Remove((int)ai.Ref.CreatureRef.CreatureType);
        }
    }

    private void OnCompanionAbility(Targetable a_targetable) {
        m_data.CompanionAbilityUse++;
    }

    private void OnPoisonStack(ICombatEffectContainer a_container) {
        m_data.NumPoisonStacks++;
    }

    // Misc Stat computations
    public int GetNumEnemyKilledByCreatureType(CreatureType a_creatureType) {
        // Treats the argument as a mask: for every enum value sharing a bit with it, counts killed
        // entries equal to that value, so mask X|Y over kills [X, X, Y, Z] gives 2 + 1 = 3.
        int numKilled = 0;

        Array allValues = Enum.GetValues(typeof(CreatureType));
        for (int i = 0; i < allValues.Length; i++) {
            CreatureType type = (CreatureType)allValues.GetValue(i);
            if ((type & a_creatureType) != 0) {
                for (int j = 0; j < EnemyAIKilled.Count; j++) {
                    CreatureType killedType = (CreatureType)EnemyAIKilled[j];
                    if (type == killedType) {
                        numKilled += 1;
                    }
                }
            }
        }

        return numKilled;
    }
}
