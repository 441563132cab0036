/*
 * Buff effect that creates a CombatBuffDisabled and exposes the DisabledState it concerns; its
 * text prefixes the child effects with "While disabled".
 */
using UnityEngine;

public class CombatEffectBuffDisabled : CombatEffectBuff
{
    #region Editor
    [SerializeField] private DisabledState m_state;
    #endregion

    public DisabledState State { get { return m_state; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffDisabled(this, a_targetController);
    }

    public override string ToString()
    {
        return "While disabled : " + base.ToString();
    }
}
