/*
 * A scene singleton that owns one Event component per type, found among its children in Awake. It
 * routes subscriptions and triggers to those events by exact type. Suppression is a static counter
 * per mode: each Suppress adds one, each Unsuppress removes one, and a mode is active while its
 * count is above zero, so calls must be paired. Two pseudo-event types are handled here instead of
 * by an Event. Listeners bound to them run once when they subscribe or unsubscribe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using BugReporterUtils = Fentera.BugReporter.BugReporterUtils;

namespace Fentera
{
    public class EventManager : MonoBehaviour, IEventTriggerContext
    {
        public enum EventSuppressionMode
        {
            /// <summary>
            /// Silent is read through the Silent property. Suppressed makes Trigger skip listeners.
            /// AllButMeta is read by Event&lt;T1&gt; to keep only meta listeners.
            /// </summary>
            Silent = 0,
            Suppressed,
            AllButMeta,
        }

        private static EventManager m_instance;
        public static bool Silent { get { return IsSuppressed(EventSuppressionMode.Silent); } }
        /// <summary>
        /// Static, so the counts are shared across manager instances and outlive them.
        /// </summary>
        private static Dictionary<EventSuppressionMode, int> m_suppresionCounts = new Dictionary<EventSuppressionMode, int>();

        public static EventManager Instance { get { return m_instance; } }

        private Dictionary<Type, Event> m_eventsByType = new Dictionary<Type, Event>();

        public Dictionary<Type, Event> EventsByType { get { return m_eventsByType; } }

        public static T GetAgent<T>() where T : ValueTypeAgent
        {
            // Uses Unity's object check, so a destroyed manager also yields null.
            return m_instance ? m_instance.GetComponent<T>() : null;
        }

        public static void SuppressEvents(EventSuppressionMode a_mode)
        {
            int suppressionCount;
            if (!m_suppresionCounts.TryGetValue(a_mode, out suppressionCount))
            {
                suppressionCount = 0;
            }
            // Example: two SuppressEvents calls give a count of 2. The mode stays active until two
            // UnsuppressEvents calls bring it back to 0.
            m_suppresionCounts[a_mode] = ++suppressionCount;
        }

        public static void UnsuppressEvents(EventSuppressionMode a_mode)
        {
            int suppressionCount;
            // A mode with no entry is left untouched; otherwise its count drops by one.
            if (m_suppresionCounts.TryGetValue(a_mode,out suppressionCount))
            {
                m_suppresionCounts[a_mode] = --suppressionCount;
            }
        }

        public static bool IsSuppressed(EventSuppressionMode a_mode)
        {
            int suppressionCount;
            return m_suppresionCounts.TryGetValue(a_mode, out suppressionCount) && suppressionCount > 0;
        }

        public static void SilenceEvents()
        {
            SuppressEvents(EventSuppressionMode.Silent);
        }

        public static void UnsilenceEvents()
        {
            UnsuppressEvents(EventSuppressionMode.Silent);
        }

        public static void SuppressEvents()
        {
            SuppressEvents(EventSuppressionMode.Suppressed);
        }

        public static void UnsuppressEvents()
        {
            UnsuppressEvents(EventSuppressionMode.Suppressed);
        }

        private void Awake()
        {
            m_instance = this;

            // Dictionary.Add throws if two children share a runtime type, so each Event type
            // appears once, keyed by its exact type.
            IEnumerable<Event> events = ObjectUtils.GetChildren<Event>(transform);
            foreach (Event e in events)
            {
                Type type = e.GetType();
                m_eventsByType.Add(type, e);
            }

            BugReporterUtils.OnAdditionalDataCollectionEvent += OnBugReportDataCollectionEvent;
        }

        private void OnDestroy()
        {
            // Clears the singleton only if it still points here, so a newer manager's Awake is not
            // undone.
            if (m_instance == this)
            {
                m_instance = null;
            }

            BugReporterUtils.OnAdditionalDataCollectionEvent -= OnBugReportDataCollectionEvent;
        }

        public void Subscribe(IEventListener a_listener)
        {
            foreach (EventListener.EventBinding binding in a_listener.EventBindings)
            {
                // A SimpleEventOnSubscribe binding runs the listener at once, with a null agent
                // and this manager as context, if its condition passes. The listener is never
                // added to an Event for it.
                if (binding.EventType == typeof(SimpleEventOnSubscribe))
                {
                    if (a_listener.CanTrigger(NodeCanvas.Framework.Agent.Null))
                    {
                        a_listener.Trigger(NodeCanvas.Framework.Agent.Null, this, null);
                    }
                    continue;
                }
                else if (binding.EventType == typeof(SimpleEventOnUnsubscribe))
                {
                    // Unsubscribe-bound listeners are run from Unsubscribe instead.
                    continue;
                }

                // The indexer throws KeyNotFoundException for a binding whose type has no child
                // Event.
                Event e = m_eventsByType[binding.EventType];
                e.Subscribe(a_listener);
            }
        }

        /// <summary>
        /// Does nothing when no manager exists.
        /// </summary>
        public static void Unsubscribe(IEventListener a_listener)
        {
            EventManager eventManager = Instance;
            if (eventManager != null)
            {
                foreach (EventListener.EventBinding binding in a_listener.EventBindings)
                {
                    if (binding.EventType == typeof(SimpleEventOnSubscribe))
                    {
                        continue;
                    }
                    else if (binding.EventType == typeof(SimpleEventOnUnsubscribe))
                    {
                        if (a_listener.CanTrigger(NodeCanvas.Framework.Agent.Null))
                        {
                            a_listener.Trigger(NodeCanvas.Framework.Agent.Null, eventManager, null);
                        }
                        continue;
                    }

                    Event e = eventManager.EventsByType[binding.EventType];
                    e.Unsubscribe(a_listener);
                }
            }
        }

        public static void Trigger<T>(Action<NodeCanvas.Framework.Agent> a_callback) where T : Event
        {
            Trigger<T>(NodeCanvas.Framework.Agent.Null, a_callback);
        }

        public static void Trigger<T>(NodeCanvas.Framework.Agent a_agent, Action<NodeCanvas.Framework.Agent> a_callback) where T : Event
        {
            Trigger(typeof(T), a_agent, a_callback);
        }

        public static void Trigger(Type a_type, NodeCanvas.Framework.Agent a_agent, Action<NodeCanvas.Framework.Agent> a_callback)
        {
            // With no manager, or with Suppressed mode active, no listeners run, but the callback
            // still does so the caller can carry on.
            if (Instance == null || IsSuppressed(EventSuppressionMode.Suppressed))
            {
                if (a_callback != null)
                {
                    a_callback(a_agent);
                }
                return;
            }

            Event e = Instance.m_eventsByType[a_type];
            e.Trigger(a_agent, a_callback);
        }

        public static List<IEventListener> GetListeners(Type a_type)
        {
            if (Instance == null)
            {
                return new List<IEventListener>();
            }

            Event e = Instance.m_eventsByType[a_type];
            // Returns the Event's own list, not a copy, so changing it changes the subscriptions.
            return e.Listeners;
        }

        private Dictionary<string, string> OnBugReportDataCollectionEvent()
        {
            // Only events with a running queue add an entry, since GetDebugInfo is empty
            // otherwise.
            var debugData = new Dictionary<string, string>();
            foreach (var e in EventsByType)
            {
                string eventDebugInfo = e.Value.GetDebugInfo();
                if (!string.IsNullOrEmpty(eventDebugInfo))
                {
                    debugData.Add("Running Event : (" + e.Value.name + "):", eventDebugInfo);
                }
            }
            return debugData;
        }

        public UnityEngine.Object Object { get { return this; } }
    }
}
