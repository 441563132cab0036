/*
 * A condition for a stat change. It passes when the change comes from a Pain card, the player has
 * a Platinum card equipped or among their blessings, and the change lowers the stat by more than
 * one. The stat is found from which player stat component sits beside the modification. Each
 * branch then casts the modification to the generic type for that stat before checking its
 * difference.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Local imports.

[Category( "Bespoke" )]
[Name( "King's Crown" )]
public class ConditionTaskKingsCrown : ConditionTask
{
    protected override bool OnCheck()
    {
        StatModification statModification = agent.Component as StatModification;
        if( statModification == null )
        {
            return false;
        }

        Card sourceCard = statModification.Source as Card;
        if( sourceCard == null )
        {
            return false;
        }

        if( sourceCard.CardType != CardType.Pain )
        {
            return false;
        }

        Inventory.Data invData = Player.Instance.InventoryData;
        IEnumerable<EquipmentCard> equipment = invData.EquippedCards;
        IEnumerable<ModifierCard> blessings = Player.Instance.ModifiersData.Blessings.Select( d => d.Card );

        if( !equipment.Any( c => c.Rarity == CardRarity.Platinum ) &&
            !blessings.Any( c => c.Rarity == CardRarity.Platinum ) )
        {
            return false;
        }

        // The order of these lookups decides which check runs if several stat components are
        // present: health first, then max health, food and gold.
        PlayerHealthStat playerHealthStat = statModification.GetComponent<PlayerHealthStat>();
        if( playerHealthStat != null )
        {
            return Check( statModification as StatModification<float> );
        }

        PlayerMaxHealthStat playerMaxHealthStat = statModification.GetComponent<PlayerMaxHealthStat>();
        if( playerMaxHealthStat != null )
        {
            return Check( statModification as StatModification<ModifiableFloat> );
        }

        PlayerFoodStat playerFoodStat = statModification.GetComponent<PlayerFoodStat>();
        if( playerFoodStat != null )
        {
            return Check( statModification as StatModification<int> );
        }

        PlayerGoldStat playerGoldStat = statModification.GetComponent<PlayerGoldStat>();
        if( playerGoldStat != null )
        {
            return Check( statModification as StatModification<int> );
        }

        // A modification with none of the four stat components throws NotSupportedException
        // instead of returning false.
        throw new System.NotSupportedException();
    }

    private bool Check( StatModification<float> a_statModification )
    {
        // The test is strict, so a diff of -1.0 fails and -1.5 passes.
        return a_statModification.Diff < -1.0f;
    }

    private bool Check( StatModification<int> a_statModification )
    {
        return a_statModification.Diff < -1;
    }

    private bool Check( StatModification<ModifiableFloat> a_statModification )
    {
        return a_statModification.Diff.Value < -1.0f;
    }
}
