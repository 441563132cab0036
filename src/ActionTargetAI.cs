/*
 * Chooses the attack target of an AI actor on each Process and decides whether it may attack.
 * Start caches components, builds per-priority scratch lists and an ordered mode list, and hooks
 * the begin and complete events of block, disable, hit and some special actions to counters;
 * OnDestroy removes those hooks. CheckAllowTarget throttles retargeting with a randomized timer.
 * When it allows a retarget, FindTarget searches the player's inner melee circle first for
 * player-team AIs, then all opposing targetables. GetBestTarget filters candidates by priority,
 * mode, prone state, protection and inner-circle vacancy, and GetClosestTarget keeps the nearest.
 */
using UnityEngine;
using Fentera;

public class ActionTargetAI : Action
{
    /// <summary>
    /// Process compares these by equality, so they act as three separate choices; Prefer evaluates
    /// to 3, the bitwise union of Avoid (1) and Indifferent (2).
    /// </summary>
    public enum ProtectedTargetPreference
    {
        Avoid = 1 << 0,
        Indifferent = 1 << 1,
        Prefer = ~(~(int)0 << 2),
    }

    [SerializeField]
    private bool m_canAttackTarget = true;
    [SerializeField]
    private float m_targetSwitchCooldown;
    [SerializeField]
    private System.Collections.Generic.List<AIMode> m_aiModePreferences = new System.Collections.Generic.List<AIMode>();
    [SerializeField]
    private ProtectedTargetPreference m_protectionPreference = ProtectedTargetPreference.Avoid;
    /// <summary>
    /// When set and this AI is on the player team, FindTarget first looks among the attackers in
    /// the player's inner melee circle.
    /// </summary>
    [SerializeField]
    private bool m_preferPlayerInnerCirlce;

    private AIController m_controller;
    private Targetable m_targetable;
    /// <summary>
    /// Null means the timer is not running: Process sets it to null after each retarget, and
    /// CheckAllowTarget then schedules the next window.
    /// </summary>
    private float? m_allowTargetTime; // Allow time until the AI can start targeting.
    private AITarget m_playerAITarget;

    /// <summary>
    /// There is one scratch list per AITarget priority from 0 to 3. Candidates with no AITarget go
    /// to TargetPriorityNone, the last list, so they are checked last.
    /// </summary>
    private const int TargetPriorityCount = 4;
    private const int TargetPriorityNone = 3;

    /// <summary>
    /// Filled and emptied within each GetBestTarget call; these lists are scratch state, not stored
    /// results.
    /// </summary>
    private BetterList<Targetable>[] m_targetsByPriorityLists;
    /// <summary>
    /// The configured mode preferences followed by a null entry that means any mode.
    /// </summary>
    private System.Collections.Generic.List<AIMode?> m_modeList;
    private BetterList<Targetable> m_playerAttackers = new BetterList<Targetable>();
    
    /// <summary>
    /// Nesting counters: begin increments, complete decrements, and a nonzero value means at least
    /// one such action is running.
    /// </summary>
    private int m_isBlocking;
    private int m_isDisabled;
    private int m_isHit;

