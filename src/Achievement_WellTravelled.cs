/*
 * Win-all-tokens achievement for encounter cards, aimed at the card manager's encounter token
 * count.
 */
using UnityEngine;

public class Achievement_WellTravelled : Achievement_WinAllTokens<EncounterCard>
{
    protected override int TargetTokenCount
    {
        get
        {
            return CardManager.Instance.EncounterTokenCount;
        }
    }
}
