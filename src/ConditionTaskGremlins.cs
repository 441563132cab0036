/*
 * A condition for a card agent. It passes only when the agent's component is a Card of type Curse
 * and the player has at least one non-default equipment card.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using System.Linq;

[Category("Bespoke")]
[Name("Gremlins")]
public class ConditionTaskGremlins : ConditionTask
{
    protected override bool OnCheck()
    {
        Card card = agent.Component as Card;
        if( card == null )
        {
            return false;
        }

        if( card.CardType != CardType.Curse )
        {
            return false;
        }

        Inventory.Data data = Player.Instance.InventoryData;

        // Both the equipped cards and the reserve are checked, and a non-default card in either
        // one is enough.
        if( !Check( data.EquippedCards ) && 
            !Check( data.Reserve ) )
        {
            return false;
        }

        return true;
    }

    private bool Check( IEnumerable<EquipmentCard> a_cards )
    {
        return a_cards.Any( c => !c.CardData.Default );
    }
}
