/*
 * Unlocks once the number of completed adventures reaches m_num. It is checked at each adventure
 * end and when CheckCompletion runs against the live Challenge.
 */
using UnityEngine;

public class Achievement_AdventureProgress : Achievement
{
    [SerializeField]
    private int m_num;
    [SerializeField]
    private bool m_singleAttempt;

    public override bool HasProgress
    {
        get
        {
            return !m_singleAttempt;
        }
    }

    public override void Load()
    {
        base.Load();
        Challenge.OnAdventureEndEvent += OnAdventureEnd;
    }

    public override void Unload()
    {
        Challenge.OnAdventureEndEvent -= OnAdventureEnd;
        base.Unload();
    }

    protected override void CheckCompletion()
    {
        Challenge instance = Challenge.Instance;
        if (!((Object)instance != (Object)null))
            return;
        // The null adventure is fine because OnAdventureEnd does not read that argument.
        OnAdventureEnd(instance, null);
    }

    private void OnAdventureEnd(Challenge a_challenge, Adventure a_adventure)
    {
        int completedAdventures = a_challenge.AdventuresTrackingData.CompletedAdventures.Count;
        // A single-attempt achievement counts only the adventures finished in the current
        // challenge. Otherwise it counts the profile's lifetime total and reports progress: with
        // m_num 5 and 2 completed, progress is floor(2/5*100) = 40.
        if (!m_singleAttempt)
            completedAdventures = ProfileManager.Instance.Profile.AdventuresComplete;
        if (HasProgress)
            Progress = Mathf.FloorToInt(completedAdventures / (float)m_num * 100f);
        if (completedAdventures < m_num)
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }
}
