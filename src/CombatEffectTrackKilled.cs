using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks the amount of kills done to targets.
/// </summary>
public class CombatEffectTrackKilled : CombatEffectTrack
{
    /// <summary>
    /// Window length in seconds. Above zero, Amount counts kills from the last m_time seconds; at
    /// zero or below it counts kills since the last Reset.
    /// </summary>
    [SerializeField]
    private float m_time = 0.0f;

    private struct KillEvent
    {
        public float Time;
    }

    private int m_killCounter = 0;
    private List<KillEvent> m_trackedKills = new List<KillEvent>();

    /// <summary>
    /// Gets the amount of kill tracked.
    /// </summary>
    public override float Amount { get { return m_time > 0.0f ? m_trackedKills.Count : m_killCounter; } }

    /// <summary>
    /// Applies the effect component.
    /// </summary>
    private void Update()
    {
        // The list is in time order, so stale kills are all at the front. A kill exactly m_time
        // old is removed.
        if (m_time > 0.0f)
        {
            // remove kills that are too old
            float min = Time.time - m_time;

            int i = 0;
            for (i = 0; i < m_trackedKills.Count; ++i)
            {
                if (m_trackedKills[i].Time > min)
                {
                    break;
                }
            }

            if (i > 0)
            {
                m_trackedKills.RemoveRange(0, i);
            }
        }
    }

    /// <summary>
    /// Reset all tracked execution details.
    /// </summary>
    public override void Reset()
    {
        m_trackedKills.Clear();
        m_killCounter = 0;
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
                // A second Apply without a Revert subscribes again, so each kill would count
                // twice.
                controller.OnKilled += OnKilled;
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
                controller.OnKilled -= OnKilled;
            }
        }
    }

    /// <summary>
    /// Invoked when a kill is done.
    /// </summary>
    /// <param name="a_container"></param>
    /// <param name="a_destroyable"></param>
    private void OnKilled(ICombatEffectContainer a_container, Destroyable a_destroyable)
    {
        // GetComponent returns null when the destroyed object has no Targetable. That null is
        // passed on to CanTrack and Tracked as is.
        var targetable = a_destroyable.GetComponent<Targetable>();
        if (CanTrack(a_container, targetable))
        {
            // add event
            if (m_time > 0.0f)
            {
                m_trackedKills.Add(new KillEvent { Time = Time.time });
            }
            else
            {
                m_killCounter++;
            }

            Tracked(a_container, targetable);
        }
    }

    /// <summary>
    /// For debugging.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return m_time > 0.0f ? string.Format("Tracks kills over the last {0} seconds", m_time) : string.Format("Tracks kills");
    }
}
