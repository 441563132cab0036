/*
 * Passes when the adventure deck builder's trials mode exists and its card pool holds at least one
 * card; a missing mode, a missing pool or an empty pool fails.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Category("Adventure")]
[Name("Trials Unused")]
public class ConditionTaskTrialsUnused : ConditionTask
{
    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        AdventureDeckBuilderModeTrials trialsDB = UI3D.Instance.AdventureDeckBuilder.TrialsMode;
        if (trialsDB == null)
            return false;

        if (trialsDB.CardPool == null || trialsDB.CardPool.Count == 0)
            return false;

        return true;
    }
}
