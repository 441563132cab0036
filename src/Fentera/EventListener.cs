/*
 * A component that binds itself to event types and, when an event runs it, executes its ActionTask
 * and reports success through a callback. CanTrigger gates this: every external delegate must
 * return true, and the optional ConditionTask must pass against the component's blackboard. Tasks
 * are kept as JSON strings and rebuilt in Deserialize. Deserialize is called from Unity's
 * deserialization callback and from Init, which also hands every task and sub-task this component
 * as owner. Each Trigger pushes its callback and each completion pops the newest one. The
 * component stays enabled, ticking its CardProcessor, until that stack is empty.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fentera
{
    /// <summary>
    /// T is constrained to Event but is not used by any member here.
    /// </summary>
    public abstract class EventListener<T> : EventListener
        where T : Event
    {
    }

    public abstract class EventListener : MonoBehaviour, ITaskSystem, ISerializationCallbackReceiver, IConditionOwner, IStringLibraryOwner, ITaskHolder, IEventListener, ICardProcessorOwner, IKeywordOwner, ICardTaskSystem
    {
        [SerializeField]
        private string m_id;

        [SerializeField]
        private ActionTask m_actionTask;

        [SerializeField]
        private ConditionTask m_conditionTask;

        /// <summary>
        /// JSON forms of the tasks; when non-empty, Deserialize rebuilds m_actionTask and
        /// m_conditionTask from them.
        /// </summary>
        [SerializeField, HideInInspector]
        private string m_actionTaskString;

        [SerializeField, HideInInspector]
        private string m_conditionTaskString;

        /// <summary>
        /// Time.time at the latest Trigger, read by elapsedTime.
        /// </summary>
        private float m_timeStarted;
        /// <summary>
        /// Guards Init so deserialization and owner setup run once per instance.
        /// </summary>
        private bool m_init;

        /// <summary>
        /// Links this listener to an event type, with an Order that Event&lt;T1&gt; uses to sort
        /// listeners. The type is stored as a SerializableSystemType so Unity can serialize it.
        /// </summary>
        [Serializable]
        public class EventBinding
        {
            [SerializeField]
            private SerializableSystemType m_serializableType;
            public int Order;

            public EventBinding(Type a_eventType, int a_order = 0)
            {
                EventType = a_eventType;
                Order = a_order;
            }

            public Type EventType
            {
                get { return m_serializableType.SystemType; }
                set { m_serializableType = new SerializableSystemType(value); }
            }
        }

        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public ConditionTask ConditionTask
        {
            get { return m_conditionTask; }
            set { m_conditionTask = value; }
        }

        public ActionTask ActionTask
        {
            get { return m_actionTask; }
            set { m_actionTask = value; }
        }

        /// <summary>
        /// When set, this replaces the direct callback call: the handler receives the stored
        /// callback and decides when to call it.
        /// </summary>
        public delegate void HandleTriggerDelegate(EventListener a_listener, NodeCanvas.Framework.Agent a_agent, Action<bool> a_callback);
        public HandleTriggerDelegate OnHandleTrigger { get; set; }

        public delegate void EventListenerDelegate(EventListener a_listener);

        [SerializeField, HideInInspector]
        private List<EventBinding> m_eventBindings = new List<EventBinding>();

        public delegate bool ConditionDelegate( EventListener a_listener );

        /// <summary>
        /// Checked first by CanTrigger; any delegate returning false blocks the trigger.
        /// </summary>
        [SerializeField]
        private List<ConditionDelegate> m_externalConditions = new List<ConditionDelegate>();
        public List<ConditionDelegate> ExternalConditions { get { return m_externalConditions; } }

        /// <summary>
        /// One entry per Trigger whose action has not finished yet.
        /// </summary>
        private Stack<Action<bool>> m_callbacks = new Stack<Action<bool>>();

        private CardProcessor m_cardProcessor = new CardProcessor();

        private void Awake()
        {
            // Disabled until Trigger, so Update ticks the CardProcessor only while an action is
            // pending.
            enabled = false;
        }

        private void Update()
        {
            m_cardProcessor.Update();
        }

        private void OnActionTaskComplete(NodeCanvas.Framework.Agent a_agent, bool a_success)
        {
            // Pops the newest pending callback; the component turns off only once no trigger is
            // still waiting.
            var callback = m_callbacks.Pop();
            if (m_callbacks.Count == 0)
            {
                enabled = false;
            }

            if (OnHandleTrigger != null)
            {
                OnHandleTrigger(this,a_agent,callback);
            }
            else if (callback != null)
            {
                callback(a_success);
            }
        }

        public void Init()
        {
            if (!m_init)
            {
                m_init = true;
                Deserialize();

                SendTaskOwnerDefaults();
            }
        }

        public void AddBinding<T>(int a_order = 0) where T : Event
        {
            EventBinding binding = new EventBinding(typeof(T), a_order);
            m_eventBindings.Add(binding);
        }

        public GameObject GameObject { get { return gameObject; } }

        public List<EventBinding> EventBindings { get { return m_eventBindings; } }

        public bool IsSilent(NodeCanvas.Framework.Agent a_agent)
        {
            return false;
        }

        public bool CanTrigger(NodeCanvas.Framework.Agent a_agent)
        {
            foreach( var d in ExternalConditions)
            {
                if(!d( this ))
                {
                    return false;
                }
            }

            // The condition is checked with this GameObject's IBlackboard component and no nested
            // blackboards.
            if (ConditionTask != null && !ConditionTask.CheckCondition(a_agent, blackboard, nestedBlackboards))
            {
                return false;
            }
            return true;
        }

        public void Trigger(NodeCanvas.Framework.Agent a_agent, IEventTriggerContext a_context, Action<bool> a_callback)
        {
            // Enabled before the action runs so the CardProcessor is updated while it is in
            // progress.
            enabled = true;
            m_timeStarted = Time.time;
            // Pushed before the action starts, because the action may complete synchronously and
            // pop it at once.
            m_callbacks.Push(a_callback);
            Debug.Log($"{a_context.Object} : Triggering {GetType()} on {gameObject.name} using {(a_agent.IsNull ? "no agent" : a_agent.ToString())}");
            if (m_actionTask != null)
            {
                // A MissingAction task is logged and completes with failure instead of running.
                if ((object)m_actionTask is NodeCanvas.Framework.Internal.MissingAction)
                {
                    Debug.LogError("Card->ExecuteAction() - card (" + DebugUtils.GetGameObjectPathAndName(gameObject) + ") is trying to execute missing ActionTask (" + m_actionTask.name + ")");
                    OnActionTaskComplete(a_agent, false);
                }
                else
                {
                    m_actionTask.ExecuteAction(a_agent, (bool s) => OnActionTaskComplete(a_agent, s));
                }
            }
            else
            {
                // With no action, the trigger succeeds immediately.
                OnActionTaskComplete(a_agent, true);
            }
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
            Deserialize();
        }

        private void Deserialize()
        {
            // Rebuilding from JSON is skipped when JSONSerializer.RuntimeOptimisations is on and
            // the instance ID is positive.
            if (JSONSerializer.RuntimeOptimisations && GetInstanceID() > 0)
            {
                return;
            }

            if (!string.IsNullOrEmpty(m_actionTaskString))
            {
                m_actionTask = JSONSerializer.Deserialize<ActionTask>(m_actionTaskString);
            }

            if (!string.IsNullOrEmpty(m_conditionTaskString))
            {
                m_conditionTask = JSONSerializer.Deserialize<ConditionTask>(m_conditionTaskString);
            }
        }

        public NodeCanvas.Framework.Agent agent
        {
            get { return NodeCanvas.Framework.Agent.Make(this); }
        }

        public NodeCanvas.Framework.IBlackboard blackboard
        {
            get { return GetComponent<NodeCanvas.Framework.IBlackboard>(); }
        }

        public List<NodeCanvas.Framework.IBlackboard> nestedBlackboards
        {
            get { return null; }
        }

        public float elapsedTime
        {
            // Measured from the most recent Trigger, even when earlier triggers are still pending.
            get { return Time.time - m_timeStarted; }
        }

        public UnityEngine.Object baseObject { get { return this; } }
        public void SendTaskOwnerDefaults()
        {
            // Visits tasks in the order Tasks yields them: the action and its sub-tasks, then the
            // condition and its sub-tasks.
            foreach (var task in Tasks)
            {
                task.SetOwnerSystem(this);
            }
        }

        public void SendEvent(EventData eventData)
        {
            if (eventData != null)
            {
                var invocationAgent = agent;
                if (!invocationAgent.IsNull)
                {
                    // Sent with SendMessage to the agent's GameObject, with no receiver required;
                    // nothing is sent when the agent is null.
                    invocationAgent.gameObject.SendMessage("OnCustomEvent", eventData, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        public StringLibrary StringLibrary
        {
            get { return GetComponent<LocalStringLibrary>(); }
        }

        public CardProcessor CardProcessor
        {
            get { return m_cardProcessor; }
        }

        /// <summary>
        /// Yields each task followed by the tasks Task.GetTasks finds inside it; a null task adds
        /// nothing.
        /// </summary>
        public IEnumerable<Task> Tasks
        {
            get
            {
                if (m_actionTask != null)
                {
                    yield return m_actionTask;

                    foreach (Task task in Task.GetTasks(m_actionTask))
                    {
                        yield return task;
                    }
                }

                if (m_conditionTask != null)
                {
                    yield return m_conditionTask;

                    foreach (Task task in Task.GetTasks(m_conditionTask))
                    {
                        yield return task;
                    }
                }
            }
        }

        /// <summary>
        /// Collects keywords only from tasks that implement IKeywordOwner, action first.
        /// </summary>
        public IEnumerable<Keyword> Keywords
        {
            get
            {
                var actionKeywordOwner = ActionTask as IKeywordOwner;
                if(actionKeywordOwner != null)
                {
                    foreach (Keyword keyword in actionKeywordOwner.Keywords)
                    {
                        yield return keyword;
                    }
                }
                var conditionKeywordOwner = ConditionTask as IKeywordOwner;
                if (conditionKeywordOwner != null)
                {
                    foreach (Keyword keyword in conditionKeywordOwner.Keywords)
                    {
                        yield return keyword;
                    }
                }
            }
        }

        public Card Card
        {
            get { return GetComponent<Card>(); }
        }
    }
}
