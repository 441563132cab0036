/*
 * Buff effect that creates a CombatBuffScarabGrasp and exposes a range, a duration and the name of
 * an event for when the duration elapses.
 */
using UnityEngine;

public class CombatEffectBuffScarabGrasp : CombatEffectBuff
{
    #region Editor
    [SerializeField] private float m_range = 0f;
    [SerializeField] private float m_duration = 0f;
    [SerializeField] private string m_elapseEvent;
    #endregion

    public float Range { get { return m_range; } }
    public float Duration { get { return m_duration; } }
    public string ElapseEvent { get { return m_elapseEvent; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffScarabGrasp(this, a_targetController);
    }

    public override string ToString()
    {
        // The duration appears in the text even when it is 0.
        return "Scarab Grasp for " + m_duration + "s : " + base.ToString();
    }
}
