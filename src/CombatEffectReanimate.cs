using UnityEngine;

public class CombatEffectReanimate : CombatEffect
{
    [SerializeField]
    private float[] m_reanimateChance;

    [SerializeField]
    private float m_delay;

    [SerializeField]
    private int m_limit;

    public static int DisableReanimate;

    private int m_counter;

    protected override void Apply(ApplyContext a_context)
    {
        Targetable target = a_context.Target.Targetable;
        if (target != null)
        {
            Destroyable component = target.GetComponent<Destroyable>();
            if (component != null && TestChance(target))
            {
                float delay = m_delay;
                AIController component2 = target.GetComponent<AIController>();
                if (component2 != null)
                {
                    component2.ModifyReanimateDelay?.Invoke(Container, target, ref delay);
                }
                component.Reanimate(delay);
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
        int num = 0;
        Actor component = a_target.GetComponent<Actor>();
        if (component != null)
        {
            num = Mathf.Clamp(component.BehaviourLevel, 0, m_reanimateChance.Length - 1);
        }
        float num2 = m_reanimateChance[num];
        AIController component2 = a_target.GetComponent<AIController>();
        if (component2 != null)
        {
            component2.ModifyReanimateChance?.Invoke(Container, a_target, ref num2);
        }
        if (num2 < 1f)
        {
            return num2 > Random.value;
        }
        return true;
    }

    public override string ToString()
    {
        return "Reanimates dead target";
    }
}
