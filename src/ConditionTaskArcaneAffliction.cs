/*
 * A condition that passes only when the player's ability-use count is nonzero and the deck
 * manager's inventory container holds at least one card of type Blessing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Linq;

// Local imports.

[Category("Bespoke")]
[Name("Arcane Affliction")]
public class ConditionTaskArcaneAffliction : ConditionTask
{
    protected override bool OnCheck()
    {
        if( CombatStats.Instance.PlayerAbilityUse == 0 )
        {
            return false;
        }

        if( !Check( DeckManager.Instance.InventoryContainer ) )
        {
            return false;
        }

        return true;
    }

    private bool Check( CardContainer a_container )
    {
        return a_container.Cards.Any( c => c.CardType == CardType.Blessing );
    }
}
