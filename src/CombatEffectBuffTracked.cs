/*
 * Buff effect that creates a CombatBuffTracked and exposes a CombatEffectTrack reference and a
 * threshold value; its text describes applying while the tracked value is below that threshold.
 */
using UnityEngine;

public class CombatEffectBuffTracked : CombatEffectBuff
{
    #region Editor
    [SerializeField] private CombatEffectTrack m_effect = null;
    [SerializeField] private float m_value = 0f;
    #endregion

    public CombatEffectTrack TrackEffect { get { return m_effect; } }
    public float Value { get { return m_value; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffTracked(this, a_targetController);
    }

    public override string ToString()
    {
        return "While tracked value is below value : " + base.ToString();
    }
}
