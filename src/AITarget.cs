using UnityEngine;

/// <summary>
/// Sits beside a Targetable that AI creatures fight. The AIManager adds the AI controllers that target it;
/// this sorts them into an inner and an outer melee circle (the nearest first) and a ranged group by their mode,
/// and on the beat of the AIManager lets one melee and one ranged combatant at a time attack.
/// </summary>
public class AITarget : MonoBehaviour
{
    #region Exposed Fields

    [SerializeField]
    private int m_aiAllowedInInnerCircle = 2;

    [SerializeField]
    private int m_aiAllowedRanged = 2;

    [SerializeField]
    private float m_attackTimingBuffer = 1.0f;

    [SerializeField]
    private int m_priority;

    #endregion // Exposed Fields

    #region Fields

    public bool AntiBully;
    public AIController MeleeAttacker;
    public AIController RangedAttacker;
    public AIController LastMeleeAttacker;
    public AIController LastRangedAttacker;
    public CreatureType LastBeatFaction;

    private BetterList<AIController> m_ai = new BetterList<AIController>();
    private BetterList<AIController> m_meleeInner = new BetterList<AIController>();
    private BetterList<AIController> m_meleeOuter = new BetterList<AIController>();
    private BetterList<AIController> m_ranged = new BetterList<AIController>();
    private Targetable m_targetable;
    private int m_initialPriority;
    private float m_nextAttackTime;

    #endregion // Fields

    #region Properties

    public BetterList<AIController> AI { get { return m_ai; } }
    public BetterList<AIController> MeleeInner { get { return m_meleeInner; } }
    public BetterList<AIController> MeleeOuter { get { return m_meleeOuter; } }
    public BetterList<AIController> Ranged { get { return m_ranged; } }
    public int AIAllowedInInnerCircle { get { return m_aiAllowedInInnerCircle; } }
    public int Priority { get { return m_priority; } }
    public Targetable Targetable { get { return m_targetable; } }

    /// <summary>
    /// How strongly the running action of this target keeps attackers away (see IActionRepel).
    /// </summary>
    public int RepellentLevel
    {
        get
        {
            Actor actor = GetComponent<Actor>();
            IActionRepel repel = (actor != null) ? actor.GetRunningAction<IActionRepel>() : null;
            return (repel != null) ? repel.Repellent : 0;
        }
    }

    #endregion // Properties

    #region MonoBehaviour

    private void Awake()
    {
        m_targetable = GetComponent<Targetable>();
        m_initialPriority = m_priority;
    }

    private void Update()
    {
        // The circles are rebuilt every frame, even while waiting on the beat, so they follow
        // current distances and modes.
        SortCircles();

        if (Time.time < m_nextAttackTime)
            return;

        bool attackerChosen = false;
        // ReferenceEquals, not Unity's ==: a destroyed attacker still holds its slot until the
        // field is cleared, as TargetEvaded does.
        if (ReferenceEquals(MeleeAttacker, null))
            attackerChosen |= ChooseAttacker(m_meleeInner, ref MeleeAttacker);
        if (ReferenceEquals(RangedAttacker, null))
            attackerChosen |= ChooseAttacker(m_ranged, ref RangedAttacker);

        // The beat restarts only when a new attacker was chosen this frame.
        if (attackerChosen)
            TriggerNextAttackTime(0.0f, false);
    }

    #endregion // MonoBehaviour

    #region Combatants

    public void OnAIAdded(AIController a_ai)
    {
        // Rebuilds every list from m_ai, so the new controller is placed by distance at once.
        SortCircles();
    }

    public void OnAIRemoved(AIController a_ai)
    {
        // m_ai is left as it is; if the controller is still in it, the next sort puts it back.
        m_meleeInner.Remove(a_ai);
        m_meleeOuter.Remove(a_ai);
        m_ranged.Remove(a_ai);
    }

    public bool HasInnerCircleVacancy(AIMode a_mode)
    {
        // Ranged fighters are limited by the ranged cap, every other mode by the inner circle.
        if (a_mode == AIMode.Ranged)
            return m_ranged.size < m_aiAllowedRanged;

        return m_meleeInner.size < m_aiAllowedInInnerCircle;
    }

    public bool IsTargetRepellent(int a_level = 0)
    {
        return RepellentLevel > a_level;
    }

    public void OverridePriority(int a_priority)
    {
        m_priority = a_priority;
    }

    public void ResetPriority()
    {
        m_priority = m_initialPriority;
    }

