/*
 * Passes when this slot's row, taken by rounding GridPosition.x, equals the row of the last
 * selected slot; with no last selected slot it fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Row")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotRow : ConditionTaskMapLayoutSlot
{
    #region Methods

    protected override string info { get { return "slot is in the player's row"; } }

    protected override bool OnCheck()
    {
        MapLayoutSlot last = LastSelectedSlot;
        if (last == null)
        {
            return false;
        }

        // Rounding puts 1.6 and 2.4 in the same row, 2.
        int row = Mathf.RoundToInt(this.agentObject.GridPosition.x);
        int lastRow = Mathf.RoundToInt(last.GridPosition.x);
        return row == lastRow;
    }

    #endregion Methods
}
