// Stand-in for NodeCanvas.Framework's tasks (the game's fork of NodeCanvas): Task, ActionTask (executes on an
// agent and a blackboard, runs until it ends with success or failure, reports its status and calls back),
// ConditionTask (checks, optionally inverted), their typed-agent forms, ActionList and ConditionList, and the
// task system that owns them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public enum Status { Failure = 0, Success = 1, Running = 2, Resting = 3, Error = 4, Optional = 5 }

    // What owns and runs tasks: its agent and blackboards.
    public interface ITaskSystem
    {
        Agent agent { get; }
        IBlackboard blackboard { get; }
        List<IBlackboard> nestedBlackboards { get; }
        UnityEngine.Object baseObject { get; }
    }

    public interface ITaskAssignable
    {
        Task task { get; set; }
    }

    public interface ITaskAssignable<T> : ITaskAssignable where T : Task
    {
    }

    // Marks a field whose text may hold variables to parse.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class IncludeParseVariablesAttribute : Attribute { }

    [Serializable]
    public abstract class Task
    {
        // The agent that a task runs on in place of the one it is given: any object, as agents are (a component, a
        // card link...), most often a blackboard variable.
        [Serializable]
        public class TaskAgent : BBParameter<object>
        {
        }

        // Marks a task that may run without an agent.
        [AttributeUsage(AttributeTargets.Class)]
        public sealed class AllowNullAgentAttribute : Attribute { }

        public Node _node;
        public bool _isActive = true;
        public TaskAgent overrideAgent;

        [NonSerialized] private ITaskSystem m_ownerSystem;
        [NonSerialized] private Agent m_agent;
        [NonSerialized] private IBlackboard m_blackboard;
        [NonSerialized] private List<IBlackboard> m_nestedBlackboards;

        public ITaskSystem ownerSystem { get { return m_ownerSystem; } }

        // The node the task is on; null when it is on none.
        public Node node { get { return _node; } set { _node = value; } }

        public Agent agent { get { return m_agent; } }

        public IBlackboard blackboard { get { return m_blackboard; } }

        public List<IBlackboard> nestedBlackboards { get { return m_nestedBlackboards; } }

        public bool isActive { get { return _isActive; } set { _isActive = value; } }

        public string name
        {
            get
            {
                var attribute = GetType().GetCustomAttribute<NameAttribute>(true);
                return attribute != null ? attribute.name : ReflectionTools.FriendlyName(GetType());
            }
        }

        protected virtual string info { get { return name; } }

        public string summaryInfo { get { return info; } }

        public bool AgentIsOverride
        {
            get { return overrideAgent != null; }
            set { overrideAgent = value ? (overrideAgent ?? new TaskAgent()) : null; }
        }

        public bool agentIsOverride { get { return AgentIsOverride; } set { AgentIsOverride = value; } }

        public TaskAgent OverrideAgent { get { return overrideAgent; } set { overrideAgent = value; } }

        public string agentInfo { get { return overrideAgent != null ? overrideAgent.ToString() : "<b>owner</b>"; } }

        public virtual IEnumerable<string> IconNames { get { return Enumerable.Empty<string>(); } }

        // The type the task's agent must be; null when any agent does.
        public virtual Type agentType { get { return null; } }

        public void SetOwnerSystem(ITaskSystem a_ownerSystem)
        {
            m_ownerSystem = a_ownerSystem;
            OnValidate(a_ownerSystem);
        }

        protected virtual void OnValidate(ITaskSystem newOwnerSystem) { }

        public virtual string Validate() { return null; }

        // Takes the agent (or the override agent) and the blackboards, and binds the task's parameters to them.
        protected void Set(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
        {
            m_blackboard = a_blackboard;
            m_nestedBlackboards = a_nestedBlackboards;
            BBParameter.SetBBFields(this, a_blackboard, a_nestedBlackboards);
            Agent overriding = Agent.Make(overrideAgent != null ? overrideAgent.value : null);
            m_agent = !overriding.IsNull ? overriding : a_agent;
        }

        // The tasks held in a list task, and theirs.
        public static IEnumerable<Task> GetTasks(Task a_task)
        {
            IEnumerable<Task> children = a_task is ActionList ? ((ActionList)a_task).actions.Cast<Task>()
                : a_task is ConditionList ? ((ConditionList)a_task).conditions.Cast<Task>()
                : Enumerable.Empty<Task>();
            foreach (Task child in children)
            {
                if (child == null) continue;
                yield return child;
                foreach (Task grandChild in GetTasks(child)) yield return grandChild;
            }
        }

        // The task system itself when it is a T, else what its agent is or carries.
        public static T GetOwner<T>(ITaskSystem a_ownerSystem) where T : class
        {
            if (a_ownerSystem == null) return null;
            return a_ownerSystem as T ?? a_ownerSystem.agent.GetComponent<T>();
        }

        // Lets go of what the task holds (the events it listens to) when it is done with for good; the fork calls it
        // as a graph is torn down, which the stand-in's graphs never are.
        public virtual void Dispose() { }

        // A task is no behaviour of its own: its coroutines run on one behaviour that all tasks share.
        protected Coroutine StartCoroutine(IEnumerator a_routine)
        {
            if (s_routines == null)
            {
                var runner = new GameObject("Task Coroutines");
                UnityEngine.Object.DontDestroyOnLoad(runner);
                s_routines = runner.AddComponent<TaskCoroutines>();
            }
            return s_routines.StartCoroutine(a_routine);
        }

        private static TaskCoroutines s_routines;

        private sealed class TaskCoroutines : MonoBehaviour { }

        public override string ToString() { return info; }
    }

    [Serializable]
    public abstract class ActionTask : Task
    {
        [NonSerialized] private Status m_status = Status.Resting;
        [NonSerialized] private bool m_paused;
        [NonSerialized] private float m_startTime;
        [NonSerialized] private Action<bool> m_callback;

        // Called with the outcome whenever the action ends: true, false, or null when it was stopped.
        [NonSerialized] public Action<bool?> OnEndAction;

        public Status status { get { return m_status; } }

        public bool isRunning { get { return m_status == Status.Running; } }

        public bool isPaused { get { return m_paused; } }

        public float elapsedTime { get { return isRunning ? Time.time - m_startTime : 0f; } }

        // Runs the action; it answers Running until it ends, then Success or Failure. An inactive action counts as
        // done at once (Optional).
        public Status ExecuteAction(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
        {
            if (!isActive)
            {
                Action<bool> done = m_callback;
                m_callback = null;
                if (OnEndAction != null) OnEndAction(true);
                if (done != null) done(true);
                return Status.Optional;
            }
            if (isRunning)
            {
                m_paused = false;
                return m_status;
            }
            Set(a_agent, a_blackboard, a_nestedBlackboards);
            m_status = Status.Running;
            m_paused = false;
            m_startTime = Time.time;
            OnExecute();
            return m_status;
        }

        // Runs the action and calls a_callback with its success when it ends.
        public void ExecuteAction(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards, Action<bool> a_callback)
        {
            if (isRunning) EndAction(null);
            m_callback = a_callback;
            ExecuteAction(a_agent, a_blackboard, a_nestedBlackboards);
        }

        // Runs on the blackboards of the task's owner.
        public void ExecuteAction(Agent a_agent, Action<bool> a_callback)
        {
            ITaskSystem owner = ownerSystem;
            ExecuteAction(a_agent, owner != null ? owner.blackboard : blackboard, owner != null ? owner.nestedBlackboards : nestedBlackboards, a_callback);
        }

        public void EndAction() { EndAction(true); }

        // Ends the action with success or failure; null stops it.
        public void EndAction(bool? success)
        {
            if (!isRunning) return;
            m_status = success == null ? Status.Resting : success.Value ? Status.Success : Status.Failure;
            m_paused = false;
            OnStop();
            Action<bool> callback = m_callback;
            m_callback = null;
            if (OnEndAction != null) OnEndAction(success);
            if (callback != null && success != null) callback(success.Value);
        }

        public void PauseAction()
        {
            if (!isRunning || m_paused) return;
            m_paused = true;
            OnPause();
        }

        public void ResetStatus()
        {
            m_status = Status.Resting;
        }

        protected virtual void OnExecute() { }

        protected virtual void OnStop() { }

        protected virtual void OnPause() { }
    }

    [Serializable]
    public abstract class ActionTask<T> : ActionTask where T : class
    {
        public override Type agentType { get { return typeof(T); } }

        // The agent as a T: the object itself or a component it carries.
        public T agentObject { get { return agent.GetComponent<T>(); } }
    }

    [Serializable]
    public abstract class ConditionTask : Task
    {
        public bool _invert;

        public bool CheckCondition(Agent agent, IBlackboard blackboard, List<IBlackboard> nestedBlackboards)
        {
            if (!isActive) return false;
            Set(agent, blackboard, nestedBlackboards);
            return OnCheck() != _invert;
        }

        protected virtual bool OnCheck() { return true; }

        // Whether the condition could hold at all; a condition may tell.
        protected virtual bool OnCheckPossibility() { return true; }
    }

    [Serializable]
    public abstract class ConditionTask<T> : ConditionTask where T : class
    {
        public override Type agentType { get { return typeof(T); } }

        public T agentObject { get { return agent.GetComponent<T>(); } }
    }

    // Actions run one after another (the list fails at the first that fails) or all at once.
    [Serializable]
    public class ActionList : ActionTask
    {
        public enum ActionsExecutionMode { ActionsRunInSequence, ActionsRunInParallel }

        public ActionsExecutionMode executionMode;
        public List<ActionTask> actions = new List<ActionTask>();

        [NonSerialized] private int m_current;
        [NonSerialized] private int m_finished;
        [NonSerialized] private int m_currentIndex = -1;

        // The index in actions of the action the sequence runs now, or ran last.
        public int CurrentActionIndex { get { return m_currentIndex; } }

        protected override string info
        {
            get { return actions.Count == 0 ? "No Actions" : string.Join("\n", actions.Where(a => a != null).Select(a => a.summaryInfo)); }
        }

        protected override void OnExecute()
        {
            m_current = 0;
            m_finished = 0;
            var active = actions.Where(a => a != null && a.isActive).ToList();
            if (active.Count == 0)
            {
                EndAction(true);
                return;
            }
            if (executionMode == ActionsExecutionMode.ActionsRunInSequence)
            {
                RunNext(active);
                return;
            }
            foreach (ActionTask action in active)
            {
                action.ExecuteAction(agent, blackboard, nestedBlackboards, s => OnParallelEnd(s, active.Count));
            }
        }

        private void RunNext(List<ActionTask> a_active)
        {
            if (!isRunning) return;
            if (m_current >= a_active.Count)
            {
                EndAction(true);
                return;
            }
            ActionTask action = a_active[m_current++];
            m_currentIndex = actions.IndexOf(action);
            action.ExecuteAction(agent, blackboard, nestedBlackboards, s =>
            {
                if (s) RunNext(a_active);
                else EndAction(false);
            });
        }

        private void OnParallelEnd(bool a_success, int a_count)
        {
            if (!isRunning) return;
            if (!a_success)
            {
                EndAction(false);
                return;
            }
            if (++m_finished == a_count) EndAction(true);
        }

        protected override void OnStop()
        {
            foreach (ActionTask action in actions)
            {
                if (action != null && action.isRunning) action.EndAction(null);
            }
        }

        protected override void OnPause()
        {
            foreach (ActionTask action in actions)
            {
                if (action != null) action.PauseAction();
            }
        }
    }

    // Conditions that must all hold, or of which any one suffices.
    [Serializable]
    public class ConditionList : ConditionTask
    {
        public enum ConditionsCheckMode { AllTrueRequired, AnyTrueSuffice }

        public ConditionsCheckMode checkMode;
        public List<ConditionTask> conditions = new List<ConditionTask>();

        protected override string info
        {
            get { return conditions.Count == 0 ? "No Conditions" : string.Join(checkMode == ConditionsCheckMode.AllTrueRequired ? "\nAND " : "\nOR ", conditions.Where(c => c != null).Select(c => c.summaryInfo)); }
        }

        protected override bool OnCheck()
        {
            var active = conditions.Where(c => c != null && c.isActive).ToList();
            if (checkMode == ConditionsCheckMode.AllTrueRequired)
            {
                return active.All(c => c.CheckCondition(agent, blackboard, nestedBlackboards));
            }
            return active.Count == 0 || active.Any(c => c.CheckCondition(agent, blackboard, nestedBlackboards));
        }
    }
}
