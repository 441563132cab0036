/*
 * Counts how often targets enter one chosen disabled state, either as a running total or as a
 * sliding window of recent occurrences. Apply subscribes OnDisabled to the matching event on the
 * target's Controller, and Revert unsubscribes it. Each accepted event is timestamped into a list
 * when m_time is positive; otherwise a counter is incremented. Update drops timestamps older than
 * m_time every frame, and Amount reports whichever store the current mode uses.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks the amount of "disabled" states applied to targets.
/// </summary>
public class CombatEffectTrackDisabled : CombatEffectTrack
{
    /// <summary>
    /// Window length in seconds. A positive value switches every member to the timestamp list; zero
    /// or less keeps an unbounded total in m_disabledCounter.
    /// </summary>
    [SerializeField]
    private float m_time = 0.0f;
    /// <summary>
    /// Selects which Controller event Apply and Revert hook. Revert reads it again, so the handler
    /// is only removed if this still holds the value Apply used.
    /// </summary>
    [SerializeField]
    private DisabledState m_state = DisabledState.Stunned;

    private struct DisabledEvent
    {
        public float Time;
    }

    private int m_disabledCounter = 0;
    /// <summary>
    /// Stays sorted oldest first because entries are only appended with Time.time, which never
    /// decreases; Update relies on that order.
    /// </summary>
    private List<DisabledEvent> m_trackedDisableds = new List<DisabledEvent>();

    /// <summary>
    /// Gets the amount of disabled states tracked.
    /// </summary>
    public override float Amount { get { return m_time > 0.0f ? m_trackedDisableds.Count : m_disabledCounter; } }

    /// <summary>
    /// Applies the effect component.
    /// </summary>
    private void Update()
    {
        if (m_time > 0.0f)
        {
            // remove disables that are too old
            float min = Time.time - m_time;

            int i = 0;
            // Finds the first entry still inside the window. For example, with m_time 5 at
            // Time.time 12, min is 7; entries at 6, 7 and 8 give i = 2, since 7 is not greater
            // than min.
            for (i = 0; i < m_trackedDisableds.Count; ++i)
            {
                if (m_trackedDisableds[i].Time > min)
                {
                    break;
                }
            }

            if (i > 0)
            {
                // Removes all expired entries in one call. In the example this leaves only the
                // entry at 8, so Amount becomes 1.
                m_trackedDisableds.RemoveRange(0, i);
            }
        }
    }

    /// <summary>
    /// Reset all tracked execution details.
    /// </summary>
    public override void Reset()
    {
        // Clears both stores, so Reset works whichever mode m_time selects.
        m_trackedDisableds.Clear();
        m_disabledCounter = 0;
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
                switch (m_state)
                {
                    case DisabledState.Stunned: controller.OnStunned += OnDisabled; break;
                    case DisabledState.Prone: controller.OnProne += OnDisabled; break;
                    case DisabledState.Frozen: controller.OnFrozen += OnDisabled; break;
                    case DisabledState.Snared: controller.OnSnared += OnDisabled; break;
                    case DisabledState.Exhausted: controller.OnExhausted += OnDisabled; break;
                    // Reached for any DisabledState value not listed, so adding a state needs a
                    // case here and in Revert.
                    default: throw new System.NotSupportedException();
                }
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
                switch (m_state)
                {
                    case DisabledState.Stunned: controller.OnStunned -= OnDisabled; break;
                    case DisabledState.Prone: controller.OnProne -= OnDisabled; break;
                    case DisabledState.Frozen: controller.OnFrozen -= OnDisabled; break;
                    case DisabledState.Snared: controller.OnSnared -= OnDisabled; break;
                    case DisabledState.Exhausted: controller.OnExhausted -= OnDisabled; break;
                    default: throw new System.NotSupportedException();
                }
            }
        }
    }

    /// <summary>
    /// Invoked when a disable is applied.
    /// </summary>
    /// <param name="a_container"></param>
    /// <param name="a_controller"></param>
    private void OnDisabled(ICombatEffectContainer a_container, Controller a_controller)
    {
        // The base class decides through CanTrack whether this container and target count. Tracked
        // is only called for events that were recorded.
        if (CanTrack(a_container, a_controller.Targetable))
        {
            // add event
            if (m_time > 0.0f)
            {
                m_trackedDisableds.Add(new DisabledEvent { Time = Time.time });
            }
            else
            {
                m_disabledCounter++;
            }

            Tracked(a_container, a_controller.Targetable);
        }
    }

    /// <summary>
    /// For debugging.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Includes the window length only in timed mode.
        return m_time > 0.0f ? string.Format("Tracks {0} states over the last {1} seconds", m_state, m_time) : string.Format("Tracks {0} states", m_state);
    }
}
