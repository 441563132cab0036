/*
 * Narrows the self ability so that Check passes only when it is off cooldown and a targetable
 * found within m_range, queried with the actor's own Team, has a HealthRatio below
 * m_healthThreshold.
 */
using UnityEngine;

public class ActionSelfBanditKing : ActionSelfAI
{
    [SerializeField]
    private float m_range = 8.0f;
    [SerializeField]
    private float m_healthThreshold = 0.75f;

    public override int CheckCost { get { return 20; } }

    public override bool Check()
    {
        if (!base.Check())
        {
            return false;
        }

        var source = m_targetable;
        var targets = source.EnumerateWithinRadius(m_range, source.Team);
        for (int i = 0; i < targets.size; i++)
        {
            var target = targets[i];
            var destroyable = target.Destroyable;
            // For example, 0.6 is below the default 0.75 and passes; the first match ends the
            // scan.
            if (destroyable != null && destroyable.HealthRatio < m_healthThreshold)
            {
                return true;
            }
        }
        return false;
    }
}
