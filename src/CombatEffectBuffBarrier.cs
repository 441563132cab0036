/*
 * Buff effect that creates a CombatBuffBarrier and exposes a barrier amount and a duration for it.
 */
using UnityEngine;

public class CombatEffectBuffBarrier : CombatEffectBuff
{
    #region Editor
    [SerializeField] private float m_amount = 0f;
    [SerializeField] private float m_duration = 0f;
    #endregion

    public float Amount { get { return m_amount; } }
    public float Duration { get { return m_duration; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffBarrier(this, a_targetController);
    }

    public override string ToString()
    {
        // A duration of 0 or less is described with no time limit.
        if (m_duration > 0f)
            return "Block " + m_amount + " damage for " + m_duration + "s : " + base.ToString();
        return "Block " + m_amount + " damage : " + base.ToString();
    }
}
