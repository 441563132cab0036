/*
 * Buff effect that creates a CombatBuffHuntersBlade and exposes a configured array of node names
 * for it. Its text is fixed and does not list any child effects.
 */
using UnityEngine;

public class CombatEffectBuffHuntersBlade : CombatEffectBuff
{
    #region Editor
    [SerializeField] private string[] m_multiNodes = null;
    #endregion

    public string[] MultiNodes { get { return m_multiNodes; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffHuntersBlade(this, a_targetController);
    }

    public override string ToString()
    {
        return "Hunter's Blade Highlight";
    }
}
