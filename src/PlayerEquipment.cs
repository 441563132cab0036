/*
 * Moves equipment cards between the inventory container, the reserve deck and other containers,
 * and updates the player's Inventory.Data before any card moves. Each step hands off to the next
 * through callbacks. Equipping records the card, subscribes its listeners and MetaModifier, deals
 * it, fires the card and simple equipped events in turn, and only then calls the caller's
 * callback. Unequipping fires the unequipped events first and changes the data afterwards.
 * SwapEquip chains unequip, reserve and equip.
 */
using System;
using Fentera;
using NodeCanvas.Framework;

/// <summary>
/// Moves the player's equipment cards between equipped (the inventory), reserved (the reserve deck) and away,
/// keeping the player's Inventory.Data in step, as PlayerUtilities and PlayerModifiers do for their cards.
/// a_duration is how long the card takes to be dealt to its container.
/// </summary>
public class PlayerEquipment
{
    private const float DefaultDuration = 0.5f;

    /// <summary>
    /// Read through Player.Instance on every use, so a Player must exist whenever any method here
    /// runs.
    /// </summary>
    private static Inventory.Data InventoryData { get { return Player.Instance.InventoryData; } }

    public static void Equip( EquipmentCard a_card, Action<Card, CardContainer> a_callback = null, float a_duration = DefaultDuration )
    {
        Equip( a_card, DeckManager.Instance.InventoryContainer, a_callback, a_duration );
    }

    public static void Equip( EquipmentCard a_card, CardContainer a_container, Action<Card, CardContainer> a_callback, float a_duration = DefaultDuration )
    {
        // A card taken from the reserve leaves the reserve's data before it is equipped.
        if ( Inventory.IsReserved( InventoryData, a_card ) )
        {
            Inventory.Unreserve( InventoryData, a_card );
        }
        Inventory.Equip( InventoryData, a_card );
        a_card.SubscribeEventListeners();
        a_card.SubscribeInventoryEventListeners();
        MetaModifier.Subscribe( a_card );

        // A card already in the target container is not dealt and goes straight to the equipped
        // events.
        if ( a_card.Container != a_container )
        {
            Card.Deal( a_card, a_container, a_duration, ( c, cc ) => OnEquipArrived( a_card, cc, a_callback ) );
        }
        else
        {
            OnEquipArrived( a_card, a_container, a_callback );
        }
    }

    private static void OnEquipArrived( EquipmentCard a_card, CardContainer a_container, Action<Card, CardContainer> a_callback )
    {
        // The simple event is triggered only when the card event completes, and the caller's
        // callback only when the simple event completes.
        EventManager.Trigger<CardEventOnEquipmentCardEquipped>( Agent.Make( a_card ), ( c ) =>
            EventManager.Trigger<SimpleEventOnEquipmentCardEquipped>( Agent.Make( a_card ), ( s ) => Done( a_card, a_container, a_callback ) ) );
    }

    /// <summary>
    /// Equips a card, first sending the card equipped in its place, if any, to the reserve.
    /// </summary>
    public static void SwapEquip( EquipmentCard a_card, CardContainer a_container, Action<Card, CardContainer> a_callback, float a_duration = DefaultDuration )
    {
        EquipmentCard existingCard = Inventory.GetEquippedCard( InventoryData, a_card.EquipmentCategory );
        // If nothing of this category is equipped, or the equipped card is this very card, there
        // is nothing to send to the reserve.
        if ( existingCard == null || existingCard == a_card )
        {
            Equip( a_card, a_container, a_callback, a_duration );
            return;
        }

        // Passing false stops Unequip from pulling a replacement out of the reserve. With no
        // target container the old card stays put until Reserve deals it to the reserve deck, and
        // the new card is equipped only from that deal's callback.
        Unequip( existingCard, false, ( c, cc ) =>
            Reserve( existingCard, DeckManager.Instance.ReserveDeck, ( rc, rcc ) =>
                Equip( a_card, a_container, a_callback, a_duration ), a_duration ), a_duration );
    }

