/*
 * Buff effect that creates a CombatBuffNonCombatant and exposes a duration for it.
 */
using UnityEngine;

public class CombatEffectBuffNonCombatant : CombatEffectBuff
{
    #region Editor
    [SerializeField] private float m_duration;
    #endregion

    public float Duration { get { return m_duration; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffNonCombatant(this, a_targetController);
    }

    public override string ToString()
    {
        // A duration above 0 adds a time limit to the text; otherwise it reads as lasting until
        // involved in combat.
        if (m_duration > 0f)
            return "For " + m_duration + "s or until involved in combat : " + base.ToString();
        return "Until involved in combat : " + base.ToString();
    }
}
