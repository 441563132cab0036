/*
 * Abstract achievement whose counter lives in the transient stat data under its stat name.
 * Subclasses change Count, and every write runs the completion check against the target, while any
 * completed challenge resets the counter to zero.
 */
using UnityEngine;

public abstract class Achievement_TransientCount : Achievement
{   
    [SerializeField] private int m_targetCount;

    protected int Count
    {
        get
        {
            return TransientStatKeyData.GetInt(StatName);
        }
        set
        {
            TransientStatKeyData.SetInt(StatName, value);
            CheckCompletion();
        }
    }

    public override void Load()
    {
        base.Load();
        ChallengeManager.OnChallengeCompleted += OnChallengeCompleted;
    }

    public override void Unload()
    {
        ChallengeManager.OnChallengeCompleted -= OnChallengeCompleted;
        base.Unload();
    }

    protected override void CheckCompletion()
    {
        int count = Count;
        if (count >= m_targetCount)
        {
            AchievementManager.Instance.UnlockAchievement(this);
        }
    }

    private void OnChallengeCompleted(Challenge challenge)
    {
        Count = 0;
    }
}
