/*
 * Buff effect that creates a CombatBuffVeteransRing and exposes a stack count, 3 by default, that
 * its text describes as the threshold.
 */
using UnityEngine;

public class CombatEffectBuffVeteransRing : CombatEffectBuff
{
    #region Editor
    [SerializeField] private int m_veteranStacks = 3;
    #endregion

    public int VeteranStacks { get { return m_veteranStacks; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffVeteransRing(this, a_targetController);
    }

    public override string ToString()
    {
        return "After " + m_veteranStacks + " stacks : " + base.ToString();
    }
}
