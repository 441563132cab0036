/*
 * Base for events that keep a list of subscribed listeners and, when triggered, run the eligible
 * ones in turn. Event<T1> filters and orders the listeners, wraps them in a process queue from
 * CreateProcessQueue, and drives that queue from Update while the component is enabled. Only one
 * queue runs at a time. A trigger arriving while the queue is alive only invokes its callback.
 * When the queue empties, the component disables itself and ends the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fentera
{
    public abstract class Event : MonoBehaviour, IEventTriggerContext
    {
        private List<IEventListener> m_listeners = new List<IEventListener>();
        private Type m_cachedType;
        public abstract EventProcessQueue ProcessQueue { get; }

        public List<IEventListener> Listeners { get { return m_listeners; } }

        protected virtual bool ShowFailedTriggers { get { return false; } }
        protected Type CachedType { get { if (m_cachedType == null) { m_cachedType = GetType(); } return m_cachedType; } }

        public void Subscribe(IEventListener a_listener)
        {
            // Duplicates are ignored, so a listener runs at most once per trigger.
            if (!m_listeners.Contains(a_listener))
            {
                m_listeners.Add(a_listener);
            }
        }

        public void Unsubscribe(IEventListener a_listener)
        {
            m_listeners.Remove(a_listener);
        }

        public void Trigger(NodeCanvas.Framework.Agent a_agent, Action<NodeCanvas.Framework.Agent> a_callback)
        {
            OnTrigger(a_agent, a_callback);
        }

        protected virtual void OnTrigger(NodeCanvas.Framework.Agent a_agent, Action<NodeCanvas.Framework.Agent> a_callback)
        {
        }

        public virtual string GetDebugInfo()
        {
            return string.Empty;
        }

        public UnityEngine.Object Object { get { return this; } }
    }

    public abstract class Event<T1> : Event
        where T1 : EventProcessQueue
    {
        private T1 m_processQueue;

        public override EventProcessQueue ProcessQueue { get { return m_processQueue; } }

        protected abstract T1 CreateProcessQueue(NodeCanvas.Framework.Agent a_agent, List<IEventListener> a_listeners, Action<NodeCanvas.Framework.Agent> a_callback);

        protected override void OnTrigger(NodeCanvas.Framework.Agent a_agent, Action<NodeCanvas.Framework.Agent> a_callback)
        {
            // A still-alive queue wins, and this trigger only runs its callback. A dead queue that
            // Update has not ended yet is ended first.
            if (m_processQueue != null)
            {
                if (m_processQueue.Alive)
                {
                    if (a_callback != null)
                    {
                        a_callback(a_agent);
                    }
                    return;
                }
                else
                {
                    EndProcessQueue();
                }
            }

            List<IEventListener> listeners = new List<IEventListener>();
            int canTriggerCount = 0;
            foreach (IEventListener listener in Listeners)
            {
                // Under AllButMeta suppression, only MetaModifier listeners are considered.
                if (EventManager.IsSuppressed(EventManager.EventSuppressionMode.AllButMeta) && !(listener is MetaModifier.Listener))
                {
                    continue;
                }
                if (listener.CanTrigger(a_agent))
                {
                    listeners.Add(listener);
                    ++canTriggerCount;
                }
                else if (ShowFailedTriggers)
                {
                    // With ShowFailedTriggers on, listeners whose condition fails are still
                    // queued, and EventProcess.Setup checks the condition again there. The
                    // exception is a listener on a disabled companion card.
                    bool skip = false;
                    
                    CardEventListener cardEventListener = listener as CardEventListener;
                    if (cardEventListener != null)
                    {
                        CompanionCard companionCard = cardEventListener.GetComponent<CompanionCard>();
                        if(companionCard != null && companionCard.Disabled)
                        {
                            skip = true;
                        }
                    }

                    if (!skip)
                    {
                        listeners.Add(listener);
                    }
                }
            }

            // Failed-trigger entries alone start no queue; in that case the callback runs at once.
            if (canTriggerCount > 0)
            {
                enabled = true;
                // Sorts by the Order of each listener's first binding to this exact type. Orders
                // 2, 0, 1 run as 0, 1, 2, and OrderBy keeps ties in subscription order.
                listeners = listeners.OrderBy(l => l.EventBindings.FirstOrDefault( b => b.EventType == CachedType ).Order).ToList();
                m_processQueue = CreateProcessQueue(a_agent, listeners, a_callback);
                Debug.Log("Begin Event: " + GetType() + " " +  a_agent );
                // Starts the first process in this frame instead of the next.
                Update();
            }
            else if (a_callback != null)
            {
                a_callback(a_agent);
            }
        }

        private void Awake()
        {
            // Disabled until a queue runs.
            enabled = false;
        }

        private void Update()
        {
            // A paused game (timeScale 0) freezes the queue.
            if (Time.timeScale == 0.0f)
            {
                return;
            }

            // If the queue is replaced during its own Update, the new one is not ended here.
            T1 currentJR = m_processQueue;
            if (m_processQueue != null)
            {
                m_processQueue.Update();
                if (!m_processQueue.Alive && currentJR == m_processQueue)
                {
                    EndProcessQueue();
                }
            }
        }

        private void EndProcessQueue()
        {
            enabled = false;
            Debug.Log("End Event: " + GetType());
            T1 currentJR = m_processQueue;
            // Cleared before the end hooks run, so a trigger issued from the callback starts a
            // fresh queue instead of being dropped as busy.
            m_processQueue = null;
            OnEndProcessQueue();
            currentJR.EndQueue();
        }

        protected virtual void OnEndProcessQueue()
        {
        }

        public override string GetDebugInfo()
        {
            if(m_processQueue != null)
            {
                return m_processQueue.GetDebugInfo();
            }

            return string.Empty;
        }
    }
}
