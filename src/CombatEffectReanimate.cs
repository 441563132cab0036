/*
 * Gives a dead target a chance to be reanimated after a delay. The chance is picked by the
 * target's behaviour level, and the target's AIController hooks may adjust both the chance and the
 * delay by reference. A per-instance counter caps successes, and the static DisableReanimate
 * blocks every reanimation while it is above zero.
 */
using UnityEngine;

public class CombatEffectReanimate : CombatEffect
{
    /// <summary>
    /// Indexed by Actor.BehaviourLevel clamped to the array bounds, falling back to index 0 for
    /// non-actors; it needs at least one entry.
    /// </summary>
    [SerializeField]
    private float[] m_reanimateChance;

    [SerializeField]
    private float m_delay;

    /// <summary>
    /// Zero or less means no limit; the limit counts successes by this instance only.
    /// </summary>
    [SerializeField]
    private int m_limit;

    public static int DisableReanimate;

    private int m_counter;

    protected override void Apply(ApplyContext a_context)
    {
        Targetable target = a_context.Target.Targetable;
        if (target != null)
        {
            Destroyable destroyable = target.GetComponent<Destroyable>();
            if (destroyable != null && TestChance(target))
            {
                float delay = m_delay;
                AIController aiController = target.GetComponent<AIController>();
                if (aiController != null)
                {
                    aiController.ModifyReanimateDelay?.Invoke(Container, target, ref delay);
                }
                destroyable.Reanimate(delay);
                m_counter++;
            }
        }
    }

    private bool TestChance(Targetable a_target)
    {
        if (m_limit > 0 && m_counter >= m_limit)
        {
            return false;
        }
        if (DisableReanimate > 0)
        {
            return false;
        }
        int chanceIndex = 0;
        Actor actor = a_target.GetComponent<Actor>();
        if (actor != null)
        {
            chanceIndex = Mathf.Clamp(actor.BehaviourLevel, 0, m_reanimateChance.Length - 1);
        }
        float chance = m_reanimateChance[chanceIndex];
        AIController aiController = a_target.GetComponent<AIController>();
        if (aiController != null)
        {
            aiController.ModifyReanimateChance?.Invoke(Container, a_target, ref chance);
        }
        // A chance of 1 or more always succeeds; 0.25 succeeds when Random.value falls below it,
        // about a quarter of the time.
        if (chance < 1f)
        {
            return chance > Random.value;
        }
        return true;
    }

    public override string ToString()
    {
        return "Reanimates dead target";
    }
}
