/*
 * A single trigger piece of a trail that tracks which targets overlap it and forwards first
 * entries and final exits to its owning CombatProxyTrail. Engage must run before any trigger
 * callback, since those use m_trail. Disengage, reached on timeout, fires the end effects, reports
 * an exit for every target it still holds, unregisters from the trail and destroys itself.
 */
using System.Collections.Generic;

using UnityEngine;

using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;

#pragma warning disable 109

public class CombatProxyTrailSegment : MonoBehaviour
{
    [SerializeField]
    protected Model m_modelPrefab;
    [SerializeField]
    protected EffectSet m_effectSet;
    [SerializeField]
    private float m_timeOut = 3.0f;

    private CombatProxyTrail m_trail = null;

    private Transform m_cachedStartEffect = null;
    private float m_time = 0.0f;
    private Model m_model;

    private List<Targetable> m_targets = new List<Targetable>();

    private void Awake()
    {
        // Model and effect set are both optional; they are set up here before Engage triggers the
        // start effect.
        if (m_modelPrefab)
        {
            m_model = Model.Create(m_modelPrefab, transform);
        }    
        if (m_effectSet)
        {
            m_effectSet.Init();
        }
    }

    private void Update()
    {
        // A timeout of zero disables self-removal.
        if ((m_timeOut > 0.0f) && (Time.time - m_time) > m_timeOut)
        {
            Disengage();
        }
    }

    private void OnTriggerEnter(Collider a_other)
    {
        Targetable target = a_other.GetTargetable();
        if (target != null)
        {
            // A target with several colliders is forwarded only once per segment, which keeps the
            // trail's reference counts in step.
            if (m_targets.Contains(target) == false)
            {
                m_targets.Add(target);
                m_trail.OnEnter(target);
            }
        }
    }

    private void OnTriggerExit(Collider a_other)
    {
        Targetable target = a_other.GetTargetable();
        if (target != null)
        {
            if (m_targets.Contains(target) == true)
            {
                m_targets.Remove(target);
                m_trail.OnExit(target);
            }
        }
    }

    public void Engage(CombatProxyTrail a_trail)
    {
        m_trail = a_trail;
        m_time = Time.time;

        if (m_effectSet)
        {
            m_effectSet.Trigger("start", m_model);
        }
    }

    public void Disengage()
    {
        if (m_effectSet)
        {
            m_effectSet.Trigger("startStop", m_model);
            m_effectSet.Trigger("end", m_model);
        }

        // Without these exits the trail would keep counting targets this segment no longer covers.
        for (int t = 0; t < m_targets.Count; ++t)
        {
            Targetable target = m_targets[t];
            if (target != null)
            {
                m_trail.OnExit(target);
            }
        }

        m_targets.Clear();

        m_trail.RemoveSegment(this);
        m_trail = null;

        ObjectUtils.Destroy(gameObject);
    }
}
