/*
 * Win-all-tokens achievement for equipment cards, aimed at the card manager's equipment token
 * count.
 */
using UnityEngine;

public class Achievement_WellEquipped : Achievement_WinAllTokens<EquipmentCard>
{
    protected override int TargetTokenCount
    {
        get
        {
            return CardManager.Instance.EquipmentTokenCount;
        }
    }
}
