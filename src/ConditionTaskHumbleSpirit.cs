/*
 * Passes only when none of the player's equipped cards and none of the cards behind their
 * blessings have Platinum rarity. With nothing equipped and no blessings it passes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using System.Linq;

// Local imports.

[Category( "Bespoke" )]
[Name( "Humble Spirit" )]
public class ConditionTaskHumbleSpirit : ConditionTask
{
    protected override bool OnCheck()
    {
        Inventory.Data invData = Player.Instance.InventoryData;
        IEnumerable<EquipmentCard> equipment = invData.EquippedCards;
        IEnumerable<ModifierCard> blessings = Player.Instance.ModifiersData.Blessings.Select( d => d.Card );

        if( equipment.Any( c => c.Rarity == CardRarity.Platinum ) ||
            blessings.Any( c => c.Rarity == CardRarity.Platinum ) )
        {
            return false;
        }

        return true;
    }
}
