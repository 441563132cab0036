using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks the amount of reflects done by target.
/// </summary>
public class CombatEffectTrackReflected : CombatEffectTrack
{
    /// <summary>
    /// Window length in seconds. Above zero, Amount counts reflects from the last m_time seconds;
    /// at zero or below it counts reflects since the last Reset.
    /// </summary>
    [SerializeField]
    private float m_time = 0.0f;

    private struct ReflectEvent
    {
        public float Time;
    }

    private int m_reflectCounter = 0;
    private List<ReflectEvent> m_trackedReflects = new List<ReflectEvent>();

    /// <summary>
    /// Gets the amount of reflect tracked.
    /// </summary>
    public override float Amount { get { return m_time > 0.0f ? m_trackedReflects.Count : m_reflectCounter; } }

    /// <summary>
    /// Applies the effect component.
    /// </summary>
    private void Update()
    {
        // The list is in time order, so pruning stops at the first reflect newer than the cutoff.
        // A reflect exactly m_time old is removed.
        if (m_time > 0.0f)
        {
            // remove reflects that are too old
            float min = Time.time - m_time;

            int i = 0;
            for (i = 0; i < m_trackedReflects.Count; ++i)
            {
                if (m_trackedReflects[i].Time > min)
                {
                    break;
                }
            }

            if (i > 0)
            {
                m_trackedReflects.RemoveRange(0, i);
            }
        }
    }

    /// <summary>
    /// Reset all tracked execution details.
    /// </summary>
    public override void Reset()
    {
        m_trackedReflects.Clear();
        m_reflectCounter = 0;
    }

    /// <summary>
    /// Apply the effect
    /// </summary>
    /// <param name="a_context"></param>
    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            // Only targets with a PlayerController are subscribed. Targets without one are skipped
            // without error and never tracked.
            PlayerController controller = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (controller != null)
            {
                controller.OnReflected += OnReflected;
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
            PlayerController controller = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (controller != null)
            {
                // This mirrors Apply. Without it the PlayerController keeps calling this tracker
                // after the effect ends.
                controller.OnReflected -= OnReflected;
            }
        }
    }

    /// <summary>
    /// Invoked when a reflect is done.
    /// </summary>
    /// <param name="a_container"></param>
    /// <param name="a_target"></param>
    private void OnReflected(ICombatEffectContainer a_container, Targetable a_target)
    {
        if (CanTrack(a_container, a_target))
        {
            // add event
            if (m_time > 0.0f)
            {
                m_trackedReflects.Add(new ReflectEvent { Time = Time.time });
            }
            else
            {
                m_reflectCounter++;
            }

            Tracked(a_container, a_target);
        }
    }

    /// <summary>
    /// For debugging.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return m_time > 0.0f ? string.Format("Tracks reflects over the last {0} seconds", m_time) : string.Format("Tracks reflects");
    }
}
