/*
 * Stat card base for integer stats that shows the stat's value unchanged.
 */
using UnityEngine;

public abstract class IntStatCard : StatCard<int>
{
    public override int GetStatValue(IStat<int> a_stat)
    {
        return a_stat.Get();
    }
}
