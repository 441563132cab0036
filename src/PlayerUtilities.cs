using UnityEngine;

using Fentera;
using NodeCanvas.Framework;
using System;

public class PlayerUtilities
{
    public delegate void EquipDelegate( UtilityCard a_card );

    public static EquipDelegate OnEquip;
    public static EquipDelegate OnUnequip;

    public static void Equip( UtilityCard a_card, System.Action<Card, CardContainer> a_callback )
    {
#if CW_FEATURE_DEBUG_PRINT
        Debug.Log( "Equipping Utility" + a_card.name, a_card );
#endif
        a_card.SubscribeEventListeners();
        MetaModifier.Subscribe( a_card );

        //Add card to player's list of utilities
        Utilities.Add( Player.Instance.UtilitiesData, a_card );

        if ( a_card.Container != DeckManager.Instance.InventoryContainer )
        {
            Card.Deal(a_card, DeckManager.Instance.InventoryContainer, (c, cc) => OnEquipArrived(c as UtilityCard, cc, a_callback));
        }
        else
        {
            OnEquipArrived(a_card, DeckManager.Instance.InventoryContainer, a_callback);
        }
    }

    private static void OnEquipArrived(UtilityCard a_card, CardContainer a_container, System.Action<Card, CardContainer> a_callback)
    {
        EventManager.Trigger<CardEventOnUtilityCardEquipped>(Agent.Make( a_card ), (c) => OnEquipTriggerSimpleEvent(c.Component as UtilityCard, a_container, a_callback));
    }

    private static void OnEquipTriggerSimpleEvent(UtilityCard a_card, CardContainer a_container, System.Action<Card, CardContainer> a_callback)
    {
        EventManager.Trigger<SimpleEventOnUtilityCardEquipped>( Agent.Make( a_card ), ( c ) => OnEquipComplete( c.Component as UtilityCard, a_container, a_callback ) );
    }

    private static void OnEquipComplete(UtilityCard a_card, CardContainer a_container, System.Action<Card, CardContainer> a_callback)
    {
        a_card.OnEquipped();
        if ( OnEquip != null )
        {
            OnEquip( a_card );
        }
        if( a_callback != null )
        {
            a_callback( a_card, a_container );
        }
    }

    public static void Unequip( UtilityCard a_card, System.Action<Card, CardContainer> a_callback )
    {
        Unequip( a_card, null, a_callback );
    }

    public static void Unequip( UtilityCard a_card, CardContainer a_targetContainer, System.Action<Card, CardContainer> a_callback )
    {
#if CW_FEATURE_DEBUG_PRINT
        Debug.Log( "Unequipping Utility" + a_card.name, a_card );
#endif
        EventManager.Trigger<CardEventOnUtilityCardUnequipped>( Agent.Make( a_card ), ( c ) => OnUnequipTriggerSimpleEvent( c.Component as UtilityCard, a_targetContainer, a_callback ) );
    }

    private static void OnUnequipTriggerSimpleEvent(Card a_card, CardContainer a_container, System.Action<Card, CardContainer> a_callback)
    {
        EventManager.Trigger<SimpleEventOnUtilityCardUnequipped>(Agent.Make(a_card), (c) => OnUnequipped(c.Component as UtilityCard, a_container, a_callback));
    }

    private static void OnUnequipped(UtilityCard a_card, CardContainer a_targetContainer, System.Action<Card, CardContainer> a_callback)
    {
        a_card.UnsubscribeEventListeners();
        MetaModifier.Unsubscribe( a_card );
        //Remove card from player's list of utilities
        Utilities.Remove( Player.Instance.UtilitiesData, a_card );
        if ( OnUnequip != null )
        {
            OnUnequip( a_card );
        }

        if ( a_targetContainer != null )
        {
            if ( DeckManager.Instance.IsDiscardContainer( a_targetContainer ) )
            {
                Card.Discard(a_card, a_targetContainer, a_callback);
            }
            else
            {
                Card.Deal(a_card, a_targetContainer, a_callback);
            }
        }
        else
        {
            if( a_callback != null )
            {
                a_callback(a_card, null);
            }
        }
    }
}
