/*
 * Buff effect that creates a CombatBuffCountAndTick and holds its settings: a count key, a tick
 * interval with a buffer, and the name of an event that resets the interval. Its text describes
 * ticking every interval while the count is above zero.
 */
using UnityEngine;

public class CombatEffectBuffCountAndTick : CombatEffectBuff
{
    #region Editor
    [SerializeField] private string m_keyCount;
    [SerializeField] private float m_interval = 1f;
    [SerializeField] private float m_intervalBuffer = .5f;
    [SerializeField] private string m_resetIntervalEvent;
    #endregion

    public string KeyCount { get { return m_keyCount; } }
    public float Interval { get { return m_interval; } }
    public float IntervalBuffer { get { return m_intervalBuffer; } }
    public string ResetIntervalEvent { get { return m_resetIntervalEvent; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffCountAndTick(this, a_targetController);
    }

    public override string ToString()
    {
        return "When Count > 0; every " + m_interval + "s : " + base.ToString();
    }
}
