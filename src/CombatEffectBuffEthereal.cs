/*
 * Buff effect that creates a CombatBuffEthereal and exposes a duration for it.
 */
using UnityEngine;

public class CombatEffectBuffEthereal : CombatEffectBuff
{
    #region Editor
    [SerializeField] private float m_duration;
    #endregion

    public float Duration { get { return m_duration; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffEthereal(this, a_targetController);
    }

    public override string ToString()
    {
        // A duration above 0 adds a time limit to the text; otherwise it reads as lasting until
        // the next attack.
        if (m_duration > 0f)
            return "Ethereal for " + m_duration + "s or until the next attack : " + base.ToString();
        return "Ethereal until the next attack : " + base.ToString();
    }
}