    protected override void Start()
    {
        base.Start();

        var actor = Actor;
        m_controller = actor.GetComponent<AIController>();
        m_targetable = actor.GetComponent<Targetable>();
        m_controller.Passive = !m_canAttackTarget;
        // A random delay of 0.1 to 0.5 seconds, so AIs started on the same frame do not all pick
        // their first target on the same frame.
        m_allowTargetTime = Time.time + Random.Range(0.1f, 0.5f);

        m_targetsByPriorityLists = new BetterList<Targetable>[TargetPriorityCount];
        for (int i = 0; i < TargetPriorityCount; ++i)
        {
            m_targetsByPriorityLists[i] = new BetterList<Targetable>
            {
                comparer = new ObjectUtils.ObjectRefComparer<Targetable>()
            };
        }

        m_modeList = new System.Collections.Generic.List<AIMode?>();
        for (int i = 0; i < m_aiModePreferences.Count; ++i)
        {
            m_modeList.Add(m_aiModePreferences[i]);
        }
        // The trailing null lets the last pass in GetBestTarget accept candidates of any mode.
        m_modeList.Add(null);

        if (m_preferPlayerInnerCirlce)
        {
            PlayerController player = Player.Instance.PlayerController;
            if (player != null)
            {
                m_playerAITarget = player.GetComponent<AITarget>();
            }
        }

        // ActionBlock feeds m_isBlocking and ActionHit feeds m_isHit. ActionDisabled,
        // ActionKallasPhaseLeap, ActionSpecialGoblin and ActionShadowRage all feed m_isDisabled;
        // the goblin and rage checks are independent of each other.
        System.Collections.Generic.List<Fentera.Action> actions = new System.Collections.Generic.List<Fentera.Action>(actor.AllActions);
        for (int i = 0; i < actions.Count; ++i)
        {
            Action action = actions[i];
            ActionBlock blocker = action as ActionBlock;
            if (blocker != null)
            {
                blocker.OnBegin += OnActionBlockBegin;
                blocker.OnComplete += OnActionBlockComplete;
            }
            else
            {
                ActionDisabled disabler = action as ActionDisabled;
                if (disabler != null)
                {
                    disabler.OnBegin += OnActionDisabledBegin;
                    disabler.OnComplete += OnActionDisabledComplete;
                }
                else
                {
                    ActionHit hit = action as ActionHit;
                    if (hit != null)
                    {
                        hit.OnBegin += OnActionHitBegin;
                        hit.OnComplete += OnActionHitComplete;
                    }
                    else
                    {
                        ActionKallasPhaseLeap leap = action as ActionKallasPhaseLeap;
                        if (leap != null)
                        {
                            leap.OnBegin += OnActionDisabledBegin;
                            leap.OnComplete += OnActionDisabledComplete;
                        }
                        else
                        {
                            ActionSpecialGoblin goblin = action as ActionSpecialGoblin;
                            if (goblin != null)
                            {
                                goblin.OnBegin += OnActionDisabledBegin;
                                goblin.OnComplete += OnActionDisabledComplete;
                            }

                            ActionShadowRage rage = action as ActionShadowRage;
                            if (rage != null)
                            {
                                rage.OnBegin += OnActionDisabledBegin;
                                rage.OnComplete += OnActionDisabledComplete;
                            }
                        }
                    }
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        Actor actor = Actor;
        if (actor)
        {
            // Mirrors the subscriptions made in Start one for one, and is skipped when the actor
            // no longer exists.
            System.Collections.Generic.List<Fentera.Action> actions = new System.Collections.Generic.List<Fentera.Action>(actor.AllActions);
            for (int i = 0; i < actions.Count; ++i)
            {
                Action action = actions[i];
                ActionBlock blocker = action as ActionBlock;
                if (blocker != null)
                {
                    blocker.OnBegin -= OnActionBlockBegin;
                    blocker.OnComplete -= OnActionBlockComplete;
                }
                else
                {
                    ActionDisabled disabler = action as ActionDisabled;
                    if (disabler != null)
                    {
                        disabler.OnBegin -= OnActionDisabledBegin;
                        disabler.OnComplete -= OnActionDisabledComplete;
                    }
                    else
                    {
                        ActionHit hit = action as ActionHit;
                        if (hit != null)
                        {
                            hit.OnBegin -= OnActionHitBegin;
                            hit.OnComplete -= OnActionHitComplete;
                        }
                        else
                        {
                            ActionKallasPhaseLeap leap = action as ActionKallasPhaseLeap;
                            if (leap != null)
                            {
                                leap.OnBegin -= OnActionDisabledBegin;
                                leap.OnComplete -= OnActionDisabledComplete;
                            }
                            else
                            {
                                ActionSpecialGoblin goblin = action as ActionSpecialGoblin;
                                if (goblin != null)
                                {
                                    goblin.OnBegin -= OnActionDisabledBegin;
                                    goblin.OnComplete -= OnActionDisabledComplete;
                                }

                                ActionShadowRage rage = action as ActionShadowRage;
                                if (rage != null)
                                {
                                    rage.OnBegin -= OnActionDisabledBegin;
                                    rage.OnComplete -= OnActionDisabledComplete;
                                }
                            }
                        }
                    }
                }
            }
        }

        base.OnDestroy();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        // When retargeting is not allowed, the controller keeps its current target unchanged.
        Targetable target = m_controller.Target;

        if (CheckAllowTarget())
        {
            // Cleared first, so if no candidate qualifies the controller ends up with no target.
            target = null;

            // Shared across the fallback calls below. It changes only when a target is found, so a
            // first call that finds nothing leaves it at float.MaxValue.
            float bestTargetDistanceSq = float.MaxValue;
            
            // Prefer tries protected candidates, then unprotected ones. Indifferent ignores
            // protection. Avoid tries unprotected candidates first, then any candidate.
            if (m_protectionPreference == ProtectedTargetPreference.Prefer)
            {
                target = FindTarget(ref bestTargetDistanceSq, true);
                if (ObjectUtils.IsNull(target))
                {
                    target = FindTarget(ref bestTargetDistanceSq, false);
                }
            }
            else if (m_protectionPreference == ProtectedTargetPreference.Indifferent)
            {
                target = FindTarget(ref bestTargetDistanceSq, null);
            }
            else
            {
                target = FindTarget(ref bestTargetDistanceSq, false);
                if (ObjectUtils.IsNull(target))
                {
                    target = FindTarget(ref bestTargetDistanceSq, null);
                }
            }

            // Null makes the next CheckAllowTarget call restart the switch cooldown from the
            // current time.
            m_allowTargetTime = null;
        }

	    bool canAttackTarget = m_canAttackTarget;
	    // Blocking or being disabled always stops attacks; being hit stops them only when the
	    // running hit clears its attacker.
	    if (m_isDisabled != 0 || m_isBlocking != 0)
	    {
	        canAttackTarget = false;
	    }
        else if (m_isHit != 0)
        {
            // A nonzero m_isHit with no running ActionHit leaves canAttackTarget at its configured
            // value.
            ActionHit hitAction = Actor.GetRunningAction<ActionHit>();
            if (!ObjectUtils.IsNull(hitAction))
            {
                canAttackTarget = !hitAction.HitsClearAttacker;
            }
        }

        m_controller.Target = target;
        m_controller.CanAttackTarget = canAttackTarget;

        return true;
    }

    private Targetable FindTarget(ref float a_bestTargetDistanceSq, bool? a_protected)
    {
        Targetable target = null;
        
        // Only player-team AIs with the option set search the player's inner circle first, and
        // only when that circle is not empty.
        if (m_preferPlayerInnerCirlce && m_targetable.Team == TeamType.Player)
        {
            var innerCircle = m_playerAITarget.MeleeInner;
            int innerCircleCount = innerCircle.size;
            if (innerCircleCount > 0)
            {
                // The list is reused and cleared before each fill.
                m_playerAttackers.Clear();
                for (int i = 0; i < innerCircleCount; ++i)
                {
                    var attacker = innerCircle[i].Targetable;
                    if (attacker != null)
                    {
                        m_playerAttackers.Add(attacker);
                    }
                }
                // A miss here falls through to the full opposing-team search, which continues from
                // the same best distance.
                target = GetBestTarget(m_playerAttackers, ref a_bestTargetDistanceSq, a_protected);
                if (!ObjectUtils.IsNull(target))
                {
                    return target;
                }
            }
        }

        // The fallback considers every targetable on the opposite team, with no distance limit
        // beyond GetBestTarget's own filters.
        var team = m_targetable.GetOppositeTeam();
        BetterList<Targetable> targetables = m_targetable.EnumerateAll(team);

        target = GetBestTarget(targetables, ref a_bestTargetDistanceSq, a_protected);

        return target;
    }

    private Targetable GetBestTarget(BetterList<Targetable> a_targetables, ref float a_bestTargetDistanceSq, bool? a_protected)
    {
        Targetable target = null;

        // A null a_protected turns off the protection filter; true or false requires a matching
        // protection state.
        bool checkProtected = a_protected.HasValue;
        bool protectedValue = a_protected.HasValue && a_protected.Value;

        // Get all target lists which can be attacked.
        Vector3 sourcePos = m_targetable.AimTransform.position;
        var manager = AIManager.Instance;

        int targetCount = a_targetables.size;
        for (int i = 0; i < targetCount; ++i)
        {
            var candidate = a_targetables[i];
            // Puts each attackable, non-ignored candidate into the list for its AITarget priority,
            // which must lie in 0 to 3, the range of the array.
            if (m_targetable.CanAttack(candidate) && !candidate.IgnoreTargeting)
            {
                int priority = TargetPriorityNone;
                
                var aiTarget = candidate.AITarget;
                if (!ObjectUtils.IsNull(aiTarget))
                {
                    priority = aiTarget.Priority;
                }

                m_targetsByPriorityLists[priority].Add(candidate);
            }
        }

        int priorityCount = m_targetsByPriorityLists.Length;
        int modeCount = m_modeList.Count;
        // Modes are tried in preference order and, within a mode, priorities from 0 upward. The
        // first priority list that yields a target ends the scan of that mode.
        for (int modeIndex = 0; modeIndex < modeCount; ++modeIndex)
        {
            AIMode? mode = m_modeList[modeIndex];
            for (int priorityIndex = 0; priorityIndex < priorityCount; ++priorityIndex)
            {
                BetterList<Targetable> targetables = m_targetsByPriorityLists[priorityIndex];
                int targetableCount = targetables.size;
                for (int i = 0; i < targetableCount; ++i)
                {
                    Targetable candidate = targetables[i];
                    
                    var controller = candidate.AIController;
                    // Candidates without an AIController pass the mode filter, and so does every
                    // candidate when mode is the trailing null.
                    if (!ObjectUtils.IsNull(controller) && mode != null)
                    {
                        if (mode != controller.Mode)
                        {
                            continue;
                        }
                    }

                    if (!ObjectUtils.IsNull(controller) && controller.IsProne(0.0f))
                    {
                        continue;
                    }

                    AITarget aiTarget = candidate.AITarget;
                    if (ObjectUtils.IsNull(aiTarget))
                    {
                        continue;
                    }

                    if (checkProtected)
                    {
                        bool isCandidateProtected = false;
                        Protection candidateProtection = candidate.Protection;
                        if (!ObjectUtils.IsNull(candidateProtection))
                        {
                            // A candidate counts as protected when it has a Protection component
                            // with health above zero.
                            isCandidateProtected = candidateProtection.Health > 0;
                        }

                        if (isCandidateProtected != protectedValue)
                        {
                            continue;
                        }
                    }
                    
                    // Skips targets whose inner circle has no room for this AI's mode, unless this
                    // AI already holds one of their melee inner or ranged slots.
                    if (!aiTarget.HasInnerCircleVacancy(m_controller.Mode) && !aiTarget.MeleeInner.Contains(m_controller) && !aiTarget.Ranged.Contains(m_controller))
                    {
                        continue;
                    }                    

                    target = GetClosestTarget(sourcePos, candidate, target, ref a_bestTargetDistanceSq);
                }

                //   Found target.
                if (!ObjectUtils.IsNull(target))
                {
                    break;
                }
            }

            if (!ObjectUtils.IsNull(target))
            {
                break;
            }

            // A fallback pass for when the preferred pass found nothing for this mode. It drops
            // the mode, AITarget and inner-circle checks but still skips prone candidates and
            // protection mismatches. A target found here carries into the next mode's first pass,
            // where a closer candidate can still replace it before the loop ends.
            for (int priorityIndex = 0; priorityIndex < priorityCount; ++priorityIndex)
            {
                BetterList<Targetable> targetables = m_targetsByPriorityLists[priorityIndex];
                int targetableCount = targetables.size;
                for (int i = 0; i < targetableCount; ++i)
                {
                    Targetable candidate = targetables[i];

                    var controller = candidate.AIController;
                    if (!ObjectUtils.IsNull(controller))
                    {
                        if ((mode & controller.Mode) == AIMode.Melee && controller.IsProne(0.0f))
                        {
                            continue;
                        }
                    }

                    if (!ObjectUtils.IsNull(controller) && controller.IsProne(0.0f))
                    {
                        continue;
                    }

                    if (checkProtected)
                    {
                        bool isCandidateProtected = false;
                        Protection candidateProtection = candidate.Protection;
                        if (!ObjectUtils.IsNull(candidateProtection))
                        {
                            isCandidateProtected = candidateProtection.Health > 0;
                        }

                        if (isCandidateProtected != protectedValue)
                        {
                            continue;
                        }
                    }

                    target = GetClosestTarget(sourcePos, candidate, target, ref a_bestTargetDistanceSq);
                }

                //   Found target.
                if (!ObjectUtils.IsNull(target))
                {
                    break;
                }
            }
        }

        // Empties the scratch lists so the next call starts with no stale candidates.
        for (int priorityIndex = 0; priorityIndex < priorityCount; ++priorityIndex)
        {
            m_targetsByPriorityLists[priorityIndex].Clear();
        }

        return target;
    }

    private Targetable GetClosestTarget(Vector3 a_position, Targetable a_target, Targetable a_bestTarget, ref float a_bestTargetDistanceSq)
    {
        // Replaces the best when there is none yet, or when the candidate is strictly closer and
        // its Team value is not lower. For example, a best at squared distance 25 gives way to a
        // candidate at 9 only if candidate.Team >= best.Team, and the shared distance then becomes
        // 9.
        float distanceSq = Targetable.DistanceSq(a_target, a_position);
        if (ObjectUtils.IsNull(a_bestTarget)
            || (distanceSq < a_bestTargetDistanceSq && a_target.Team >= a_bestTarget.Team))
        {
            a_bestTarget = a_target;
            a_bestTargetDistanceSq = distanceSq;
        }

        return a_bestTarget;
    }

    public override void Complete()
    {
        // Once this action ends, the controller has no target and attacking is switched off.
        m_controller.Target = null;
        m_controller.CanAttackTarget = false;
        base.Complete();
    }

    /// <summary>
    /// Returns true only in the play or pause state, once the timer has elapsed, and when the
    /// current target is missing, has no AITarget, or fails any of the three attack checks.
    /// Otherwise it reschedules the timer and returns false; with an m_targetSwitchCooldown of 2, a
    /// still-valid target pushes the next check 2.1 to 2.5 seconds later.
    /// </summary>
    private bool CheckAllowTarget()
    {
        GameState state = Game.Instance.ActiveGameState;
        if ((state is GameState_Level_Play) || (state is GameState_Level_Pause))
        {
            if (m_allowTargetTime != null)
            {
                if (Time.time >= m_allowTargetTime.Value)
                {
                    // Check if current target is still valid.
                    bool switchTargetNow = true;
                    
                    if (m_controller.Target != null)
                    {
                        AITarget candidateTarget = m_controller.Target.GetComponent<AITarget>();
                        if (candidateTarget != null)
                        {
                            var manager = AIManager.Instance;
                            bool lookingToAttack = manager.IsCombatantLookingToAttack(candidateTarget, m_controller);
                            bool canAttack = manager.CanCombatantAttack( candidateTarget, m_controller, false);
                            bool targetable = m_targetable.CanAttack(m_controller.Target);

                            // The current target is kept only while the manager reports that it is
                            // looking to attack and can attack, and this actor can attack it.
                            switchTargetNow = !(lookingToAttack && canAttack && targetable);
                        }
                    }

                    if (switchTargetNow)
                    {
                        // Allow AI to target.
                        return true;
                    }
                    else
                    {
                        // Wait a bit more.
                        m_allowTargetTime = Time.time + m_targetSwitchCooldown + Random.Range(0.1f, 0.5f);
                    }
                }
            }
            else
            {
                // Can't target yet! wait a bit.
                m_allowTargetTime = Time.time + m_targetSwitchCooldown + Random.Range(0.1f, 0.5f);
            }
        }
        else
        {
            // Outside play or pause the timer is cleared, so when play resumes targeting waits for
            // a new cooldown delay.
            m_allowTargetTime = null;
        }

        return false;
    }

    private void OnActionBlockBegin(Fentera.Action a_action)
    {
        ++m_isBlocking;
    }

    private void OnActionBlockComplete(Fentera.Action a_action)
    {
        --m_isBlocking;
    }

    private void OnActionDisabledBegin(Fentera.Action a_action)
    {
        ++m_isDisabled;
    }

    private void OnActionDisabledComplete(Fentera.Action a_action)
    {
        --m_isDisabled;
    }

    private void OnActionHitBegin(Fentera.Action a_action)
    {
        ++m_isHit;
    }

    private void OnActionHitComplete(Fentera.Action a_action)
    {
        --m_isHit;
    }
}
