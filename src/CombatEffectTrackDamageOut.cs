/*
 * Sums the damage dealt by the target's Controller while this effect is applied and exposes the
 * total as Amount. Apply and Revert subscribe to and unsubscribe from Controller.OnDamaged. Each
 * hit that passes the base filters is recorded and forwarded to observers through Tracked. When
 * m_time is above zero, hits are time-stamped and Update drops those older than the window.
 * Otherwise they add to a running counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatEffectTrackDamageOut : CombatEffectTrack
{
    // Note: Currenty this only handles Controller tracking, but can easily
    // support Destroyable tracking if need be.
    //------------------------------------------------------------------------//

    [SerializeField] float m_time = 0.0f;

    /// <summary>
    /// Running total, used only when m_time is zero or less; unlike the incoming-damage track, it
    /// is not clamped.
    /// </summary>
    float m_damageCounter = 0.0f;

    struct DamageEvent
    {
        public float Time;
        public float Amount;
    }

    /// <summary>
    /// Hits inside the window, appended in arrival order, so the oldest is always at index 0.
    /// </summary>
    List<DamageEvent> m_trackedDamage = new List<DamageEvent>();

    //------------------------------------------------------------------------//

    public override float Amount
    {
        get
        {
            // Sums whatever Update left after its last trim, so entries that expired since then
            // still count until Update runs again.
            if (m_time > 0.0f)
            {
                float val = 0.0f;
                for (int i = 0; i < m_trackedDamage.Count; ++i)
                {
                    val += m_trackedDamage[i].Amount;
                }
                return val;
            }
            return m_damageCounter;
        }
    }
    //------------------------------------------------------------------------//

    void Update()
    {
        if (m_time > 0.0f)
        {
            // Events stamped at or before this cutoff have expired. For example, m_time 3 at
            // Time.time 10 drops everything stamped 7 or earlier.
            float time = Time.time - m_time;
            int i = 0;
            for (i = 0; i < m_trackedDamage.Count; ++i)
            {
                if (m_trackedDamage[i].Time > time)
                {
                    break;
                }
            }
            // Removing from the front clears all expired events in one call.
            if (i > 0)
            {
                m_trackedDamage.RemoveRange(0, i);
            }
        }
    }

    public override void Reset()
    {
        m_trackedDamage.Clear();
        m_damageCounter = 0.0f;
    }

    //------------------------------------------------------------------------//

    protected override void Apply(ApplyContext a_context)
    {
        // Does not call base.Apply, so the amount is not reset when the effect is applied.
        if (a_context.Target.Targetable != null)
        {
            Controller controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                controller.OnDamaged += OnDamaged;
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                controller.OnDamaged -= OnDamaged;
            }
        }
    }
    
    /// <summary>
    /// The Targetable given to the filters comes from the Destroyable passed with the hit, not from
    /// the Controller.
    /// </summary>
    void OnDamaged(Destroyable.Damage a_damage, Destroyable a_destroyable)
    {
        // Note that if you wish to track another kind of Targetable, consider adding in
        // another type of Track that checks for that kind.
        ICombatEffectContainer container = a_damage.Container;
        Targetable targetable = a_destroyable.GetComponent<Targetable>();
        OnEvent(container, targetable, a_damage.Amount);
    }

    void OnEvent(ICombatEffectContainer a_container, Targetable a_targetable, float a_amount)
    {
        if (CanTrack(a_container, a_targetable))
        {
            if (m_time > 0.0f)
            {
                m_trackedDamage.Add(new DamageEvent() { Time = Time.time, Amount = a_amount});
            }
            else
            {
                // Plain addition with no clamp, so a negative amount lowers the total.
                m_damageCounter += a_amount;
            }
            Tracked(a_container, a_targetable);
        }
    }

    public override string ToString()
    {
        if (m_time > 0.0f)
        {
            return string.Format("Tracks outgoing damage over the last {0} seconds", m_time);
        }
        return string.Format("Tracks outgoing damage");
    }
}
