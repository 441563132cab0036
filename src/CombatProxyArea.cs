/*
 * Runs an area of effect from trigger colliders. Targetables entering the collider become
 * candidates, and those also inside the inner-radius and cone limits get the proxy's effects; the
 * returned masks are kept so the effects can be reverted on exit or expiry. Update works in a
 * fixed order: activation after a delay, timeout or pending disengage leading to Expire, a refresh
 * of area targets, interval re-application, proximity-mine detonation and collider growth. After
 * Expire the area takes no new targets and waits for CanCompleteExpiration and its particles and
 * audio before Disengage.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(Rigidbody))]
public class CombatProxyArea : CombatProxy
{
    [SerializeField] private GameObject[] m_deactivateAfterDelay;
    [SerializeField] private GameObject[] m_deactivateOnExpire;
    [SerializeField] private GameObject[] m_positionAtTargetOnEngage;
    [SerializeField] private GameObject[] m_positionAtOriginOnEngage;

    [SerializeField] private float m_innerRadius;
    [SerializeField] private float m_angle = 360.0f;
    [SerializeField] private float m_timeOut = 10.0f;
    [SerializeField] private float m_activationDelay = 0.0f;
    [SerializeField] private float m_growTime = 0.0f;
    /// <summary>
    /// Seconds between a mine being tripped and detonating. The default -1 puts the detonation time
    /// in the past, so it fires on the next Update.
    /// </summary>
    [SerializeField] private float m_proximityDelay = -1.0f;

    [SerializeField] private bool m_applyOnInterval;
    [SerializeField] private bool m_applyIntervalInstantly;
    [SerializeField] private float m_applyInterval = 1.0f;
    [SerializeField] private bool m_isProximityMine;

    [SerializeField] private bool m_revertOnExit;
    [SerializeField] private bool m_placeOnGround;
    [SerializeField] private bool m_clearRotation;
    [SerializeField] private bool m_expireIfOffNavMesh;

    private float m_time;
    private float m_nextApplyTime;
    /// <summary>
    /// Detonation time of an armed mine, null while unarmed or after detonation. While it is set,
    /// the timeout check is skipped.
    /// </summary>
    private float? m_proximityTime;
    /// <summary>
    /// Full sphere radius captured on the first engage; growth scales the collider from it.
    /// </summary>
    private float m_colliderSize;
    private bool m_pendingDisengage;
    private bool m_isExpiring;
    private bool m_hasActivated;
    /// <summary>
    /// Targets that entered during the activation delay. Activate passes them to OnEnter.
    /// </summary>
    private List<Targetable> m_delayedActivationTargets = new List<Targetable>();
    /// <summary>
    /// Targetables inside the trigger collider that passed IsTarget. m_areaTargets is the subset
    /// also inside the radius and angle limits, stored with their effect masks.
    /// </summary>
    private List<Targetable> m_targets = new List<Targetable>();
    private List<ProxyTarget> m_areaTargets = new List<ProxyTarget>();

    private static List<CombatProxyArea> m_allAreas = new List<CombatProxyArea>();

    protected bool IsExpiring => m_isExpiring;
    public static List<CombatProxyArea> AllAreas => m_allAreas;
    public int NumberOfTargets => m_areaTargets.Count;

    private void OnDestroy()
    {
        m_allAreas.Remove(this);
    }

    protected virtual void Update()
    {
        if (m_isExpiring)
        {
            // Check if all EffectController particles and audio have disappeared
            if (CanCompleteExpiration() && !this.IsAlive() && !this.IsAudioAlive())
            {
                Disengage();
                return;
            }
        }
        else
        {
            if (!ActivationDelayed())
            {
                Activate();
            }

            if (!m_proximityTime.HasValue)
            {
                // Example: m_timeOut 10 expires the area 10 seconds after engage. A detonated mine
                // sets m_pendingDisengage and expires on the following frame.
                if ((m_pendingDisengage) || (m_timeOut > 0.0f && Time.time - m_time > m_timeOut))
                {
                    Expire();
                    return;
                }
            }

            UpdateAreaTargets();

            if (m_applyOnInterval && Time.time > m_nextApplyTime)
            {
                m_nextApplyTime = Time.time + m_applyInterval;
                TriggerIntervalEffect();

                for (int i = 0; i < m_areaTargets.Count; i++)
                {
                    ProxyTarget target = m_areaTargets[i];
                    if (target.Targetable)
                    {
                        // Each tick overwrites the stored mask, so a later revert uses only the
                        // latest tick's mask; the updated entry is stored back at index i.
                        target.EffectMask = ApplyEffects(new CombatTarget(target.Targetable), transform);
                        m_areaTargets[i] = target;
                    }
                }
            }

            if (m_proximityTime.HasValue && m_proximityTime.Value <= Time.time)
            {
                m_proximityTime = null;
                m_pendingDisengage = true;
                // Detonation applies effects once at the area's own position rather than to each
                // entered target.
                ApplyEffects(new CombatTarget(Targetable, transform.position), transform);
            }

            if (m_growTime > 0.0f)
            {
                // Example: m_growTime 2 with 1 second since engage gives progress 0.5, half the
                // captured radius; past 2 seconds it stays at 1.
                float progress = Mathf.Clamp01((Time.time - m_time) / m_growTime);
                SetGrowProgress(progress);
            }
        }
    }

    private void SetStartingTransform()
    {
        if (m_placeOnGround)
        {
            RaycastHit hitInfo;            
            // Layer mask 1 limits the downward ray to layer 0; with no hit, the position is left
            // unchanged.
            if (Physics.Raycast(transform.position, Vector3.down, out hitInfo, float.MaxValue, 1))
            {
                transform.position = hitInfo.point;
            }
        }
        
        if (m_clearRotation)
        {
            transform.rotation = Quaternion.identity;
        }
    }

    private bool NavMeshInvalid
    {
        get
        {
            // Check if we need to disengage due to being off the NavMesh
            if (!m_expireIfOffNavMesh)
                return false;

            NavMeshHit navHit;
            // Any NavMesh point within 0.5 units counts as being on the mesh.
            if (NavMesh.SamplePosition(transform.position, out navHit, 0.5f, NavMesh.AllAreas))
                return false;

            return true;
        }
    }

    private void OnTriggerEnter(Collider a_other)
    {
        Targetable targetable = TargetUtils.GetTargetable(a_other);
        if (targetable != null)
        {
            if (!ActivationDelayed())
            {
                OnEnter(targetable);
            }
            else
            {
                // Queued rather than entered so effects wait for activation; OnTriggerExit drops
                // the target from the queue if it leaves first.
                m_delayedActivationTargets.Add(targetable);
            }
        }
    }

    private void OnTriggerExit(Collider a_other)
    {
        Targetable targetable = TargetUtils.GetTargetable(a_other);
        if (targetable != null)
        {
            OnExit(targetable);
            m_delayedActivationTargets.Remove(targetable);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.matrix = Matrix4x4.identity;
        Gizmos.color = Color.yellow;

        if (m_innerRadius > 0.0f)
        {
            Gizmos.DrawWireSphere(transform.position, m_innerRadius);
        }

        if (m_angle < 360.0f)
        {
            float radius = 0.0f;
            // Cone edges are drawn only for a sphere collider, using its radius as their length.
            if (GetComponent<Collider>() != null && GetComponent<Collider>() is SphereCollider)
            {
                radius = (GetComponent<Collider>() as SphereCollider).radius;
            }

            if (radius > 0.0f)
            {
                Vector3 left = transform.position + (Quaternion.Euler(0.0f, -m_angle * 0.5f, 0.0f) * transform.forward) * radius;
                Vector3 right = transform.position + (Quaternion.Euler(0.0f, m_angle * 0.5f, 0.0f) * transform.forward) * radius;
                Gizmos.DrawLine(transform.position, left);
                Gizmos.DrawLine(transform.position, right);
            }
        }
    }

    protected virtual bool CanCompleteExpiration()
    {
        return m_isExpiring;
    }

    protected virtual bool ActivationDelayed()
    {
        // Example: m_activationDelay 1.5 delays until 1.5 seconds after engage. Zero never delays,
        // and once activated the result stays false.
        return !m_hasActivated && m_activationDelay > 0.0f && Time.time - m_time < m_activationDelay;
    }

    private void Activate()
    {
        if (!m_hasActivated)
        {
            // Placement and the NavMesh check run at activation, not at engage. If the check
            // fails, the area expires unactivated, and Update's expiring branch keeps Activate
            // from running again.
            SetStartingTransform();

            if (NavMeshInvalid)
            {
                Expire();
                return;
            }

            m_hasActivated = true;
            foreach (GameObject go in m_deactivateAfterDelay)
            {
                go.SetActive(false);
            }

            TriggerActivateEffect();

            foreach (Targetable target in m_delayedActivationTargets)
            {
                OnEnter(target);
            }
            m_delayedActivationTargets.Clear();
        }
    }

    protected override void OnEngage()
    {
        m_time = Time.time;
        // Example: delay 1 and interval 2 put the first tick 3 seconds after engage, or 1 second
        // with m_applyIntervalInstantly.
        m_nextApplyTime = Time.time + m_activationDelay + (!m_applyIntervalInstantly ? m_applyInterval : 0.0f);

        if (m_growTime > 0.0f)
        {
            SphereCollider sphere = GetComponent<Collider>() as SphereCollider;
            // The radius is captured only once because SetGrowProgress shrinks this same collider;
            // a later engage would otherwise read a shrunken value.
            if (sphere != null && m_colliderSize <= 0.0f)
            {
                m_colliderSize = sphere.radius;
            }

            SetGrowProgress(0.0f);
        }

        m_allAreas.Add(this);

        Vector3 targetPosition = Target.Position;
        if (Target.Targetable != null)
        {
            targetPosition = Target.Targetable.AimTransform.position;
        }

        foreach (GameObject go in m_positionAtTargetOnEngage)
        {
            go.transform.position = targetPosition;
        }

        Vector3 originPosition = Origin.position;
        foreach (GameObject go in m_positionAtOriginOnEngage)
        {
            go.transform.position = originPosition;
        }
    }

    protected override void OnDisengage()
    {
        // The resets below let a later OnEngage start with no leftover targets, queue or mine
        // state.
        if (!m_isExpiring)
        {
            Expire();
        }

        m_delayedActivationTargets.Clear();
        m_targets.Clear();
        m_areaTargets.Clear();
        m_proximityTime = null;
        m_pendingDisengage = false;
        m_isExpiring = false;
        m_hasActivated = false;

        m_allAreas.Remove(this);
    }

    private void OnEnter(Targetable a_target)
    {
        if (IsTarget(a_target))
        {
            if (m_isProximityMine)
            {
                // The mine arms only on the first valid entry, and m_pendingDisengage blocks
                // re-arming after detonation. Mine entries never go into m_targets.
                if (m_proximityTime == null && !m_pendingDisengage)
                {
                    m_proximityTime = Time.time + m_proximityDelay;
                }
            }
            else
            {
                m_targets.Add(a_target);

                UpdateAreaTarget(a_target);
            }
        }
    }

    private void OnExit(Targetable a_target)
    {
        m_targets.Remove(a_target);

        int index = GetAreaTargetIndex(a_target);
        if (index != -1)
        {
            ProxyTarget target = m_areaTargets[index];
            m_areaTargets.RemoveAt(index);

            if (m_revertOnExit)
            {
                // Without m_revertOnExit, applied effects stay on a target after it leaves.
                RevertEffects(new CombatTarget(a_target), target.EffectMask);
            }
        }
    }

    private bool IsTarget(Targetable a_target)
    {
        if (m_isExpiring)
        {
            return false;
        }

        // Don't check if already a target        
        if (m_targets.Contains(a_target))
        {
            return false;
        }

        // This private method hides the base IsTarget inside this class, so every check here adds
        // the expiring and duplicate rules to the base rules.
        return base.IsTarget(a_target);
    }

    private bool IsInArea(Targetable a_target)
    {
        // Inner radius check
        Vector3 targetPosition = a_target.AimTransform.position;
        Vector3 direction = targetPosition - transform.position;
        // Height is dropped so the radius and angle checks work in the horizontal plane.
        direction.y = 0.0f;

        float distance = direction.magnitude;
        // Example: an inner radius of 2 excludes a target 1.5 units away, which makes the area a
        // ring.
        if (distance < m_innerRadius)
        {
            return false;
        }

        // Angle check, only if the targetable is outside the standard radius
        if (distance > a_target.Radius)
        {
            // A target whose own radius reaches the centre passes whatever its direction. Example:
            // m_angle 90 accepts up to 45 degrees either side of forward.
            float angle = MathUtils.QuickAngle(transform.forward, direction.normalized);
            if (angle > m_angle * 0.5f)
            {
                return false;
            }
        }
        
        return true;
    }

    private void UpdateAreaTargets()
    {
        for (int i = 0; i < m_targets.Count; i++)
        {
            Targetable target = m_targets[i];
            // Destroyed targets are skipped. Re-checking each frame lets moving targets, or a
            // turning area, cross the limits while still inside the collider.
            if (target)
            {
                UpdateAreaTarget(target);
            }
        }
    }

    private void UpdateAreaTarget(Targetable a_target)
    {
        // Enter/exit area
        int areaTargetIndex = GetAreaTargetIndex(a_target);
        if (IsInArea(a_target))
        {
            if (areaTargetIndex == -1)
            {
                int effectMask = 0;
                // In interval mode the entry starts with mask 0 and gets effects on the next tick.
                if (!m_applyOnInterval)
                {
                    effectMask = ApplyEffects(new CombatTarget(a_target), transform);
                }

                m_areaTargets.Add(new ProxyTarget(a_target, effectMask));
            }
        }
        else if (areaTargetIndex != -1)
        {
            ProxyTarget target = m_areaTargets[areaTargetIndex];
            m_areaTargets.RemoveAt(areaTargetIndex);

            if (m_revertOnExit)
            {
                RevertEffects(new CombatTarget(a_target), target.EffectMask);
            }
        }
    }

    private int GetAreaTargetIndex(Targetable a_target)
    {
        for (int i = 0; i < m_areaTargets.Count; i++)
        {
            if (m_areaTargets[i].Targetable == a_target)
            {
                return i;
            }
        }

        return -1;
    }

    private void SetGrowProgress(float a_progress)
    {
        SphereCollider sphere = GetComponent<Collider>() as SphereCollider;
        if (sphere != null)
        {
            sphere.radius = m_colliderSize * a_progress;
        }
    }

    protected void Expire()
    {
        foreach (GameObject go in m_deactivateOnExpire)
        {
            go.SetActive(false);
        }

        // Area targets are cleared only when they were reverted; otherwise they keep their entries
        // until OnDisengage.
        if (m_revertOnExit)
        {
            for (int i = 0; i < m_areaTargets.Count; i++)
            {
                ProxyTarget target = m_areaTargets[i];
                if (target.Targetable)
                {
                    RevertEffects(new CombatTarget(target.Targetable), target.EffectMask);
                }
            }
            m_areaTargets.Clear();
        }

        m_isExpiring = true;
        this.Stop();
        TriggerStopEffect();
    }

    private void TriggerActivateEffect()
    {
        if (m_effectSet)
        {
            m_effectSet.Trigger("activate", m_model, null, EffectController.EffectChannel.None);
        }
    }

    private void TriggerIntervalEffect()
    {
        if (m_effectSet)
        {
            m_effectSet.Trigger("interval", m_model, null, EffectController.EffectChannel.None);
        }
    }
}
