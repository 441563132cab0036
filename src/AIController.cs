using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The controller of a creature run by the AI. It holds the creature's target, which the AIManager counts as
/// a combatant of that target, its mode of fighting and its sight, and tells the actions of its creature when
/// it stops being the attacker of its target.
/// </summary>
public class AIController : Controller
{
    #region Types

    public delegate void TargetChangedDelegate(AIController a_controller, Targetable a_currentTarget, Targetable a_previousTarget);
    public delegate void AttackerClearedDelegate();
    /// <summary>
    /// Handlers change the chance in place through the ref argument, so several handlers can adjust
    /// it in turn.
    /// </summary>
    public delegate void ModifyChanceDelegate(ICombatEffectContainer a_container, Targetable a_target, ref float a_chance);
    public delegate void ModifyDelayDelegate(ICombatEffectContainer a_container, Targetable a_target, ref float a_delay);

    #endregion // Types

    /// <summary>
    /// The values of Power that callers name: 0 weak, 1 normal (the default), 2 strong, 3 a boss.
    /// </summary>
    public static class PowerLevel
    {
        public const int Strong = 2;
        public const int Boss = 3;
    }

    #region Exposed Fields

    [SerializeField]
    private CreatureType m_creatureType = CreatureType.None;

    [SerializeField]
    private AIMode m_mode = AIMode.Melee;

    [SerializeField]
    private int m_power = 1;

    [SerializeField]
    private float m_aiPower = 1.0f;

    [SerializeField]
    private float m_aiScale = 1.0f;

    [SerializeField]
    private float m_sightRange = 20.0f;

    [SerializeField]
    private float m_sightRangeHysteresis = 2.0f;

    /// <summary>
    /// Read through PoliteCombat, which also requires DisablePoliteCombat to be zero.
    /// </summary>
    [SerializeField]
    private bool m_politeCombat = true;

    [SerializeField]
    private float m_gloryCameraDurationOverride;

    [SerializeField]
    private CombatSourceInfo[] m_combatSourceInfos;

    [SerializeField]
    private CombatProxy m_defaultProxy;

    #endregion // Exposed Fields

    #region Fields

    /// <summary>
    /// Used as a counter: any nonzero value turns polite combat off, so separate sources can each
    /// add and later remove one.
    /// </summary>
    public int DisablePoliteCombat;
    public int ForceUnblockable;

    private Targetable m_target;
    private bool m_canAttackTarget;
    private bool m_passive;
    private bool m_wasAttacker;
    private Transform m_destination;
    private List<CombatProxy> m_defaultProxyOverrides = new List<CombatProxy>();
    private TargetChangedDelegate m_onTargetChanged;
    private AttackerClearedDelegate m_onAttackerCleared;
    private ModifyChanceDelegate m_modifyLowHPKnockdownChance;
    private ModifyChanceDelegate m_modifyReanimateChance;
    private ModifyDelayDelegate m_modifyReanimateDelay;

    #endregion // Fields

    #region Properties

    public override CreatureType CreatureType { get { return m_creatureType; } }
    public AIMode Mode { get { return m_mode; } set { m_mode = value; } }
    public int Power { get { return m_power; } }
    public float AIPower { get { return m_aiPower; } }
    public float AIScale { get { return m_aiScale; } }
    public float SightRange { get { return m_sightRange; } }
    public float SightRangeHysteresis { get { return m_sightRangeHysteresis; } }
    public bool PoliteCombat { get { return m_politeCombat && DisablePoliteCombat == 0; } }
    public float GloryCameraDurationOverride { get { return m_gloryCameraDurationOverride; } }
    public bool CanAttackTarget { get { return m_canAttackTarget; } set { m_canAttackTarget = value; } }
    public bool Passive { get { return m_passive; } set { m_passive = value; } }
    public Transform Destination { get { return m_destination; } set { m_destination = value; } }