    private void SortCircles()
    {
        m_meleeInner.Clear();
        m_meleeOuter.Clear();
        m_ranged.Clear();

        for (int i = 0; i < m_ai.size; ++i)
        {
            AIController ai = m_ai[i];
            // Unity's null check also skips destroyed controllers.
            if (ai == null || ai.Mode == AIMode.IgnoreCombat)
                continue;

            if (ai.Mode == AIMode.Ranged)
            {
                // Ranged fighters past the cap join no list at all, not even the outer circle.
                if (m_ranged.size < m_aiAllowedRanged)
                    m_ranged.Add(ai);
                continue;
            }

            // Melee combatants nearest first: the inner circle takes as many as it allows, whatever their distance.
            int index = 0;
            // Using <= keeps fighters at equal distance in their order in m_ai.
            while (index < m_meleeOuter.size && Distance(m_meleeOuter[index]) <= Distance(ai))
                ++index;
            m_meleeOuter.Insert(index, ai);
        }

        // Example: with a cap of 2, distances 3, 1 and 5 give an inner circle of 1 and 3 and an
        // outer circle of 5.
        while (m_meleeOuter.size > 0 && m_meleeInner.size < m_aiAllowedInInnerCircle)
        {
            m_meleeInner.Add(m_meleeOuter[0]);
            m_meleeOuter.RemoveAt(0);
        }
    }

    private float Distance(AIController a_ai)
    {
        // Without both Targetables the distance is float.MaxValue, so such a fighter sorts last.
        return (a_ai.Targetable != null && m_targetable != null) ? m_targetable.Distance(a_ai.Targetable) : float.MaxValue;
    }

    private bool ChooseAttacker(BetterList<AIController> a_candidates, ref AIController a_attacker)
    {
        for (int i = 0; i < a_candidates.size; ++i)
        {
            AIController candidate = a_candidates[i];
            // Passive fighters and those that cannot attack this target are passed over. The first
            // other one wins, which for melee is the nearest.
            if (candidate.Passive || (m_targetable != null && candidate.Targetable != null && !candidate.Targetable.CanAttack(m_targetable)))
                continue;

            a_attacker = candidate;
            return true;
        }
        return false;
    }

    #endregion // Combatants

    #region Attack Timing

    /// <summary>
    /// Sets when the next attacker may be chosen: a beat of the AIManager's beat data from now, plus the time given.
    /// </summary>
    public void TriggerNextAttackTime(float a_addedTime, bool a_bulletTime)
    {
        float beat = 0.0f;
        AIManager aiManager = AIManager.Instance;
        // Without beat data, or with rapid attacks, the beat is zero and only the added time
        // delays the next attack.
        if (aiManager != null && aiManager.BeatData != null && !aiManager.RapidAttacks)
        {
            Vector2 beatTime = aiManager.BeatData.GetBeatTime(LastBeatFaction);
            // Example: a beat time of (0.5, 2) and no added time sets the next attack 0.5 to 2
            // seconds from now.
            beat = Random.Range(beatTime.x, beatTime.y);
        }
        m_nextAttackTime = Time.time + beat + a_addedTime;
    }

    public void DelayNextAttackTime(float a_addedTime)
    {
        // A time already passed counts from now: due 3 seconds ago, plus 2, gives 2 seconds from
        // now.
        m_nextAttackTime = Mathf.Max(m_nextAttackTime, Time.time) + a_addedTime;
    }

    /// <summary>
    /// Keeps a newly spawned combatant from attacking at once.
    /// </summary>
    public void ApplyAttackTimingBuffer()
    {
        // A later time already set is never brought forward.
        m_nextAttackTime = Mathf.Max(m_nextAttackTime, Time.time + m_attackTimingBuffer);
    }

    /// <summary>
    /// A snared target is left alone for a while before normal attacks start again.
    /// </summary>
    public void GiveSnareBonusTime()
    {
        AIManager aiManager = AIManager.Instance;
        if (aiManager != null)
            m_nextAttackTime = Mathf.Max(m_nextAttackTime, Time.time + aiManager.TimeAfterSnareUntilNormalAttacks);
    }

    /// <summary>
    /// A knocked down target is left alone for a while before normal attacks start again.
    /// </summary>
    public void GiveKnockDownBonusTime()
    {
        AIManager aiManager = AIManager.Instance;
        if (aiManager != null)
            m_nextAttackTime = Mathf.Max(m_nextAttackTime, Time.time + aiManager.TimeAfterKnockdownUntilNormalAttacks);
    }

    /// <summary>
    /// The target evaded the melee attacker: its turn ends and the next attack is timed from now.
    /// </summary>
    public void TargetEvaded()
    {
        LastMeleeAttacker = MeleeAttacker;
        MeleeAttacker = null;
        TriggerNextAttackTime(0.0f, false);
    }

    #endregion // Attack Timing
}
