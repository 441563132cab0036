/*
 * A condition on a CardLink agent. It resolves the link to an equipment card and passes for
 * equipment that is not a helm, has positive defence, and is not on the ignore list. CheckCard is
 * public and static and takes the ignore list as a parameter.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Category( "Bespoke" )]
[Name( "Knight's Helm" )]
public class ConditionTaskKnightsHelm : ConditionTask<CardLink>
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_ignore = new BBParameter<List<CardLink>>();

    protected override bool OnCheck()
    {
        CardLink cardLink = agentObject;
        if( cardLink != null )
        {
            EquipmentCard card = cardLink.Resolve() as EquipmentCard;
            if( card != null )
            {
                return CheckCard( card, m_ignore );
            }
        }

        return false;
    }

    /// <summary>
    /// Ignore entries are matched by card data Id rather than by instance, so any copy of an
    /// ignored card fails. A null list and links that do not resolve are skipped.
    /// </summary>
    public static bool CheckCard( EquipmentCard a_card, BBParameter<List<CardLink>> a_ignore )
    {
        if( a_card.EquipmentCategory == Equipment.EquipmentType.Helm )
        {
            return false;
        }

        // Zero or negative defence fails.
        if( a_card.DefenceValue <= 0.0f )
        {
            return false;
        }

        if( a_ignore.value != null )
        {
            for( int i = 0; i < a_ignore.value.Count; ++i )
            {
                Card card = a_ignore.value[i].Resolve();
                if( card != null && card.CardData.Id == a_card.CardData.Id )
                {
                    return false;
                }
            }
        }

        return true;
    }
}
