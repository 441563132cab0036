/*
 * Empties the agent MapLayoutSlot and ends the action only when the empty callback fires; with no
 * slot, it ends at once through the same handler.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using ParadoxNotion;

[Category("Map")]
[Name("Clear MapLayoutSlot")]
public class ClearMapLayoutSlotTask : ActionTask<MapLayoutSlot> 
{
    protected override void OnExecute()
    {
        if (agentObject != null)
        {
            agentObject.Empty(delegate(CardBatchDeal.Data d) { OnEmptyComplete(agentObject, d); });
        }
        else
        {
            OnEmptyComplete(null, null);
        }
    }

    private void OnEmptyComplete(MapLayoutSlot a_slot, CardBatchDeal.Data a_batchDealData)
    {
        EndAction();
    }
}
