/*
 * Buff effect that creates a CombatBuffMage and exposes an interval and a delay after hit, both 5
 * seconds by default.
 */
using UnityEngine;

public class CombatEffectBuffMage : CombatEffectBuff
{
    #region Editor
    [SerializeField] private float m_interval = 5f;
    [SerializeField] private float m_delayAfterHit = 5f;
    #endregion    

    public float Interval { get { return m_interval; } }
    public float DelayAfterHit { get { return m_delayAfterHit; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffMage(this, a_targetController);
    }

    public override string ToString()
    {
        return "Mage : " + base.ToString();
    }
}
