/*
 * Reacts to every fame change by locking equipment whose fame requirement is no longer met and
 * unlocking reserve cards whose requirement has just been reached. A fame-modify listener computes
 * the previous fame and hands control to NextAction, which first runs all pending locks, then all
 * pending unlocks, each as a card event whose completion calls NextAction again. When neither
 * finds new cards, the fame-unlock menu is popped, the per-change card lists are cleared, and the
 * original event callback is released. Each affected card gets a temporary listener component that
 * plays an effect, moves the card, then unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fentera;
using Action = System.Action;
using NodeCanvas.Framework;

public class PlayerFameUnlockHandler : MonoBehaviour, ICardProcessorOwner
{
    [SerializeField]
    private EventListener m_onModifyFameListener;

    private CardProcessor m_cardProcessor = new CardProcessor();
    private bool m_menuPushed;

    private Menu Menu
    {
        get { return MenuManager.Instance.FameUnlockMenu; }
    }

    public CardProcessor CardProcessor
    {
        get { return m_cardProcessor; }
    }

    private void Start()
    {
        // Subscription only happens when an EventManager exists at Start; otherwise this handler
        // never reacts to fame changes.
        if (EventManager.Instance != null)
        {
            m_onModifyFameListener.Init();
            m_onModifyFameListener.OnHandleTrigger = OnModifyFame;
            EventManager.Instance.Subscribe(m_onModifyFameListener);
        }
    }

    private void Update()
    {
        m_cardProcessor.Update();
    }

    private void OnModifyFame(EventListener a_eventListener, Agent a_agent, Action<bool> a_callback)
    {
        // The modify event carries the fame change; current fame minus its Diff gives the value
        // before it. For example, fame 12 after a Diff of -5 means the previous fame was 17.
        var statMod = a_agent.Component as StatModification<int>;

        var curFame = Player.Instance.Fame.Get();
        var prevFame = curFame - statMod.Diff;

        NextAction(curFame, prevFame, a_callback);
    }

    private void NextAction(int a_currentFame, int a_prevFame, Action<bool> a_callback)
    {
        // Each branch passes a callback that re-enters NextAction, so locks are drained first,
        // then unlocks. Cards already handled stay in m_lockedCards or m_unlockedCards, so the
        // next pass finds nothing new and falls through to the final branch.
        if (ApplyLocks(a_currentFame, a_prevFame, () => NextAction(a_currentFame, a_prevFame, a_callback)))
        {
            MenuManager.Instance.Push(Menu);
        }
        else if (ApplyUnlocks(a_currentFame, a_prevFame, () => NextAction(a_currentFame, a_prevFame, a_callback)))
        {
            MenuManager.Instance.Push(Menu);
        }
        else
        {
            // Pops every copy of the fame-unlock menu sitting on top of its priority stack, since
            // passes that found cards pushed it.
            var menuStack = MenuManager.Instance.GetStack(Menu.Priority);
            while (menuStack.CurrentMenu() == Menu)
            {
                MenuManager.Instance.Pop(Menu.Priority);
            }

            // The lists only guard against reprocessing within one fame change, so they are
            // emptied before the event callback lets the next change run.
            m_unlockedCards.Clear();
            m_lockedCards.Clear();

            if (a_callback != null)
            {
                a_callback(true);
            }
        }
    }

    /// <summary>
    /// Runs once the lock or unlock event has finished for every bound card; the temporary listener
    /// components added to the cards are destroyed before control returns to NextAction.
    /// </summary>
    private void OnActionComplete(List<CardEventListener> a_listeners, Action a_callback)
    {
        if (a_listeners.Count > 0)
        {
            for (int i = a_listeners.Count - 1; i >= 0; --i)
            {
                Destroy(a_listeners[i]);
            }
        }
        
        if (a_callback != null)
        {
            a_callback();
        }
    }

    #region Locks

    /// <summary>
    /// Checks equipped cards and reserve cards alike, so a card can lose its requirement wherever
    /// it is held. Returns true only when at least one card was bound and the lock event was
    /// triggered.
    /// </summary>
    bool ApplyLocks(int a_currentFame, int a_prevFame, Action a_callback)
    {
        var listeners = new List<CardEventListener>();

        foreach (EquipmentCard card in Player.Instance.InventoryData.EquippedCards)
        {
            CardEventListener listener = SubscribeLock(card, a_currentFame, a_prevFame);
            if (listener != null)
            {
                listeners.Add(listener);
            }
        }

        List<EquipmentCard> reserve = Player.Instance.InventoryData.Reserve;
        for (int i = 0; i < reserve.Count; ++i)
        {
            CardEventListener listener = SubscribeLock(reserve[i], a_currentFame, a_prevFame);
            if (listener != null)
            {
                listeners.Add(listener);
            }
        }

        if (listeners.Count > 0)
        {
            // The trigger completion callback, not the per-card handlers, is what resumes
            // NextAction once every bound card has finished.
            EventManager.Trigger<CardEventFameLock>(c => OnActionComplete(listeners, a_callback));
            return true;
        }

        return false;
    }

    private readonly List<EquipmentCard> m_lockedCards = new List<EquipmentCard>();

    CardEventListener SubscribeLock(EquipmentCard a_card, int a_currentFame, int a_prevFame)
    {
        // A lock applies only when fame crosses the requirement downwards: with RequiredFame 15,
        // going from 17 to 12 qualifies, while going from 14 to 12 does not.
        if (!m_lockedCards.Contains(a_card)
            && a_currentFame < a_card.RequiredFame && a_prevFame >= a_card.RequiredFame)
        {
            // The listener lives on the card's own GameObject so OnFameLock can find the
            // EquipmentCard with GetComponent.
            var eventListener = a_card.gameObject.AddComponent<CardEventListener>();
            eventListener.AddBinding<CardEventFameLock>();
            eventListener.OnHandleTrigger = DoOnFameLock;

            EventManager.Instance.Subscribe(eventListener);

            m_lockedCards.Add(a_card);

            return eventListener;
        }

        return null;
    }

    void DoOnFameLock(EventListener a_listener, Agent a_agent, Action<bool> a_callback)
    {
        StartCoroutine(OnFameLock(a_listener, a_callback));
    }

    IEnumerator OnFameLock(EventListener a_listener, Action<bool> a_callback)
    {
        var card = a_listener.GetComponent<EquipmentCard>();
        if (card != null)
        {
            card.TriggerEffect("fame_lock");

            // Gives the lock effect a second to play before the card is moved.
            yield return new WaitForSeconds(1.0f);

            // An equipped card is unequipped and then put into reserve; a card already in reserve
            // just completes.
            if (card.IsEquipped)
            {
                PlayerEquipment.Unequip(card, true, (c, cc) => OnFameLock_OnUnequip(a_listener, c, a_callback), 0.5f);
            }
            else
            {
                OnFameLockComplete(a_listener, a_callback);
            }
        }
        else
        {
            OnFameLockComplete(a_listener, a_callback);
        }
    }

    void OnFameLock_OnUnequip(IEventListener a_listener, Card a_card, Action<bool> a_callback)
    {
        PlayerEquipment.Reserve(a_card as EquipmentCard, (c, cc) => OnFameLock_OnReserve(a_listener, a_card, a_callback));
    }

    void OnFameLock_OnReserve(IEventListener a_listener, Card a_card, Action<bool> a_callback)
    {
        OnFameLockComplete(a_listener, a_callback);
    }

    void OnFameLockComplete(IEventListener a_listener, Action<bool> a_callback)
    {
        // Unsubscribing before reporting success keeps this card from reacting to a later lock
        // event.
        EventManager.Unsubscribe(a_listener);
        a_callback(true);
    }

    #endregion

    #region Unlocks

    private readonly List<EquipmentCard> m_unlockedCards = new List<EquipmentCard>();

    /// <summary>
    /// Only reserve cards are candidates, and only when fame crosses the requirement upwards: with
    /// RequiredFame 15, going from 12 to 17 qualifies.
    /// </summary>
    bool ApplyUnlocks(int a_currentFame, int a_prevFame, Action a_callback)
    {
        var listeners = new List<CardEventListener>();

        List<EquipmentCard> reserve = Player.Instance.InventoryData.Reserve;
        for (int i = 0; i < reserve.Count; ++i)
        {
            EquipmentCard card = reserve[i];
            if (!m_unlockedCards.Contains(card)
                && a_currentFame >= card.RequiredFame && a_prevFame < card.RequiredFame)
            {
                var eventListener = card.gameObject.AddComponent<CardEventListener>();
                eventListener.AddBinding<CardEventFameUnlock>();
                eventListener.OnHandleTrigger = DoOnFameUnlock;
                listeners.Add(eventListener);
                m_unlockedCards.Add(card);

                EventManager.Instance.Subscribe(eventListener);
            }
        }

        if (listeners.Count > 0)
        {
            // The menu is pushed before the unlock event fires, so it is already shown while the
            // unlock effects play.
            MenuManager.Instance.Push(Menu);
            EventManager.Trigger<CardEventFameUnlock>(c => OnActionComplete(listeners, a_callback));
            return true;
        }

        return false;
    }

    void DoOnFameUnlock(EventListener a_listener, Agent a_agent, Action<bool> a_callback)
    {
        StartCoroutine(OnFameUnlock(a_listener, a_callback));
    }

    IEnumerator OnFameUnlock(EventListener a_listener, Action<bool> a_callback)
    {
        var card = a_listener.GetComponent<EquipmentCard>();
        if (card != null)
        {
            card.TriggerEffect("fame_unlock");

            yield return new WaitForSeconds(1.0f);

            // After the effect delay the card is taken out of reserve, then activated in
            // OnUnreserve.
            PlayerEquipment.Unreserve(card, (c, cc) => OnUnreserve(c, a_listener, a_callback));
        }
        else
        {
            OnFameUnlockComplete(a_listener, a_callback);
        }
    }

    void OnUnreserve(Card a_card, EventListener a_listener, Action<bool> a_callback)
    {
        Voice.Instance.PostTrigger(Voice.Trigger.FameRequirementReached);
        // The card is activated with this handler as the card processor owner, and the listener
        // completes only after activation reports back.
        Card.Activate(a_card, this, c => OnFameUnlockComplete(a_listener, a_callback));
    }

    void OnFameUnlockComplete(EventListener a_listener, Action<bool> a_callback)
    {
        EventManager.Unsubscribe(a_listener);
        a_callback(true);
    }

    #endregion
}
