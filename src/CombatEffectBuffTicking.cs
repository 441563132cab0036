/*
 * Buff effect that creates a CombatBuffTicking and exposes a tick count, an initial delay and an
 * interval, which default to 0, 0 and 1 second.
 */
using UnityEngine;

public class CombatEffectBuffTicking : CombatEffectBuff
{
    #region Editor
    [SerializeField] private int m_ticks = 0;
    [SerializeField] private float m_initalDelay = 0;
    [SerializeField] private float m_interval = 1f;
    #endregion

    public float Interval { get { return m_interval; } }
    public float Ticks { get { return m_ticks; } }
    public float InitalDelay { get { return m_initalDelay; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffTicking(this, a_targetController);
    }

    public override string ToString()
    {
        // For example, an interval of 1 and 3 ticks reads "Every 1s (x3) : " followed by the child
        // effects.
        return "Every " + m_interval + "s (x" + Ticks + ") : " + base.ToString();
    }
}
