/*
 * Adds the reported value to the inherited global count whenever AddAchievementCountTask reports
 * an action whose id equals m_actionId. The handler is attached only between Load and Unload.
 */
using UnityEngine;

public class Achievement_ActionGlobalCount : Achievement_GlobalCount
{
    [SerializeField]
    private string m_actionId;

    public override void Load()
    {
        base.Load();
        AddAchievementCountTask.OnAchievementCount += OnActionCount;
    }

    public override void Unload()
    {
        AddAchievementCountTask.OnAchievementCount -= OnActionCount;
        base.Unload();
    }

    private void OnActionCount(string a_id, int a_value)
    {
        if (!(m_actionId == a_id))
            return;
        Count += a_value;
    }
}