    public TargetChangedDelegate OnTargetChanged { get { return m_onTargetChanged; } set { m_onTargetChanged = value; } }
    public AttackerClearedDelegate OnAttackerCleared { get { return m_onAttackerCleared; } set { m_onAttackerCleared = value; } }
    public ModifyChanceDelegate ModifyLowHPKnockdownChance { get { return m_modifyLowHPKnockdownChance; } set { m_modifyLowHPKnockdownChance = value; } }
    public ModifyChanceDelegate ModifyReanimateChance { get { return m_modifyReanimateChance; } set { m_modifyReanimateChance = value; } }
    public ModifyDelayDelegate ModifyReanimateDelay { get { return m_modifyReanimateDelay; } set { m_modifyReanimateDelay = value; } }

    /// <summary>
    /// The distances this creature keeps from its target, by its faction.
    /// </summary>
    public AIManager.AIManagerData AIData
    {
        get { return AIManager.Instance.GetFactionAIData(m_creatureType); }
    }

    /// <summary>
    /// The proxy its ranged attacks fire: the last override added, else the one it was made with.
    /// </summary>
    public CombatProxy DefaultProxy
    {
        // The overrides act as a stack. Removing a proxy takes out its first occurrence only, so a
        // proxy added twice stays active until it is removed twice.
        get { return m_defaultProxyOverrides.Count > 0 ? m_defaultProxyOverrides[m_defaultProxyOverrides.Count - 1] : m_defaultProxy; }
    }

    /// <summary>
    /// The target; setting it moves this creature from the combatants of the old target to those of the new.
    /// </summary>
    public Targetable Target
    {
        get { return m_target; }
        set
        {
            // Returning early on the same value avoids re-counting this creature with the
            // AIManager and firing OnTargetChanged for no change.
            if (m_target == value)
                return;

            Targetable previous = m_target;
            AIManager aiManager = AIManager.Instance;
            // Without an AIManager, the target changes but no combatant counts are updated.
            if (previous != null && aiManager != null)
                aiManager.RemoveCombatant(previous, this);

            m_target = value;
            // Cleared so that switching targets never fires OnAttackerCleared for the previous
            // target.
            m_wasAttacker = false;

            if (m_target != null && aiManager != null)
                aiManager.AddCombatant(m_target, this);

            if (m_onTargetChanged != null)
                m_onTargetChanged(this, m_target, previous);
        }
    }

    #endregion // Properties

    #region Proxies

    public void AddDefaultProxyOverride(CombatProxy a_proxy)
    {
        m_defaultProxyOverrides.Add(a_proxy);
    }

    public void RemoveDefaultProxyOverride(CombatProxy a_proxy)
    {
        m_defaultProxyOverrides.Remove(a_proxy);
    }

    #endregion // Proxies

    #region Controller

    public override CombatSourceInfo GetCombatSourceInfo(CombatSource a_combatSource)
    {
        int index = (int)a_combatSource;
        // Returns null when no infos are assigned or the source's index is past the end of the
        // array.
        if (m_combatSourceInfos != null && index < m_combatSourceInfos.Length)
            return m_combatSourceInfos[index];

        return null;
    }

    protected override void Update()
    {
        base.Update();

        // A target that died or left the fight is let go
        if (m_target != null)
        {
            Destroyable destroyable = m_target.Destroyable;
            if (!m_target.isActiveAndEnabled || (destroyable != null && destroyable.IsDead))
                Target = null;
        }

        // Tell the actions when this stops being the attacker of its target
        bool isAttacker = false;
        if (m_target != null && m_target.AITarget != null)
        {
            AITarget aiTarget = m_target.AITarget;
            isAttacker = aiTarget.MeleeAttacker == this || aiTarget.RangedAttacker == this;
        }

        if (m_wasAttacker && !isAttacker && m_onAttackerCleared != null)
            m_onAttackerCleared();

        m_wasAttacker = isAttacker;
    }

    protected override void OnDestroy()
    {
        // Done before the base teardown so the AIManager drops this creature from its target's
        // combatants.
        Target = null;
        base.OnDestroy();
    }

    #endregion // Controller
}
