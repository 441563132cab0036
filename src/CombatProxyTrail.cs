/*
 * Drags a trail behind the moving proxy by dropping trigger segments at fixed spacing, and applies
 * effects to targets standing in any segment. Update places segments along the path walked since
 * the last one, raises a pending disengage on timeout or range, and only disengages once every
 * segment has removed itself through RemoveSegment. Segments report overlaps through OnEnter and
 * OnExit, which keep one reference-counted entry per target across overlapping segments. Effects
 * go on at first entry, or every m_applyInterval seconds when m_applyOnInterval is set, and are
 * reverted on last exit or disengage when m_revertOnExit is set.
 */
using System.Collections.Generic;

using UnityEngine;

using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;

#pragma warning disable 109

public class CombatProxyTrail : CombatProxy
{
    [SerializeField]
    private float m_range = 0.0f;
    [SerializeField]
    private float m_timeOut = 0.0f;
    [SerializeField]
    private float m_interval = 1.0f;
    [SerializeField]
    private bool m_applyOnInterval = false;
    [SerializeField]
    private float m_applyInterval = 1.0f;
    [SerializeField]
    private bool m_revertOnExit = false;
    [SerializeField]
    private CombatProxyTrailSegment m_segmentPrefab = null;
    private Transform m_segmentParent;

    private Vector3 m_lastPosition = Vector3.zero;
    /// <summary>
    /// Path length covered by placed segments, compared against m_range.
    /// </summary>
    private float m_distance = 0.0f;
    private float m_time = 0.0f;

    private List<CombatProxyTrailSegment> m_segments = new List<CombatProxyTrailSegment>();
    private List<ProxyTarget> m_targets = new List<ProxyTarget>();

    private float m_nextApplyTime = 0.0f;

    /// <summary>
    /// Once set, no further segments are placed and Disengage waits until the segment list is
    /// empty.
    /// </summary>
    private bool m_pendingDisengage = false;

    private void Update()
    {
        if ((m_timeOut > 0.0f) && (Time.time - m_time) > m_timeOut)
        {
            m_pendingDisengage = true;
        }

        if ((m_range > 0.0f) && (m_distance > m_range))
        {
            m_pendingDisengage = true;
        }

        if ((m_pendingDisengage == true) && (m_segments.Count == 0))
        {
            Disengage();
        }
        else if (m_pendingDisengage == false)
        {
            Vector3 positon = transform.position - m_lastPosition;
            float distance = positon.magnitude;

            if (distance > 0.0f)
            {
                positon /= distance;

                // Steps forward only in whole intervals and keeps the remainder: with m_interval 1
                // and a move of 2.0, one segment is dropped and 1.0 carries over to the next
                // frame, because the test is strict.
                while (distance > m_interval)
                {
                    m_lastPosition += positon * m_interval;
                    m_distance += m_interval;
                    distance -= m_interval;

                    // Segments go under a separate root object made in OnEngage, so they stay
                    // where dropped as the proxy moves on.
                    CombatProxyTrailSegment proxySegment = ObjectUtils.Instantiate(m_segmentPrefab, m_segmentParent, m_lastPosition, Quaternion.LookRotation(positon), true);
                    proxySegment.gameObject.SetLayerRecursively(0, gameObject.layer);
                    proxySegment.Engage(this);

                    m_segments.Add(proxySegment);
                }
            }
        }

        if ((m_applyOnInterval == true) && (Time.time > m_nextApplyTime))
        {
            m_nextApplyTime = Time.time + m_applyInterval;

            // Reapplies to every tracked target that still exists and stores the newest effect
            // mask for a later revert.
            for (int t = 0; t < m_targets.Count; ++t)
            {
                ProxyTarget target = m_targets[t];
                if (target.Targetable)
                {
                    target.EffectMask = ApplyEffects(new CombatTarget(target.Targetable), transform);
                    m_targets[t] = target;
                }
            }
        }
    }

    public void OnEnter(Targetable a_target)
    {
        if (IsTarget(a_target) == true)
        {
            int targetIndex = GetTargetIndex(a_target);
            if (targetIndex == -1)
            {
                // With interval application the first entry applies nothing and records mask 0;
                // the Update loop applies effects later.
                int effectMask = 0;
                if (m_applyOnInterval == false)
                {
                    effectMask = ApplyEffects(new CombatTarget(a_target), transform);
                }

                m_targets.Add(new ProxyTarget(a_target, effectMask));
            }
            else
            {
                ProxyTarget target = m_targets[targetIndex];
                // Another overlapping segment already holds this target, so only the reference
                // count rises.
                m_targets[targetIndex] = new ProxyTarget { Targetable = target.Targetable, EffectMask = target.EffectMask, ReferenceCount = (target.ReferenceCount + 1) };
            }
        }
    }

    public void OnExit(Targetable a_target)
    {
        int targetIndex = GetTargetIndex(a_target);
        if (targetIndex != -1)
        {
            ProxyTarget target = m_targets[targetIndex];
            // A count of one means the last segment holding this target is leaving.
            if (target.ReferenceCount == 1)
            {
                m_targets.RemoveAt(targetIndex);
                if (m_revertOnExit == true)
                {
                    RevertEffects(new CombatTarget(a_target), target.EffectMask);
                }
            }
            else
            {
                m_targets[targetIndex] = new ProxyTarget { Targetable = target.Targetable, EffectMask = target.EffectMask, ReferenceCount = (target.ReferenceCount - 1) };
            }
        }
    }

    public void RemoveSegment(CombatProxyTrailSegment a_segment)
    {
        m_segments.Remove(a_segment);
    }

    protected override void OnEngage()
    {
        m_lastPosition = transform.position;
        m_time = Time.time;

        m_nextApplyTime = Time.time + m_applyInterval;

        GameObject segmentParent = new GameObject(name + "_SegmentParent");
        m_segmentParent = segmentParent.transform;
    }

    protected override void OnDisengage()
    {
        if (m_revertOnExit == true)
        {
            for (int t = 0; t < m_targets.Count; ++t)
            {
                ProxyTarget target = m_targets[t];            
                if (target.Targetable)
                {
                    RevertEffects(new CombatTarget(target.Targetable), target.EffectMask);
                }
            }
        }
        m_targets.Clear();

        // Destroying the root also destroys any segments still under it.
        ObjectUtils.Destroy(m_segmentParent.gameObject);
        m_segmentParent = null;
    }

    private int GetTargetIndex(Targetable a_target)
    {
        for (int i = 0; i < m_targets.Count; ++i)
        {
            if (m_targets[i].Targetable == a_target)
            {
                return i;
            }
        }

        return -1;
    }
}
