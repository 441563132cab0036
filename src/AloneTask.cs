/*
 * Routes the player's companion card's minigame event listeners through wrapper listeners while
 * applied, and removes the wrappers on revert. Apply wraps each companion event listener that
 * binds at least one event type assignable to IMinigameEvent. It adds CheckCondition to that
 * listener's external conditions and registers the wrapper with the event manager. CheckCondition
 * returns false for a wrapped listener except while its wrapper's CanTrigger is running, so the
 * listener's checks pass only when consulted through the wrapper. The wrappers live in an
 * AloneTaskHelper on the owner's GameObject, which lets a later Revert execution find, unsubscribe
 * and clear them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion.Design;

using IMinigameEvent = Fentera.IMinigameEvent;

[Serializable]
[Name("Alone")]
[Category("Bespoke")]
public class AloneTask : ActionTask
{
    /// <summary>
    /// Values are set explicitly because the mode is serialized; renumbering them would change what
    /// saved tasks do.
    /// </summary>
    public enum Mode : int
    {
        Apply = 0,
        Revert = 1
    }

    [SerializeField, HideInInspector]
    public Mode m_mode = default;

    /// <summary>
    /// Resolves to null when there is no owner system or its base object is not a Component; each
    /// caller then gives up.
    /// </summary>
    private GameObject OwnerGameObject
    {
        get
        {
            if (this.ownerSystem != null)
            {
                Component component = (this.ownerSystem.baseObject as Component);

                if (component != null)
                {
                    return component.gameObject;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Runs the chosen mode and then ends the action at once; a mode value outside Apply and Revert
    /// throws before EndAction is reached.
    /// </summary>
    protected override void OnExecute()
    {
        switch (this.m_mode)
        {
            case Mode.Apply:
                this.Apply();
                break;

            case Mode.Revert:
                this.Revert();
                break;

            default:
                throw new NotSupportedException();
        }

        EndAction();
    }

    private void Apply()
    {
        CompanionCard companionCard = Player.Instance.CompanionCard;

        if (companionCard == null)
        {
            return;
        }

        GameObject ownerGameObject = this.OwnerGameObject;

        if (ownerGameObject == null)
        {
            return;
        }

        // The helper is created on first use; repeated Apply calls append further wrappers to the
        // same list until Revert clears it.
        AloneTaskHelper helper = ownerGameObject.GetComponent<AloneTaskHelper>();

        if (helper == null)
        {
            helper = ownerGameObject.AddComponent<AloneTaskHelper>();
        }

        Type minigameEventType = typeof(IMinigameEvent);

        List<Fentera.EventListener> companionListeners = companionCard.EventListeners;

        for (int i = 0; i < companionListeners.Count; i++)
        {
            Fentera.EventListener companionListener = companionListeners[i];

            // Only listeners with at least one minigame-event binding are wrapped; the others are
            // left untouched.
            if (companionListener.EventBindings.Any((Fentera.EventListener.EventBinding b) =>
            {
                return minigameEventType.IsAssignableFrom(b.EventType);
            }))
            {
                Listener listener = new Listener(this, companionListener, this.CheckCondition);
                listener.Subscribe();

                helper.Listeners.Add(listener);
            }
        }
    }

    private void Revert()
    {
        GameObject ownerGameObject = this.OwnerGameObject;

        if (ownerGameObject != null)
        {
            AloneTaskHelper helper = ownerGameObject.GetComponent<AloneTaskHelper>();

            if (helper != null)
            {
                List<Listener> listeners = helper.Listeners;

                for (int i = 0; i < listeners.Count; i++)
                {
                    Listener listener = listeners[i];
                    listener.Unsubscribe();
                }

                listeners.Clear();
            }
        }
    }

    /// <summary>
    /// Condition added to each wrapped listener: it returns the wrapper's IgnoreCondition, which is
    /// true only while that wrapper is evaluating it. Listeners with no wrapper get true, and with
    /// no owner or helper the result is false.
    /// </summary>
    private bool CheckCondition(Fentera.EventListener eventListener)
    {
        GameObject ownerGameObject = this.OwnerGameObject;

        if (ownerGameObject == null)
        {
            return false;
        }

        AloneTaskHelper helper = ownerGameObject.GetComponent<AloneTaskHelper>();

        if (helper == null)
        {
            return false;
        }

        List<Listener> listeners = helper.Listeners;

        for (int i = 0; i < listeners.Count; i++)
        {
            Listener listener = listeners[i];

            if (listener.EventListener == eventListener)
            {
                return listener.IgnoreCondition;
            }
        }

        return true;
    }

    /// <summary>
    /// Stands in for a companion listener in the event manager. It forwards bindings and silence
    /// checks, evaluates CanTrigger through the companion listener with the added condition
    /// passing, and on Trigger reports success without calling the companion listener's Trigger.
    /// </summary>
    public class Listener : Fentera.IEventListener
    {
        private AloneTask m_owner;
        private Fentera.EventListener m_eventListener;
        private Fentera.EventListener.ConditionDelegate m_condition;

        private bool m_ignoreCondition = default;

        public Listener(AloneTask a_owner, Fentera.EventListener a_eventListener, Fentera.EventListener.ConditionDelegate a_condition)
        {
            this.m_owner = a_owner;
            this.m_eventListener = a_eventListener;
            this.m_condition = a_condition;
        }

        public Fentera.EventListener EventListener
        {
            get
            {
                return this.m_eventListener;
            }
        }

        public bool IgnoreCondition
        {
            get
            {
                return this.m_ignoreCondition;
            }
        }

        public void Subscribe()
        {
            this.m_eventListener.ExternalConditions.Add(this.m_condition);
            Fentera.EventManager.Instance.Subscribe(this);
        }

        public void Unsubscribe()
        {
            this.m_eventListener.ExternalConditions.Remove(this.m_condition);
            Fentera.EventManager.Unsubscribe(this);
        }

        public GameObject GameObject
        {
            get
            {
                return this.m_owner.ownerSystem.agent.gameObject;
            }
        }

        public List<Fentera.EventListener.EventBinding> EventBindings
        {
            get
            {
                return this.m_eventListener.EventBindings;
            }
        }

        public bool IsSilent(Agent a_agent)
        {
            return this.m_eventListener.IsSilent(a_agent);
        }

        /// <summary>
        /// Raising the flag for the duration of the inner check makes CheckCondition return true
        /// for this listener, so only the wrapper's own evaluation gets past the added condition.
        /// </summary>
        public bool CanTrigger(Agent a_agent)
        {
            this.m_ignoreCondition = true;
            bool canTrigger = this.m_eventListener.CanTrigger(a_agent);
            this.m_ignoreCondition = false;

            return canTrigger;
        }

        public void Trigger(Agent a_agent, Fentera.IEventTriggerContext a_context, Action<bool> a_callback)
        {
            a_callback(true);
        }
    }
}
