/*
 * Adds one to the inherited global count for each completed chance-card task whose result is a
 * ChanceCard of type HugeSuccess. Any other result is ignored.
 */
using UnityEngine;

public class Achievement_CardSharp : Achievement_GlobalCount
{
    public override void Load()
    {
        base.Load();
        ChanceCardTask.OnCompleted += OnChanceCompleted;
    }

    public override void Unload()
    {
        ChanceCardTask.OnCompleted -= OnChanceCompleted;
        base.Unload();
    }

    private void OnChanceCompleted(ChanceCardTask a_task)
    {
        ChanceCard chanceCard = a_task.Result as ChanceCard;
        if (!((Object)chanceCard != (Object)null) || chanceCard.ChanceType != ChanceType.HugeSuccess)
            return;
        ++Count;
    }
}
