/*
 * Decides which AI combatants may attack a target and scales AI timing by team strength, through
 * one scene-wide instance that Awake publishes and OnDestroy clears. AddCombatant and
 * RemoveCombatant keep three records in step: each target's AITarget registry, a summed AI power
 * per team and a per-team list of engaged targets. The timer lookups read that power. The attack
 * callbacks free a target's melee or ranged slot and record the last attacker, and
 * CanCombatantAttack and GetIdealBanditMode read those slots and the target's melee and ranged
 * rings to decide whether and how an AI should strike.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIManager : MonoBehaviour
{
    [SerializeField]
    private AIManagerData m_normalAIData;
    /// <summary>
    /// GetFactionAIData scans this array in order, and the first entry whose faction flags overlap
    /// the request wins, so array order decides between overlapping entries.
    /// </summary>
    [SerializeField]
    private FactionRadius[] m_factionAIData;
    [SerializeField]
    private AIBeatData m_beatData;
    [SerializeField]
    private AIAttackTiming m_attackTimingRanged;
    /// <summary>
    /// Awake indexes these by id, and two timers sharing an id make Dictionary.Add throw there.
    /// </summary>
    [SerializeField]
    private AITimer[] m_timers;
    public bool LogPlayerAITarget;
    private static AIManager m_instance;
    [SerializeField]
    private ModifiableFloat m_timeAfterSnareUntilNormalAttacks = 1f;
    [SerializeField]
    private ModifiableFloat m_timeAfterKnockdownUntilNormalAttacks = 1f;
    [SerializeField]
    private ModifiableFloat m_timeAfterStunUntilNormalAttacks = 5f;
    /// <summary>
    /// Exposed through the TimeFlurryBonusWindowCooldown property.
    /// </summary>
    [SerializeField]
    private ModifiableFloat m_timeStunBonusWindowCooldown = 8f;
    [SerializeField]
    private ModifiableFloat m_timeComboCounterAIDelay = 1.5f;
    public bool DrawGizmosNormal = true;
    private Dictionary<string, AITimer> m_timersById = new Dictionary<string, AITimer>();
    /// <summary>
    /// Holds the sum of AIPower of every registered AI, keyed by the int value of the AI's own
    /// team. AddCombatant adds to it, RemoveCombatant subtracts from it and GetAITimerValue reads
    /// it.
    /// </summary>
    private Dictionary<int, float> m_powerByTeamType = new Dictionary<int, float>();
    /// <summary>
    /// Gets one entry per AddCombatant call, holding the target (not the attacker) under the
    /// attacker's team, so a target engaged by two AIs of one team appears twice.
    /// </summary>
    private Dictionary<int, List<Targetable>> m_targetablesByTeamType = new Dictionary<int, List<Targetable>>();
    /// <summary>
    /// Awake fills this with one multiplier per CreatureType value, so lookups made before Awake
    /// return null.
    /// </summary>
    private Dictionary<CreatureType, BeatMultiplier> m_beatMultipliersByFaction = new Dictionary<CreatureType, BeatMultiplier>();
    /// <summary>
    /// Defaults to true and is only stored and exposed here.
    /// </summary>
    private bool m_rapidAttacks = true;

    public static AIManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public ModifiableFloat TimeAfterSnareUntilNormalAttacks
    {
        get
        {
            return m_timeAfterSnareUntilNormalAttacks;
        }
    }

    public ModifiableFloat TimeAfterKnockdownUntilNormalAttacks
    {
        get
        {
            return m_timeAfterKnockdownUntilNormalAttacks;
        }
    }

    public ModifiableFloat TimeAfterStunUntilNormalAttacks
    {
        get
        {
            return m_timeAfterStunUntilNormalAttacks;
        }
    }

    public ModifiableFloat TimeFlurryBonusWindowCooldown
    {
        get
        {
            return m_timeStunBonusWindowCooldown;
        }
    }

    public ModifiableFloat TimeComboCounterAIDelay
    {
        get
        {
            return m_timeComboCounterAIDelay;
        }
    }

    /// <summary>
    /// Returns the data of the first entry whose flags share any bit with a_faction, else
    /// m_normalAIData. For a combined faction mask, array order picks which entry's radii apply.
    /// </summary>
    public AIManagerData GetFactionAIData(CreatureType a_faction)
    {
        for (int index = 0; index < m_factionAIData.Length; ++index)
        {
            if ((m_factionAIData[index].faction & a_faction) != CreatureType.None)
                return m_factionAIData[index].data;
        }
        return m_normalAIData;
    }

    public AIManagerData NormalAIData
    {
        get
        {
            return m_normalAIData;
        }
    }

    public AIBeatData BeatData
    {
        get
        {
            return m_beatData;
        }
    }

    public AIAttackTiming AttackTimingRanged
    {
        get
        {
            return m_attackTimingRanged;
        }
    }

    public bool RapidAttacks
    {
        get
        {
            return m_rapidAttacks;
        }
        set
        {
            m_rapidAttacks = value;
        }
    }

    private void Awake()
    {
        // A second AIManager running Awake would overwrite this reference.
        m_instance = this;
        for (int index = 0; index < m_timers.Length; ++index)
            m_timersById.Add(m_timers[index].id, m_timers[index]);
        // Enum.GetValues yields every defined value, None included, so GetFactionBeatMultiplier
        // finds an entry for each of them.
        foreach (CreatureType a_creatureType in System.Enum.GetValues(typeof(CreatureType)))
            m_beatMultipliersByFaction.Add(a_creatureType, new BeatMultiplier());
    }

    private void OnDestroy()
    {
        // Clears the static reference so Instance returns null once this manager is destroyed.
        m_instance = null;
    }

    /// <summary>
    /// The team key comes from the attacker's own Targetable, not from a_target, so power and lists
    /// are tracked per attacking team, and a_ai must carry a Targetable. Example: two team-B AIs of
    /// power 1.5 each engaging the player leave power[B] at 3 and the player twice in list B. A
    /// null target does nothing.
    /// </summary>
    public void AddCombatant(Targetable a_target, AIController a_ai)
    {
        if (!(a_target != null))
            return;
        AITarget aiTarget = a_target.AITarget;
        aiTarget.AI.Add(a_ai);
        aiTarget.OnAIAdded(a_ai);
        int key = (int)a_ai.GetComponent<Targetable>().Team;
        if (!m_powerByTeamType.ContainsKey(key))
            m_powerByTeamType.Add(key, 0f);
        m_powerByTeamType[key] += a_ai.AIPower;
        if (!m_targetablesByTeamType.ContainsKey(key))
            m_targetablesByTeamType.Add(key, new List<Targetable>());
        m_targetablesByTeamType[key].Add(a_target);
    }

    /// <summary>
    /// Mirrors AddCombatant. If the AI held the melee or ranged slot, it is moved to the matching
    /// Last field and the slot is emptied. Power is then reduced by the AI's current AIPower, and
    /// List.Remove takes out one occurrence of the target.
    /// </summary>
    public void RemoveCombatant(Targetable a_target, AIController a_ai)
    {
        if (!(a_target != null))
            return;
        AITarget aiTarget = a_target.AITarget;
        aiTarget.AI.Remove(a_ai);
        if (aiTarget.MeleeAttacker == a_ai)
        {
            aiTarget.LastMeleeAttacker = aiTarget.MeleeAttacker;
            aiTarget.MeleeAttacker = null;
        }
        if (aiTarget.RangedAttacker == a_ai)
        {
            aiTarget.LastRangedAttacker = aiTarget.RangedAttacker;
            aiTarget.RangedAttacker = null;
        }
        aiTarget.OnAIRemoved(a_ai);
        int key = (int)a_ai.GetComponent<Targetable>().Team;
        if (m_powerByTeamType.ContainsKey(key))
            m_powerByTeamType[key] -= a_ai.AIPower;
        if (!m_targetablesByTeamType.ContainsKey(key))
            return;
        m_targetablesByTeamType[key].Remove(a_target);
    }

    /// <summary>
    /// Counts engagements, not distinct AIs or targets: each AddCombatant adds one entry and each
    /// RemoveCombatant removes one. A team never registered gives 0.
    /// </summary>
    public int GetNumCombatants(TeamType a_team)
    {
        List<Targetable> targetableList;
        if (m_targetablesByTeamType.TryGetValue((int)a_team, out targetableList))
            return targetableList.Count;
        return 0;
    }

    /// <summary>
    /// An unknown id gives 0. Otherwise the timer is evaluated at the team's summed AI power, which
    /// is 0 for a team with no registered AI.
    /// </summary>
    public float GetAITimerValue(TeamType a_team, string a_id)
    {
        AITimer aiTimer;
        if (!m_timersById.TryGetValue(a_id, out aiTimer))
            return 0.0f;
        float aiPower = GetAIPower(a_team);
        return aiTimer.GetTime(aiPower);
    }

    private float GetAIPower(TeamType a_team)
    {
        float power;
        if (m_powerByTeamType.TryGetValue((int)a_team, out power))
            return power;
        return 0.0f;
    }

    /// <summary>
    /// With a_ignoreAttackTiming set this does nothing. Otherwise the target's next attack time is
    /// triggered with a_addedTime extra.
    /// </summary>
    public void OnTargetableCounter(Targetable a_target, float a_addedTime, bool a_ignoreAttackTiming)
    {
        if (!(a_target != null))
            return;
        AITarget aiTarget = a_target.AITarget;
        if (a_ignoreAttackTiming)
            return;
        aiTarget.TriggerNextAttackTime(a_addedTime, false);
    }

    public void DelayNextAttack(Targetable a_target, float a_addedTime = 0.0f)
    {
        if (!(a_target != null))
            return;
        AITarget aiTarget = a_target.AITarget;
        aiTarget.DelayNextAttackTime(a_addedTime);
    }

    /// <summary>
    /// Only the AI holding the melee slot counts: its CreatureType becomes LastBeatFaction, it
    /// becomes LastMeleeAttacker and the slot is emptied. Calls from any other AI are ignored.
    /// </summary>
    public void OnCombatantMeleeAttack(Targetable a_target, AIController a_ai, bool a_completed)
    {
        if (!(a_target != null))
            return;
        AITarget aiTarget = a_target.AITarget;
        if (!(aiTarget.MeleeAttacker == a_ai))
            return;
        aiTarget.LastBeatFaction = aiTarget.MeleeAttacker.CreatureType;
        aiTarget.LastMeleeAttacker = aiTarget.MeleeAttacker;
        aiTarget.MeleeAttacker = null;
    }

    /// <summary>
    /// Only a polite-combat AI holding the target's melee slot reports the evasion. a_ai must not
    /// be null, because PoliteCombat is read before the target check.
    /// </summary>
    public void TargetEvaded(Targetable a_target, AIController a_ai)
    {
        if (!a_ai.PoliteCombat || !(a_target != null))
            return;
        AITarget aiTarget = a_target.AITarget;
        if (!(aiTarget.MeleeAttacker == a_ai))
            return;
        aiTarget.TargetEvaded();
    }

    /// <summary>
    /// Restarts the target's attack timing with no extra time, only for a non-null polite-combat AI
    /// and a non-null target, and never when a_ignoreTrigger is set.
    /// </summary>
    public void TriggerNextAttackTime(Targetable a_target, AIController a_ai, bool a_ignoreTrigger = false)
    {
        if (a_ignoreTrigger || a_ai == null || !a_ai.PoliteCombat || !(a_target != null))
            return;
        AITarget aiTarget = a_target.AITarget;
        aiTarget.TriggerNextAttackTime(0.0f, false);
    }

    /// <summary>
    /// Performs the same slot hand-over as OnCombatantMeleeAttack, applied to the ranged slot.
    /// </summary>
    public void OnCombatantRangedAttack(Targetable a_target, AIController a_ai, bool a_resetTime)
    {
        if (!(a_target != null))
            return;
        AITarget aiTarget = a_target.AITarget;
        if (!(aiTarget.RangedAttacker == a_ai))
            return;
        aiTarget.LastBeatFaction = aiTarget.RangedAttacker.CreatureType;
        aiTarget.LastRangedAttacker = aiTarget.RangedAttacker;
        aiTarget.RangedAttacker = null;
    }

    /// <summary>
    /// The Targetable overloads return false for a null target and otherwise check the AITarget's
    /// ring list directly.
    /// </summary>
    public bool IsCombatantInMeleeInner(Targetable a_target, AIController a_ai)
    {
        return !ReferenceEquals(a_target, null) && a_target.AITarget.MeleeInner.Contains(a_ai);
    }

    public bool IsCombatantInMeleeInner(AITarget a_target, AIController a_ai)
    {
        return a_target.MeleeInner.Contains(a_ai);
    }

    public bool IsCombatantInMeleeOuter(Targetable a_target, AIController a_ai)
    {
        return !ReferenceEquals(a_target, null) && a_target.AITarget.MeleeOuter.Contains(a_ai);
    }

    public bool IsCombatantInMeleeOuter(AITarget a_target, AIController a_ai)
    {
        return a_target.MeleeOuter.Contains(a_ai);
    }

    public bool IsCombatantInRanged(Targetable a_target, AIController a_ai)
    {
        return !ReferenceEquals(a_target, null) && a_target.AITarget.Ranged.Contains(a_ai);
    }

    public bool IsCombatantInRanged(AITarget a_target, AIController a_ai)
    {
        return a_target.Ranged.Contains(a_ai);
    }

    public bool IsCombatantLookingToAttack(Targetable a_target, AIController a_ai)
    {
        return !ReferenceEquals(a_target, null) && IsCombatantLookingToAttack(a_target.AITarget, a_ai);
    }

    /// <summary>
    /// True when the AI holds the slot for its current mode. Modes other than Melee and Ranged
    /// throw NotSupportedException.
    /// </summary>
    public bool IsCombatantLookingToAttack(AITarget a_target, AIController a_ai)
    {
        switch (a_ai.Mode)
        {
            case AIMode.Melee:
                return ReferenceEquals(a_target.MeleeAttacker, a_ai);
            case AIMode.Ranged:
                return ReferenceEquals(a_target.RangedAttacker, a_ai);
            default:
                throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Unlike the ring membership checks, a null target returns true here.
    /// </summary>
    public bool CanCombatantAttack(Targetable a_target, AIController a_ai, bool a_ignoreActiveProjectiles = false)
    {
        return ReferenceEquals(a_target, null) || CanCombatantAttack(a_target.AITarget, a_ai, a_ignoreActiveProjectiles);
    }

    /// <summary>
    /// Rejects a repellent target. When the target lists exclusive attackers, it also rejects any
    /// AI not among them. Otherwise CanAttack decides, given the slot for the AI's own mode first
    /// and the other mode's slot second.
    /// </summary>
    public bool CanCombatantAttack(AITarget a_target, AIController a_ai, bool a_ignoreActiveProjectiles = false)
    {
        if (a_target.IsTargetRepellent(0))
            return false;
        if (a_target.Targetable.ExclusiveAiAttackers.size > 0 && !a_target.Targetable.ExclusiveAiAttackers.Contains(a_ai))
            return false;
        switch (a_ai.Mode)
        {
            case AIMode.Melee:
                return CanAttack(a_ai, a_target.MeleeAttacker, a_target.RangedAttacker, false, a_ignoreActiveProjectiles);
            case AIMode.Ranged:
                return CanAttack(a_ai, a_target.RangedAttacker, a_target.MeleeAttacker, true, a_ignoreActiveProjectiles);
            default:
                throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Picks a mode from counts over the target's three rings, and a null target keeps the current
    /// mode. Weak means having a Destroyable with HealthRatio below 0.5. An Empire AI without a
    /// Destroyable counts as healthy, as does every non-Empire AI in the outer ring. The AI itself
    /// is included in these counts when it sits in a ring.
    /// </summary>
    public AIMode GetIdealBanditMode(Targetable a_target, AIController a_ai)
    {
        if (a_target != null)
        {
            AITarget aiTarget = a_target.AITarget;
            Destroyable ownDestroyable = a_ai.GetComponent<Destroyable>();
            bool isWeak = ownDestroyable != null && ownDestroyable.HealthRatio < 0.5f;
            int weakInnerEmpireCount = 0;
            int healthyOuterCount = 0;
            int healthyRangedEmpireCount = 0;
            int rangedOutOfModeCount = 0;
            int innerOutOfModeCount = 0;
            // For the inner ring, counts weak Empire AIs and Empire AIs not currently in melee
            // mode.
            int size1 = aiTarget.MeleeInner.size;
            for (int index = 0; index < size1; ++index)
            {
                AIController aiController = aiTarget.MeleeInner[index];
                if (aiController.CreatureType == CreatureType.Empire)
                {
                    Destroyable destroyable = aiController.GetComponent<Destroyable>();
                    if (destroyable != null && destroyable.HealthRatio < 0.5f)
                        ++weakInnerEmpireCount;
                    if (aiController.Mode != AIMode.Melee)
                        ++innerOutOfModeCount;
                }
            }
            // For the outer ring, counts healthy AIs, where any non-Empire AI counts as healthy.
            int size2 = aiTarget.MeleeOuter.size;
            for (int index = 0; index < size2; ++index)
            {
                AIController aiController = aiTarget.MeleeOuter[index];
                if (aiController.CreatureType == CreatureType.Empire)
                {
                    Destroyable destroyable = aiController.GetComponent<Destroyable>();
                    if (destroyable == null || destroyable.HealthRatio >= 0.5f)
                        ++healthyOuterCount;
                }
                else
                    ++healthyOuterCount;
            }
            // For the ranged ring, counts healthy Empire AIs and Empire AIs not currently in
            // ranged mode.
            int size3 = aiTarget.Ranged.size;
            for (int index = 0; index < size3; ++index)
            {
                AIController aiController = aiTarget.Ranged[index];
                if (aiController.CreatureType == CreatureType.Empire)
                {
                    Destroyable destroyable = aiController.GetComponent<Destroyable>();
                    if (destroyable == null || destroyable.HealthRatio >= 0.5f)
                        ++healthyRangedEmpireCount;
                    if (aiController.Mode != AIMode.Ranged)
                        ++rangedOutOfModeCount;
                }
            }
            // An inner AI switches to ranged only when it is weak and net healthy cover remains.
            // Example: healthy outer 1, healthy ranged 0 and inner out-of-mode 1 give 0, so it
            // stays melee.
            if (aiTarget.MeleeInner.Contains(a_ai))
            {
                if (isWeak && healthyOuterCount + healthyRangedEmpireCount - innerOutOfModeCount > 0)
                    return AIMode.Ranged;
                return AIMode.Melee;
            }
            // An outer AI steps in to melee only while some inner Empire AI is weak.
            if (aiTarget.MeleeOuter.Contains(a_ai))
            {
                if (weakInnerEmpireCount != 0)
                    return AIMode.Melee;
                return AIMode.Ranged;
            }
            // This applies to AIs in neither melee ring. A weak AI goes ranged when any healthy
            // outer or ranged Empire AI exists. A healthy one goes melee when the outer ring has
            // no healthy AI and weak inner Empire AIs outnumber ranged Empire AIs that are out of
            // mode.
            if (isWeak)
            {
                if (healthyOuterCount != 0 || healthyRangedEmpireCount != 0)
                    return AIMode.Ranged;
            }
            else if (healthyOuterCount == 0 && weakInnerEmpireCount - rangedOutOfModeCount > 0)
                return AIMode.Melee;
            // Falls back to melee only if free inner places exceed the ranged Empire AIs out of
            // mode. Example: allowed 3, inner size 1 and out-of-mode 1 give 2 > 1, so melee. With
            // no AITarget on the target's GameObject the result is ranged.
            AITarget targetAI = aiTarget.Targetable.GetComponent<AITarget>();
            if (targetAI != null && targetAI.AIAllowedInInnerCircle - aiTarget.MeleeInner.size > rangedOutOfModeCount)
                return AIMode.Melee;
            return AIMode.Ranged;
        }
        return a_ai.Mode;
    }

    /// <summary>
    /// The AI must hold the slot. If the other slot's holder has an Actor, a ranged request is
    /// refused outright, and a melee request is refused while that actor runs a polite
    /// IActionAICombat action. Then, unless projectiles are ignored, any AI-blocking projectile
    /// that is neither expiring nor reflected and comes from an ally of this AI refuses the attack.
    /// </summary>
    private bool CanAttack(AIController a_ai, AIController a_attacker, AIController a_otherAttacker, bool a_isRanged, bool a_ignoreActiveProjectiles)
    {
        if (!ReferenceEquals(a_attacker, a_ai))
            return false;
        if (!ReferenceEquals(a_otherAttacker, null))
        {
            Actor otherActor = a_otherAttacker.GetComponent<Actor>();
            if (!ReferenceEquals(otherActor, null))
            {
                if (a_isRanged)
                    return false;
                IActionAICombat runningAction = otherActor.GetRunningAction<IActionAICombat>();
                if (runningAction != null && runningAction.IsPolite)
                    return false;
            }
        }
        if (a_ignoreActiveProjectiles)
            return true;
        Targetable ownTargetable = a_ai.GetComponent<Targetable>();
        // Scans every projectile CombatManager lists, on each call.
        List<CombatProxyProjectile> projectiles = CombatManager.Instance.Projectiles;
        for (int index = 0; index < projectiles.Count; ++index)
        {
            CombatProxyProjectile combatProxyProjectile = projectiles[index];
            if (!combatProxyProjectile.IsExpiring && !combatProxyProjectile.IsReflected && (combatProxyProjectile.BlocksAI && ownTargetable.IsAlly(combatProxyProjectile.Effect.Source)))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Returns null only before Awake or for a value Awake did not register.
    /// </summary>
    public BeatMultiplier GetFactionBeatMultiplier(CreatureType a_creatureType)
    {
        BeatMultiplier beatMultiplier;
        m_beatMultipliersByFaction.TryGetValue(a_creatureType, out beatMultiplier);
        return beatMultiplier;
    }

    /// <summary>
    /// Serialized pair of a faction flag mask and the radii data used for matching factions.
    /// </summary>
    [System.Serializable]
    public class FactionRadius
    {
        public CreatureType faction;
        public AIManagerData data;
    }

    /// <summary>
    /// Awake creates one per faction, with Min and Max both starting at 1.
    /// </summary>
    public class BeatMultiplier
    {
        public ModifiableFloat Min = new ModifiableFloat(1f);
        public ModifiableFloat Max = new ModifiableFloat(1f);
    }

    /// <summary>
    /// The radius defaults grow outward from 2 to 25. The getters return the serialized values
    /// unchanged, and nothing here checks their order.
    /// </summary>
    [System.Serializable]
    public class AIManagerData
    {
        [SerializeField]
        private float m_targetRadius = 2f;
        [SerializeField]
        private float m_innerRadius = 4f;
        [SerializeField]
        private float m_outerRadius = 10f;
        [SerializeField]
        private float m_rangedRadius = 15f;
        [SerializeField]
        private float m_relaxRadius = 25f;

        public float TargetRadius
        {
            get
            {
                return m_targetRadius;
            }
        }

        public float InnerRadius
        {
            get
            {
                return m_innerRadius;
            }
        }

        public float OuterRadius
        {
            get
            {
                return m_outerRadius;
            }
        }

        public float RangedRadius
        {
            get
            {
                return m_rangedRadius;
            }
        }

        public float RelaxRadius
        {
            get
            {
                return m_relaxRadius;
            }
        }
    }
}
