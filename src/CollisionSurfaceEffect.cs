/*
 * On a collision with a layer-0 object, picks the effect with the highest velocity threshold below
 * the impact speed and asks the parent ISurfaceEffects to trigger it at the first contact point.
 * Each instance registers with that parent in Start, and the shared list lets any instance of the
 * same group suppress the whole group for SuppressDuration seconds.
 */
using System.Linq;
using UnityEngine;

public class CollisionSurfaceEffect : MonoBehaviour
{
    private const float SuppressDuration = 1f;

    [SerializeField]
    private EffectInfo[] m_effects;
    [SerializeField]
    private string m_group;

    private ISurfaceEffects m_surfaceEffects;
    private float m_lastTriggeredTime;

    private void Start()
    {
        // Registration requires an ISurfaceEffects on this object or a parent.
        m_surfaceEffects = GetComponentInParent<ISurfaceEffects>();
        m_surfaceEffects.CollisionSurfaceEffects.Add(this);
    }

    private void OnCollisionEnter(Collision a_collision)
    {
        if (a_collision.gameObject.layer != 0)
        {
            return;
        }

        float impactVelocity = a_collision.relativeVelocity.magnitude;

        EffectInfo impactEffect = null;
        // E.g. thresholds 1, 3 and 6 with speed 4 pick 3; at speed exactly 3 the comparison is
        // strict, so 1 is picked; a speed at or below every threshold picks none.
        foreach (EffectInfo effectInfo in m_effects)
        {
            if (effectInfo.Velocity >= impactVelocity)
            {
                continue;
            }
            if (impactEffect == null || impactEffect.Velocity < effectInfo.Velocity)
            {
                impactEffect = effectInfo;
            }
        }

        if (impactEffect != null && m_surfaceEffects != null)
        {
            bool isSuppressed = false;
            // The list includes this instance, so it also suppresses its own repeats.
            foreach (CollisionSurfaceEffect e in m_surfaceEffects.CollisionSurfaceEffects)
            {
                if ((Time.time - e.m_lastTriggeredTime) < SuppressDuration && e.m_group == m_group)
                {
                    isSuppressed = true;
                    break;
                }
            }

            if (!isSuppressed)
            {
                Vector3? pos = null;
                // pos stays null when the collision reports no contacts.
                ContactPoint[] contacts = a_collision.contacts;
                if (contacts.Length > 0)
                {
                    pos = contacts.First().point;
                }

                m_surfaceEffects.Trigger(impactEffect.Effect, pos);
                m_lastTriggeredTime = Time.time;
            }
        }
    }

    [System.Serializable]
    public class EffectInfo
    {
        public float Velocity;
        public string Effect;
    }
}
