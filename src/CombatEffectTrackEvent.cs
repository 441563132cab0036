using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks the amount of events applied to targets.
/// </summary>
public class CombatEffectTrackEvent : CombatEffectTrack
{
    /// <summary>
    /// Window length in seconds. Above zero, Amount counts matching events from the last m_time
    /// seconds; at zero or below it counts all of them since the last Reset.
    /// </summary>
    [SerializeField]
    private float m_time = 0.0f;
    [SerializeField]
    private string m_event;

    private struct Event
    {
        public float Time;
    }

    private int m_eventCounter = 0;
    private List<Event> m_trackedEvents = new List<Event>();

    /// <summary>
    /// Gets the amount of events tracked.
    /// </summary>
    public override float Amount { get { return m_time > 0.0f ? m_trackedEvents.Count : m_eventCounter; } }

    /// <summary>
    /// Applies the effect component.
    /// </summary>
    private void Update()
    {
        // The list is in time order, so pruning stops at the first event newer than the cutoff. An
        // event exactly m_time old is removed.
        if (m_time > 0.0f)
        {
            // remove events that are too old
            float min = Time.time - m_time;

            int i = 0;
            for (i = 0; i < m_trackedEvents.Count; ++i)
            {
                if (m_trackedEvents[i].Time > min)
                {
                    break;
                }
            }

            if (i > 0)
            {
                m_trackedEvents.RemoveRange(0, i);
            }
        }
    }

    /// <summary>
    /// Reset all tracked execution details.
    /// </summary>
    public override void Reset()
    {
        m_trackedEvents.Clear();
        m_eventCounter = 0;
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
                // A second Apply without a Revert subscribes again, so each matching event would
                // count twice.
                controller.OnCombatEvent += OnEvent;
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
                controller.OnCombatEvent -= OnEvent;
            }
        }
    }

    /// <summary>
    /// Invoked when a combat event is raised.
    /// </summary>
    /// <param name="a_container"></param>
    /// <param name="a_controller"></param>
    /// <param name="a_event"></param>
    private void OnEvent(ICombatEffectContainer a_container, Controller a_controller, string a_event)
    {
        // The name match is checked first, so other events never reach CanTrack. Tracked runs only
        // when both checks pass.
        if (m_event == a_event && CanTrack(a_container, a_controller.Targetable))
        {
            // add event
            if (m_time > 0.0f)
            {
                m_trackedEvents.Add(new Event { Time = Time.time });
            }
            else
            {
                m_eventCounter++;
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
        return m_time > 0.0f ? string.Format("Tracks {0} events over the last {1} seconds", m_event, m_time) : string.Format("Tracks {0} events", m_event);
    }
}
