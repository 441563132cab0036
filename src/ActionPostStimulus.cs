/*
 * Base for actions that send one stimulus to one target. Begin picks the first target in
 * CombatManager's list that passes every child CombatFilter; if none passes, the action completes
 * and Begin fails. Each Process posts once the delay has elapsed and completes once StimulusPosted
 * is true, so a subclass's PostStimulus must set that flag or the action never completes. Complete
 * resets the flag, the timer and the target for the next run.
 */
#pragma warning disable 108
using Fentera;
using System;
using System.Linq;
using System.Diagnostics;
using UnityEngine;

public abstract class ActionPostStimulus : Fentera.Action
{
    [SerializeField]
    private float m_delay;

    [SerializeField]
    private Transform m_filters;

    private float m_startTime;

    protected bool StimulusPosted
    {
        get;
        set;
    }

    protected Targetable StimulusTarget
    {
        get;
        private set;
    }

    // Cache off our filters if we can since we call this every frame
    private CombatFilter[] m_cachedFilters;
    /// <summary>
    /// Filters come from children of m_filters, or of this object when unset; they are cached on
    /// first access, so later child changes are not seen.
    /// </summary>
    protected CombatFilter[] Filters
    {
        get
        {
            if (m_cachedFilters == null)
            {
                m_cachedFilters = ObjectUtils.GetChildren<CombatFilter>((m_filters != null) ? m_filters : transform).ToArray();
            }

            return m_cachedFilters;
        }
    }

    /// <summary>
    /// Every filter must pass; with no filters, any target is accepted.
    /// </summary>
    protected virtual bool IsValidTarget(Targetable a_target)
    {
        var filters = Filters; // Cached filters

        foreach (var filter in filters)
        {
            if (!filter.DoCheck(ActorTargetable, a_target)) // Test each filter
            {
                return false;
            }
        }

        return true;
    }

    protected virtual bool CanPostStimulus()
    {
        // With a delay of 0.5 and a start at 10.0, posting happens on the first Process at or
        // after 10.5.
        return (!StimulusPosted && (Time.time - m_startTime) >= m_delay);
    }

    protected virtual bool CanComplete()
    {
        return StimulusPosted;
    }

    /// <summary>
    /// Skips CanPostStimulus, so the delay and the already-posted check are bypassed.
    /// </summary>
    protected void ForcePostStimulus()
    {
        PostStimulus();
    }

    protected abstract void PostStimulus();

    /// <summary>
    /// Returns the first valid target in list order, not the nearest.
    /// </summary>
    protected virtual Targetable FindTarget()
    {
        var targets = CombatManager.Instance.Targets;

        for (int i = 0; i < targets.Count; i++)
        {
            Targetable target = targets[i];

            if (IsValidTarget(target))
            {
                return target;
            }
        }

        return null;
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }
       
        m_startTime = Time.time;
        StimulusTarget = FindTarget();

        if (StimulusTarget == null)
        {
            Complete();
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

        if (CanPostStimulus())
        {
            PostStimulus();
        }

        if (CanComplete())
        {
            Complete();
        }

        return true;
    }

    public override void Complete()
    {
        // Cleared before the base Complete so the next Begin starts from a fresh state.
        StimulusPosted = false;
        m_startTime = 0;
        StimulusTarget = null;

        base.Complete();
    }
}
