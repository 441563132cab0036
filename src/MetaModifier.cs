/*
 * Runs a serialized pair of apply and revert tasks in response to events, gated by an optional
 * condition task and an apply limit. Awake wraps four event-binding lists in listeners. Subscribe
 * registers only the attach and detach ones. A matching attach event then initialises the tasks,
 * registers the apply and revert listeners and applies once if allowed. Apply and revert events
 * then move a shared apply counter up and down. A detach event drops those listeners and undoes
 * every outstanding apply through a queue that Update drains one revert action at a time. The
 * generic subclass takes the agent from a component of type T on the same object and matches
 * events against it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using Fentera;
using static Fentera.EventListener;

public abstract class MetaModifier : MonoBehaviour, ITaskSystem, ITaskHolder, ISerializationCallbackReceiver, ICardTaskSystem
{
    /// <summary>
    /// Adapts three delegates to the event manager's listener interface; any of them may be null,
    /// and IsSilent, CanTrigger and Trigger each have their own default for that case.
    /// </summary>
    public class Listener : IEventListener
    {
        public delegate bool ConditionDelegate(Agent a_agent);
        public delegate void TriggerDelegate(Agent a_agent, Action<bool> a_callback);

        private GameObject m_gameObject;

        private TriggerDelegate m_onTrigger;
        private ConditionDelegate m_onCanTrigger;
        private ConditionDelegate m_showEvent;

        private List<EventBinding> m_eventBindings = new List<EventBinding>();

        public Listener(List<EventBinding> a_eventBindings, GameObject a_gameObject, TriggerDelegate a_onTrigger, ConditionDelegate a_onCanTrigger, ConditionDelegate a_showEvent)
        {
            m_eventBindings = a_eventBindings;
            m_gameObject = a_gameObject;
            m_onTrigger = a_onTrigger;
            m_onCanTrigger = a_onCanTrigger;
            m_showEvent = a_showEvent;
        }

        public GameObject GameObject
        {
            get
            {
                return m_gameObject;
            }
        }

        public List<EventBinding> EventBindings
        {
            get
            {
                return m_eventBindings;
            }
        }

        /// <summary>
        /// Silent only when a show-event delegate exists and returns false; with no delegate the
        /// event is never silent.
        /// </summary>
        public bool IsSilent(Agent a_agent)
        {
            if (m_showEvent == null)
            {
                return false;
            }
            return !m_showEvent(a_agent);
        }

        /// <summary>
        /// A missing condition delegate lets every event through.
        /// </summary>
        public bool CanTrigger(Agent a_agent)
        {
            if (m_onCanTrigger != null)
            {
                return m_onCanTrigger(a_agent);
            }
            return true;
        }

        /// <summary>
        /// The trigger context is ignored, and with no trigger delegate the callback is never
        /// invoked.
        /// </summary>
        public void Trigger(Agent a_agent, IEventTriggerContext a_context, Action<bool> a_callback)
        {
            if (m_onTrigger != null)
            {
                m_onTrigger(a_agent, a_callback);
            }
        }
    }

    /// <summary>
    /// One condition serves both ways: it must hold to apply and must fail to revert.
    /// </summary>
    [SerializeField]
    private ConditionTask m_conditionTask;

    [SerializeField]
    private ActionTask m_applyAction;

    [SerializeField]
    private ActionTask m_revertAction;

    /// <summary>
    /// Maximum number of outstanding applies; zero or less means no limit, as CanApply shows.
    /// </summary>
    [SerializeField]
    private int m_applyLimit = 1;

    /// <summary>
    /// JSON forms of the three tasks, read back into the task fields by Deserialize when non-empty.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private string m_conditionTaskString;

    [SerializeField]
    [HideInInspector]
    private string m_applyActionString;

    [SerializeField]
    [HideInInspector]
    private string m_revertActionString;

    [SerializeField]
    [HideInInspector]
    private List<EventBinding> m_attachEventBindings = new List<EventBinding>();

    [SerializeField]
    [HideInInspector]
    private List<EventBinding> m_detachEventBindings = new List<EventBinding>();

    [SerializeField]
    [HideInInspector]
    private List<EventBinding> m_applyEventBindings = new List<EventBinding>();

    [SerializeField]
    [HideInInspector]
    private List<EventBinding> m_revertEventBindings = new List<EventBinding>();

    /// <summary>
    /// Built in Awake from the matching binding lists; Subscribe registers the attach and detach
    /// pair, while the apply and revert pair is registered only between Attach and Detach.
    /// </summary>
    private Listener m_attachListener;
    private Listener m_detachListener;
    private Listener m_applyListener;
    private Listener m_revertListener;

    /// <summary>
    /// Applies not yet reverted; Apply raises it, Revert lowers it, and RevertAll and Unsubscribe
    /// zero it.
    /// </summary>
    private int m_applyCounter;

    /// <summary>
    /// Pending revert runs queued by RevertAll; Update starts one only while m_currentRevert is
    /// null, so they run strictly one after another.
    /// </summary>
    private Queue<ActionTask> m_revertQueue = new Queue<ActionTask>();
    private ActionTask m_currentRevert;
    /// <summary>
    /// Caller's callback from RevertAll, fired once the queue has emptied.
    /// </summary>
    private Action<bool> m_revertAllCallback;

    /// <summary>
    /// Ensures Init does its work only on the first call.
    /// </summary>
    private bool m_init;

    public ConditionTask ConditionTask
    {
        get
        {
            return m_conditionTask;
        }
        set
        {
            m_conditionTask = value;
        }
    }

    public ActionTask ApplyAction
    {
        get
        {
            return m_applyAction;
        }
        set
        {
            m_applyAction = value;
        }
    }

    public ActionTask RevertAction
    {
        get
        {
            return m_revertAction;
        }
        set
        {
            m_revertAction = value;
        }
    }

    public List<EventBinding> AttachEventBindings
    {
        get { return m_attachEventBindings; }
    }

    public List<EventBinding> DetachEventBindings
    {
        get { return m_detachEventBindings; }
    }

    public List<EventBinding> ApplyEventBindings
    {
        get { return m_applyEventBindings; }
    }

    public List<EventBinding> RevertEventBindings
    {
        get { return m_revertEventBindings; }
    }

    /// <summary>
    /// Returns a new list on each call, so overrides can append to the base result freely.
    /// </summary>
    public virtual List<Type> DefaultAttachEventTypes
    {
        get
        {
            return new List<Type>();
        }
    }

    public virtual List<Type> DefaultDetachEventTypes
    {
        get
        {
            return new List<Type>();
        }
    }

    /// <summary>
    /// Registers the attach and detach listeners of each modifier the owner holds.
    /// </summary>
    public static void Subscribe(IMetaModifierOwner a_owner)
    {
        foreach (var modifier in a_owner.MetaModifiers)
        {
            modifier.Subscribe();
        }
    }

    public static void Unsubscribe(IMetaModifierOwner a_owner)
    {
        foreach (var modifier in a_owner.MetaModifiers)
        {
            modifier.Unsubscribe();
        }
    }

    /// <summary>
    /// The attach event is silent whenever CanApply fails, and the detach event is silent unless
    /// something has been applied; the apply and revert listeners have no show delegate, so they
    /// are never silent.
    /// </summary>
    private void Awake()
    {
        m_attachListener = new Listener(m_attachEventBindings, gameObject, Attach, CanAttach, CanApply);
        m_detachListener = new Listener(m_detachEventBindings, gameObject, Detach, CanDetach, a_agent => m_applyCounter > 0);
        m_applyListener = new Listener(m_applyEventBindings, gameObject, Apply, CanApply, null);
        m_revertListener = new Listener(m_revertEventBindings, gameObject, Revert, CanRevert, null);
    }

    /// <summary>
    /// Unregisters all four listeners; the instance Unsubscribe call also resets the apply counter.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.Unsubscribe(m_applyListener);
        EventManager.Unsubscribe(m_revertListener);
        this.Unsubscribe();
    }

    /// <summary>
    /// Starts the next queued revert with a null agent when none is running; completion clears
    /// m_currentRevert, so at most one revert runs at a time and each frame starts at most one.
    /// </summary>
    private void Update()
    {
        if (m_currentRevert == null && m_revertQueue.Count > 0)
        {
            m_currentRevert = m_revertQueue.Dequeue();
            m_currentRevert.ExecuteAction(Agent.Null, OnCurrentRevertComplete);
        }
    }

    /// <summary>
    /// Deserializes the tasks and makes this object their owner; Attach calls this before any task
    /// runs.
    /// </summary>
    public void Init()
    {
        if (m_init == false)
        {
            m_init = true;
            Deserialize();
            SendTaskOwnerDefaults();
        }
    }

    public void Subscribe()
    {
        EventManager.Instance.Subscribe(m_attachListener);
        EventManager.Instance.Subscribe(m_detachListener);
    }

    /// <summary>
    /// Zeroes the apply counter without running any revert action, then drops only the attach and
    /// detach listeners.
    /// </summary>
    public void Unsubscribe()
    {
        m_applyCounter = 0;
        EventManager.Unsubscribe(m_attachListener);
        EventManager.Unsubscribe(m_detachListener);
    }

    /// <summary>
    /// Attach and detach react only to events whose agent matches this modifier's own agent.
    /// </summary>
    private bool CanAttach(Agent a_agent)
    {
        return CheckAgent(a_agent);
    }

    private bool CanDetach(Agent a_agent)
    {
        return CheckAgent(a_agent);
    }

    /// <summary>
    /// The attach listener is dropped first, so further attach events are ignored until Subscribe
    /// runs again.
    /// </summary>
    private void Attach(Agent a_agent, Action<bool> a_callback)
    {
        EventManager.Unsubscribe(m_attachListener);
        Init();

        EventManager.Instance.Subscribe(m_applyListener);
        EventManager.Instance.Subscribe(m_revertListener);

        // When applying is not allowed, the callback still receives true.
        if (CanApply(a_agent))
        {
            Apply(a_agent, a_callback);
        }
        else if (a_callback != null)
        {
            a_callback(true);
        }
    }

    private void Detach(Agent a_agent, Action<bool> a_callback)
    {
        EventManager.Unsubscribe(m_applyListener);
        EventManager.Unsubscribe(m_revertListener);

        // Reverts only if something was applied; otherwise the callback receives true at once.
        if (m_applyCounter > 0)
        {
            RevertAll(a_callback);
        }
        else if (a_callback != null)
        {
            a_callback(true);
        }
    }

    /// <summary>
    /// Example: a limit of 1 with a counter of 1 refuses; a limit of 0 ignores the counter and lets
    /// the condition decide alone. The condition is checked against this object's blackboard with
    /// no nested blackboards.
    /// </summary>
    private bool CanApply(Agent a_agent)
    {
        if (m_applyLimit > 0 && m_applyCounter >= m_applyLimit)
        {
            return false;
        }

        if (m_conditionTask != null)
        {
            if (m_conditionTask.CheckCondition(a_agent, blackboard, nestedBlackboards) == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Mirror of CanApply: allowed only while an apply is outstanding and the condition now fails,
    /// or when there is no condition.
    /// </summary>
    private bool CanRevert(Agent a_agent)
    {
        if (m_applyCounter <= 0)
        {
            return false;
        }

        if (m_conditionTask != null)
        {
            if (m_conditionTask.CheckCondition(a_agent, blackboard, nestedBlackboards))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The counter rises before the action runs, so CanApply already sees the new count while the
    /// action is still in progress.
    /// </summary>
    private void Apply(Agent a_agent, Action<bool> a_callback)
    {
        m_applyCounter++;
        if (m_applyAction != null)
        {
            m_applyAction.ExecuteAction(a_agent, a_callback);
        }
        else if (a_callback != null)
        {
            a_callback(true);
        }
    }

    /// <summary>
    /// The counter drops before the revert action runs; with no revert action only the counter
    /// changes.
    /// </summary>
    private void Revert(Agent a_agent, Action<bool> a_callback)
    {
        m_applyCounter--;
        if (m_revertAction != null)
        {
            m_revertAction.ExecuteAction(a_agent, a_callback);
        }
        else if (a_callback != null)
        {
            a_callback(true);
        }
    }

    /// <summary>
    /// Snapshots and zeroes the counter, then queues the revert action that many times. Example: a
    /// counter of 3 queues three runs, and the callback fires after the third completes. With no
    /// revert action the counter is still zeroed and the callback fires at once.
    /// </summary>
    private void RevertAll(Action<bool> a_callback)
    {
        int count = m_applyCounter;
        m_applyCounter = 0;
        if (m_revertAction != null)
        {
            m_revertAllCallback = a_callback;
            for (int i = 0; i < count; i++)
            {
                m_revertQueue.Enqueue(m_revertAction);
            }
        }
        else if (a_callback != null)
        {
            a_callback(true);
        }
    }

    /// <summary>
    /// Only the status of the last run reaches the callback; earlier statuses are not kept.
    /// </summary>
    private void OnCurrentRevertComplete(bool a_status)
    {
        m_currentRevert = null;
        if (m_revertQueue.Count == 0 && m_revertAllCallback != null)
        {
            m_revertAllCallback(a_status);
            m_revertAllCallback = null;
        }
    }

    /// <summary>
    /// Subclasses supply the agent the tasks act on and the rule for matching an event's agent
    /// against it.
    /// </summary>
    protected abstract Agent GetAgent();

    protected abstract bool CheckAgent(Agent a_agent);

    public Agent agent
    {
        get
        {
            return GetAgent();
        }
    }

    /// <summary>
    /// Looked up with GetComponent on each access, so it is null when the object has no Blackboard.
    /// </summary>
    public IBlackboard blackboard
    {
        get
        {
            return GetComponent<Blackboard>();
        }
    }

    /// <summary>
    /// Fixed task-system values: no nested blackboards here, and elapsedTime is always 0.
    /// </summary>
    public List<IBlackboard> nestedBlackboards
    {
        get
        {
            return null;
        }
    }

    public float elapsedTime
    {
        get
        {
            return 0;
        }
    }

    public UnityEngine.Object baseObject
    {
        get
        {
            return this;
        }
    }

    /// <summary>
    /// Makes this object the owner of every task that Tasks yields, nested ones included.
    /// </summary>
    public void SendTaskOwnerDefaults()
    {
        foreach (var task in Tasks)
        {
            task.SetOwnerSystem(this);
        }
    }

    /// <summary>
    /// Null event data is ignored, and nothing is sent when the agent is null; the agent's object
    /// needs no receiver for the message.
    /// </summary>
    public void SendEvent(ParadoxNotion.EventData eventData)
    {
        if (eventData == null) { return; }
        var a = agent;
        if (!a.IsNull)
        {
            agent.gameObject.SendMessage("OnCustomEvent", eventData, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Yields each top-level task followed by its nested tasks, in apply, revert, condition order,
    /// skipping unset ones.
    /// </summary>
    public IEnumerable<Task> Tasks
    {
        get
        {
            if (m_applyAction != null)
            {
                yield return m_applyAction;
                foreach (var task in Task.GetTasks(m_applyAction))
                {
                    yield return task;
                }
            }

            if (m_revertAction != null)
            {
                yield return m_revertAction;
                foreach (var task in Task.GetTasks(m_revertAction))
                {
                    yield return task;
                }
            }

            if (m_conditionTask != null)
            {
                yield return m_conditionTask;
                foreach (var task in Task.GetTasks(m_conditionTask))
                {
                    yield return task;
                }
            }
        }
    }

    /// <summary>
    /// Nothing is written back here; the string fields keep whatever they already hold.
    /// </summary>
    public void OnBeforeSerialize()
    {

    }

    /// <summary>
    /// Runs after every deserialization, so the task fields are rebuilt from the strings before
    /// Init runs.
    /// </summary>
    public void OnAfterDeserialize()
    {
        Deserialize();
    }

    private void Deserialize()
    {
        // Skipped when the serializer's runtime optimisations are on and the instance ID is
        // positive, leaving the task fields as they are.
        if (JSONSerializer.RuntimeOptimisations && GetInstanceID() > 0)
        {
            return;
        }

        // An empty string leaves the matching task field unchanged rather than clearing it.
        if (!string.IsNullOrEmpty(m_conditionTaskString))
        {
            m_conditionTask = JSONSerializer.Deserialize<ConditionTask>(m_conditionTaskString);
        }

        if (!string.IsNullOrEmpty(m_applyActionString))
        {
            m_applyAction = JSONSerializer.Deserialize<ActionTask>(m_applyActionString);
        }

        if (!string.IsNullOrEmpty(m_revertActionString))
        {
            m_revertAction = JSONSerializer.Deserialize<ActionTask>(m_revertActionString);
        }
    }

    /// <summary>
    /// Looks up the Card component on this object on each access.
    /// </summary>
    public Card Card
    {
        get
        {
            return GetComponent<Card>();
        }
    }
}

/// <summary>
/// The agent wraps the first T component found on this object.
/// </summary>
public abstract class MetaModifier<T> : MetaModifier where T : Component
{
    protected override Agent GetAgent()
    {
        return Agent.Make(GetComponent<T>());
    }

    /// <summary>
    /// Compares the wrapped objects with static object.Equals, so two different components never
    /// match, while two nulls do.
    /// </summary>
    protected override bool CheckAgent(Agent a_agent)
    {
        return object.Equals(agent.Object, a_agent.Object);
    }
}
