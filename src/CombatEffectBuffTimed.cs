/*
 * Buff effect that creates a CombatBuffTimed and exposes the name of an elapse event and a
 * duration that can be modified per target.
 */
using UnityEngine;

public class CombatEffectBuffTimed : CombatEffectBuff
{
    public delegate void GlobalModifyDurationDelegate(CombatEffectBuffTimed a_effect, Targetable a_target, ref float a_duration);
    public delegate void ModifyDurationDelegate(Targetable a_target, ref float a_duration);

    #region Editor
    [SerializeField] private float m_duration = 0f;
    [SerializeField] private string m_elapseEvent;
    #endregion

    /// <summary>
    /// Static, so one hook is shared by every timed buff effect.
    /// </summary>
    private static GlobalModifyDurationDelegate m_globalModifyDuration;
    private ModifyDurationDelegate m_modifyDuration;

    public static GlobalModifyDurationDelegate GlobalModifyDuration
    {
        get { return m_globalModifyDuration; }
        set { m_globalModifyDuration = value; }
    }
    public ModifyDurationDelegate ModifyDuration
    {
        get { return m_modifyDuration; }
        set { m_modifyDuration = value; }
    }
    public string ElapseEvent { get { return m_elapseEvent; } }

    /// <summary>
    /// Starts from the configured duration, lets the global hook adjust it, and then this
    /// instance's ModifyDuration. For example, 5s with a global hook that doubles it and a local
    /// hook that subtracts 1 gives 9s.
    /// </summary>
    public float GetDuration(Targetable a_target)
    {
        float duration = m_duration;
        if (m_globalModifyDuration != null)
        {
            m_globalModifyDuration(this, a_target, ref duration);
        }
        if (m_modifyDuration != null)
        {
            m_modifyDuration(a_target, ref duration);
        }
        return duration;
    }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffTimed(this, a_targetController);
    }

    public override string ToString()
    {
        // The text shows the configured duration before any hook adjusts it.
        return "For " + m_duration + "s : " + base.ToString();
    }
}
