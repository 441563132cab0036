/*
 * Base for combat effects that watch a stream of events, keep an amount, and tell listeners about
 * each event that passes their filters. Subclasses call CanTrack to test an event against the
 * CombatFilter children found under m_filters, or under this object when m_filters is unset. They
 * then call Tracked to pass the event to every observer. Apply only resets the amount. Observers
 * are keyed by Targetable, so each Targetable holds one combined delegate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class CombatEffectTrack : CombatEffect
{
    /// <summary>
    /// Parent whose child CombatFilter components act as the filters; when it is null, this
    /// effect's own transform is searched instead.
    /// </summary>
    [SerializeField] Transform m_filters = null;

    /// <summary>
    /// Filled on first use and only assigned there, so filters added or removed afterwards are not
    /// picked up.
    /// </summary>
    CombatFilter[] m_cachedFilters;

    public delegate void TrackEventDelegate(ICombatEffectContainer a_container, Targetable a_target, Targetable a_source);

    public class Observer
    {
        public Targetable Targetable;
        public TrackEventDelegate OnTrackEvent;
    }

    List<Observer> m_observers = new List<Observer>();

    //------------------------------------------------------------------------//

    public abstract float Amount { get; }
    public abstract void Reset();

    //------------------------------------------------------------------------//

    CombatFilter[] Filters
    {
        get
        {
            if (m_cachedFilters == null)
            {
                m_cachedFilters = ObjectUtils.GetChildren<CombatFilter>(m_filters != null ? m_filters : transform).ToArray();
            }
            return m_cachedFilters;
        }
    }

    public void AddObserver(Targetable a_targetable, TrackEventDelegate a_onTrackEvent)
    {
        // Reuses the entry for a Targetable that is already registered, so delegates stack on one
        // observer instead of adding duplicate entries.
        Observer observer = m_observers.FirstOrDefault(o => (o.Targetable == a_targetable));
        if (observer == null)
        {
            observer = new Observer() { Targetable = a_targetable };
            m_observers.Add(observer);
        }
        observer.OnTrackEvent += a_onTrackEvent;
    }

    public void RemoveObserver(Targetable a_targetable, TrackEventDelegate a_onTrackEvent)
    {
        Observer observer = m_observers.FirstOrDefault(o => (o.Targetable == a_targetable));
        if (observer != null)
        {
            // The entry stays in the list even after its delegate becomes null; Tracked skips
            // entries like that.
            observer.OnTrackEvent -= a_onTrackEvent;
        }
    }

    protected override void Apply(ApplyContext a_context)
    {
        Reset();
    }

    protected bool CanTrack(ICombatEffectContainer a_container, Targetable a_target)
    {
        return CheckFilters(a_container, a_target);
    }

    protected void Tracked(ICombatEffectContainer a_container, Targetable a_target)
    {
        for (int i = 0; i < m_observers.Count; ++i)
        {
            Observer observer = m_observers[i];
            if (observer.OnTrackEvent != null)
            {
                // Each observer gets its own registered Targetable as the source argument.
                observer.OnTrackEvent(a_container, a_target, observer.Targetable);
            }
        }
    }

    bool CheckFilters(ICombatEffectContainer a_container, Targetable a_target)
    {
        CombatFilter[] filters = Filters;
        // Every filter must pass, and the first failure returns at once; an empty filter set
        // accepts every event.
        foreach (CombatFilter filter in filters)
        {
            if (!filter.DoCheck(a_container, a_target))
            {
                return false;
            }
        }
        return true;
    }
}
