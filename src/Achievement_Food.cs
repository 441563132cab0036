/*
 * Unlocks when the player's Food stat is at least m_value. It is checked on each int stat update
 * and by CheckCompletion at call time.
 */
using UnityEngine;

public class Achievement_Food : Achievement
{
    [SerializeField]
    private int m_value;

    public override void Load()
    {
        base.Load();
        Stat<int>.OnStatUpdated += OnFoodUpdated;
    }

    public override void Unload()
    {
        Stat<int>.OnStatUpdated -= OnFoodUpdated;
        base.Unload();
    }

    protected override void CheckCompletion()
    {
        Player instance = Player.Instance;
        if (!((Object)instance != (Object)null) || !CheckStat(instance))
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }

    private void OnFoodUpdated(Stat<int> a_stat, StatModification a_mod, int a_diff)
    {
        Player instance = Player.Instance;
        // OnStatUpdated fires for every Stat<int>, so the reference comparison keeps only updates
        // to this player's Food.
        if (!((Object)instance != (Object)null) || (Object)a_stat != (Object)instance.Food || !CheckStat(instance))
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }

    private bool CheckStat(Player a_player)
    {
        // The threshold is inclusive: with m_value 20, a food value of 20 unlocks.
        return a_player.Food.Get() >= m_value;
    }
}
