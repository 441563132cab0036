/*
 * Counts outgoing hits that pass a set of blocked, unblocked and block-breaker filters. In
 * windowed mode it keeps the timestamps of the last m_time seconds; otherwise it keeps a running
 * total. Apply and Revert add and remove OnHit on the target Controller's OnHit event. With
 * m_resetOnNewTarget set, the count restarts whenever a hit lands on a different target than the
 * previous one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks the amount of hits done to targets.
/// </summary>
public class CombatEffectTrackHit : CombatEffectTrack
{
    [SerializeField]
    private float m_time = 0.0f;
    /// <summary>
    /// The three filters combine, and every enabled one must pass. Enabling both m_onlyTrackBlocked
    /// and m_onlyTrackUnblocked rejects every hit.
    /// </summary>
    [SerializeField]
    private bool m_onlyTrackBlocked = false;
    [SerializeField]
    private bool m_onlyTrackUnblocked = false;
    [SerializeField]
    private bool m_onlyTrackBlockBreaker = false;
    /// <summary>
    /// When set, Amount counts hits on the same target in a row rather than hits on any target.
    /// </summary>
    [SerializeField]
    private bool m_resetOnNewTarget = false;

    private struct HitEvent
    {
        public float Time;
    }

    /// <summary>
    /// Target of the most recent hit that passed the filters. It is only used when
    /// m_resetOnNewTarget is set.
    /// </summary>
    private Targetable m_target;
    private int m_hitCounter = 0;
    private List<HitEvent> m_trackedHits = new List<HitEvent>();

    /// <summary>
    /// Gets the amount of hit tracked.
    /// </summary>
    public override float Amount { get { return m_time > 0.0f ? m_trackedHits.Count : m_hitCounter; } }

    /// <summary>
    /// Applies the effect component.
    /// </summary>
    private void Update()
    {
        if (m_time > 0.0f)
        {
            // remove hits that are too old
            float min = Time.time - m_time;

            int i = 0;
            for (i = 0; i < m_trackedHits.Count; ++i)
            {
                if (m_trackedHits[i].Time > min)
                {
                    break;
                }
            }

            if (i > 0)
            {
                m_trackedHits.RemoveRange(0, i);
            }
        }
    }

    /// <summary>
    /// Reset all tracked execution details.
    /// </summary>
    public override void Reset()
    {
        // Clearing m_target here means that OnHit must assign the new target after calling Reset,
        // not before.
        m_target = null;
        m_trackedHits.Clear();
        m_hitCounter = 0;
    }

    /// <summary>
    /// Apply the effect
    /// </summary>
    /// <param name="a_context"></param>
    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                controller.OnHit += OnHit;
            }
        }
    }

    /// <summary>
    /// Revert the effect.
    /// </summary>
    /// <param name="a_context"></param>
    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                controller.OnHit -= OnHit;
            }
        }
    }

    /// <summary>
    /// Invoked when a hit is done.
    /// </summary>
    /// <param name="a_hit"></param>
    private void OnHit(Hit a_hit)
    {
        if (m_onlyTrackBlocked && !a_hit.Blocked)
        {
            return;
        }

        if (m_onlyTrackUnblocked && a_hit.Blocked)
        {
            return;
        }

        if (m_onlyTrackBlockBreaker && !a_hit.BlockBreaker)
        {
            return;
        }

        // This runs before CanTrack, so a hit on a new target clears the count even if CanTrack
        // then rejects it. For example, after 3 hits on A, the first hit on B resets the count,
        // and Amount becomes 1 if that hit is tracked.
        if (m_resetOnNewTarget && a_hit.Target != m_target)
        {
            Reset();
            m_target = a_hit.Target;
        }

        // The container is taken from the effect that produced the hit, so CanTrack and Tracked
        // see that effect's container.
        if (CanTrack(a_hit.Effect.Container, a_hit.Target))
        {
            // add event
            if (m_time > 0.0f)
            {
                m_trackedHits.Add(new HitEvent { Time = Time.time });
            }
            else
            {
                m_hitCounter++;
            }

            Tracked(a_hit.Effect.Container, a_hit.Target);
        }
    }

    /// <summary>
    /// For debugging.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Includes the window length only in timed mode.
        return m_time > 0.0f ? string.Format("Tracks outgoing hits over the last {0} seconds", m_time) : string.Format("Tracks outgoing hits");
    }
}