    /// <summary>
    /// Unequips a card; with a_equipReplacement the best card of its kind in the reserve takes its place.
    /// </summary>
    public static void Unequip( EquipmentCard a_card, bool a_equipReplacement, Action<Card, CardContainer> a_callback, float a_duration = DefaultDuration )
    {
        Unequip( a_card, null, a_equipReplacement, a_callback, a_duration );
    }

    public static void Unequip( EquipmentCard a_card, CardContainer a_targetContainer, bool a_equipReplacement, Action<Card, CardContainer> a_callback, float a_duration = DefaultDuration )
    {
        // Both unequipped events fire while the card is still equipped in the data and still
        // subscribed; the data and listeners change only in OnUnequipped.
        EventManager.Trigger<CardEventOnEquipmentCardUnequipped>( Agent.Make( a_card ), ( c ) =>
            EventManager.Trigger<SimpleEventOnEquipmentCardUnequipped>( Agent.Make( a_card ), ( s ) =>
                OnUnequipped( a_card, a_targetContainer, a_equipReplacement, a_callback, a_duration ) ) );
    }

    private static void OnUnequipped( EquipmentCard a_card, CardContainer a_targetContainer, bool a_equipReplacement, Action<Card, CardContainer> a_callback, float a_duration )
    {
        Inventory.Unequip( InventoryData, a_card );
        a_card.UnsubscribeEventListeners();
        a_card.UnsubscribeInventoryEventListeners();
        MetaModifier.Unsubscribe( a_card );

        Action<Card, CardContainer> onMoved = a_callback;
        EquipmentCard replacement = a_equipReplacement ? Inventory.GetBestReplacement( InventoryData, a_card.EquipmentCategory ) : null;
        if ( replacement != null )
        {
            // With a replacement, the caller's callback waits until the replacement is equipped
            // and then receives the unequipped card and where it went, not the replacement.
            onMoved = ( c, cc ) => Equip( replacement, ( rc, rcc ) => Done( c, cc, a_callback ), a_duration );
        }

        Move( a_card, a_targetContainer, onMoved, a_duration );
    }

    public static void Reserve( EquipmentCard a_card, Action<Card, CardContainer> a_callback = null, float a_duration = DefaultDuration )
    {
        Reserve( a_card, DeckManager.Instance.ReserveDeck, a_callback, a_duration );
    }

    public static void Reserve( EquipmentCard a_card, CardContainer a_container, Action<Card, CardContainer> a_callback = null, float a_duration = DefaultDuration )
    {
        // Unlike Equip, reserving touches no listeners or MetaModifier subscriptions; only the
        // data changes before the deal.
        Inventory.Reserve( InventoryData, a_card );

        if ( a_card.Container != a_container )
        {
            Card.Deal( a_card, a_container, a_duration, a_callback );
        }
        else
        {
            Done( a_card, a_container, a_callback );
        }
    }

    public static void Unreserve( EquipmentCard a_card, Action<Card, CardContainer> a_callback = null )
    {
        Unreserve( a_card, null, a_callback );
    }

    public static void Unreserve( EquipmentCard a_card, CardContainer a_targetContainer, Action<Card, CardContainer> a_callback )
    {
        Inventory.Unreserve( InventoryData, a_card );
        // Always moves at DefaultDuration, as this method takes no duration.
        Move( a_card, a_targetContainer, a_callback, DefaultDuration );
    }

    private static void Move( Card a_card, CardContainer a_targetContainer, Action<Card, CardContainer> a_callback, float a_duration )
    {
        // With no target, the card is left where it is and the callback gets a null container.
        if ( a_targetContainer == null )
        {
            Done( a_card, null, a_callback );
        }
        else if ( DeckManager.Instance.IsDiscardContainer( a_targetContainer ) )
        {
            Card.Discard( a_card, a_targetContainer, a_duration, a_callback );
        }
        else
        {
            Card.Deal( a_card, a_targetContainer, a_duration, a_callback );
        }
    }

    private static void Done( Card a_card, CardContainer a_container, Action<Card, CardContainer> a_callback )
    {
        if ( a_callback != null )
        {
            a_callback( a_card, a_container );
        }
    }
}
