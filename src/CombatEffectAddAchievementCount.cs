/*
 * Reports m_value toward the achievement named by m_id through the static
 * AddAchievementCountTask.OnAchievementCount hook when a listener is set. The target is not used,
 * and nothing is reverted.
 */
using UnityEngine;

public class CombatEffectAddAchievementCount : CombatEffect
{
    #region Editor
    [SerializeField] private string m_id;
    [SerializeField] private int m_value = 1;
    #endregion

    protected override void Apply(ApplyContext a_context)
    {
        if (AddAchievementCountTask.OnAchievementCount != null)
        {
            AddAchievementCountTask.OnAchievementCount(m_id, m_value);
        }
    }
    public override string ToString()
    {
        return "Adds achievement count for " + m_id;
    }
}
