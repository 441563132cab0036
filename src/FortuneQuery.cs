/*
 * Predicts how far a fortune card's tasks would move a player stat by running each task against a
 * Query object that records the value the task writes instead of applying it. When the action
 * runs, OnExecute walks the fortune's tasks, wraps the live player stat in a fresh Query for each
 * one, and has the subclass's QueryTask run that task against it. Each Query reports the recorded
 * value minus the stat's current value, and the sum goes into the Diff blackboard parameter before
 * EndAction. The base classes come in float and int forms, plain or aimed at the stat's base,
 * offset or multiplier, and the Max Health subclasses supply the stat and the task types.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>
/// Float form of the plain query action: a subclass supplies the stat, its display name, the Diff
/// parameter and how one task is run against a Query.
/// </summary>
public abstract class QueryCardStatModFloatTask : ActionTaskCard
{
    /// <summary>
    /// The stat difference on the player after the fortune is executed.
    /// </summary>
    protected abstract BBParameter<float> Diff
    {
        get;
        set;
    }

    /// <summary>
    /// The live stat each Query reads from; it is read again for every task, so it must stay valid
    /// for the whole loop.
    /// </summary>
    protected abstract IStat<float> PlayerStat
    {
        get;
    }

    protected abstract string PlayerStatName
    {
        get;
    }

    #region Macro Methods

    protected override string info
    {
        get
        {
            return "Query " + agentInfo + " for " + PlayerStatName;
        }
    }

    /// <summary>
    /// If the card is not a FortuneCard or has no fortune, Diff is left unchanged, but EndAction
    /// still runs so the action always finishes in one call.
    /// </summary>
    protected override void OnExecute()
    {
        base.OnExecute();
        FortuneCard fortune = Card as FortuneCard;
        if (fortune != null && fortune.Fortune != null)
        {
            // Running total of the per-task differences; a fortune with no tasks writes 0.
            float diff = 0;
            foreach (var task in fortune.Fortune.Tasks)
            {
                // A fresh Query per task keeps each recorded write separate, so no task sees
                // another's predicted value. For example, with the stat at 10, a task setting 15
                // adds 5 and a task setting 12 adds 2, for a total of 7.
                Query query = new Query(PlayerStat);
                QueryTask(task, query);
                // A task that never calls Set on the query leaves m_value at the starting value,
                // so it adds 0 as long as the real stat has not moved meanwhile.
                diff += query.Diff;
            }
            // Assigning through BBParameter.value writes the result into whatever blackboard
            // variable the parameter is bound to.
            Diff.value = diff;
        }
        
        EndAction();
    }

    /// <summary>
    /// Query do a task and tweak it to only calculate the difference instead of actual setting of stats.
    /// </summary>
    protected abstract void QueryTask(Task a_task, Query a_query);

    #endregion

    /// <summary>
    /// Safely extracts the predicted difference of a fortune without affecting the player state.
    /// </summary>
    public class Query : IStat<float>, IStat<int>
    {

        /// <summary>
        /// The starting value is captured here, so Diff is 0 until a Set call replaces it.
        /// </summary>
        public Query(IStat<float> a_sourceStat)
        {
            m_source = a_sourceStat;
            m_value = m_source.Get();
        }

        /// <summary>
        /// The recorded value minus the live value, so the result is positive when the task would
        /// raise the stat.
        /// </summary>
        public float Diff
        {
            get
            {
                return m_value - Get();
            }
        }

        /// <summary>
        /// Int writes are widened to float and recorded the same way as float writes.
        /// </summary>
        public void Set(int a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            Set((float)a_value, a_callback, a_source);
        }

        /// <summary>
        /// Explicit int view of the live value; the cast truncates toward zero, so 7.9 reads as 7.
        /// </summary>
        int IStat<int>.Get()
        {
            return (int)Get();
        }


        #region IStat<float> implementation

        public bool Active
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Only records the value; the callback and source are ignored and the real stat is never
        /// written.
        /// </summary>
        public void Set(float a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            m_value = a_value;
        }

        private IStat<float> m_source;
        private float m_value;

        /// <summary>
        /// Reads always go to the real stat, so a task computing a relative change starts from the
        /// live value, not from a value recorded earlier.
        /// </summary>
        public float Get()
        {
            return m_source.Get();
        }

        #endregion
    }
}

/// <summary>
/// Category and Name set how this action is grouped and labelled in the NodeCanvas editor.
/// </summary>
[Category("Card/Fortune Query")]
[Name("Max Health (Float)")]
public class QueryCardMaxHealthModFloatTask : QueryCardStatModModifiableFloatTask
{

    /// <summary>
    /// Serialized so the blackboard binding persists, and hidden because it is only reached through
    /// Diff.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<float> m_diff = new BBParameter<float>();

    protected override BBParameter<float> Diff
    {
        get
        {
            return m_diff;
        }

        set
        {
            m_diff = value;
        }
    }

    /// <summary>
    /// Player.Instance.MaxHealth is read each time, so the singleton must exist whenever the action
    /// runs.
    /// </summary>
    protected override IModifiableFloatStat PlayerStat
    {
        get
        {
            return Player.Instance.MaxHealth;
        }
    }

    protected override string PlayerStatName
    {
        get
        {
            return "Max Health";
        }
    }

    /// <summary>
    /// Handles both float and int max-health tasks, which is possible because the Query implements
    /// both the float and int stat interfaces. Any other task type leaves the query untouched and
    /// contributes 0.
    /// </summary>
    protected override void QueryTask(Task a_task, QueryCardStatModModifiableFloatTask.Query a_query)
    {
        if (a_task is SetMaxHealthTask)
        {
            SetMaxHealthTask task = a_task as SetMaxHealthTask;

            // Runs the part of the task that matches Modifiable, which is the same part the Query
            // compares when it computes Diff. A null callback is passed.
            switch (Modifiable)
            {
                case ModifiableType.Base:
                    task.ExecuteOnBase(a_query, null);
                    break;

                case ModifiableType.Offset:
                    task.ExecuteOnOffset(a_query, null);
                    break;

                case ModifiableType.Multiplier:
                    task.ExecuteOnMultiplier(a_query, null);
                    break;

                // Reached only for an enum value outside the three named members, for example one
                // forced in by a cast or bad serialized data.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        else if (a_task is SetMaxHealthIntTask)
        {
            // Same dispatch as the float branch; the int task runs against the same query through
            // its int interface.
            SetMaxHealthIntTask task = a_task as SetMaxHealthIntTask;
            switch (Modifiable)
            {
                case ModifiableType.Base:
                    task.ExecuteOnBase(a_query, null);
                    break;

                case ModifiableType.Offset:
                    task.ExecuteOnOffset(a_query, null);
                    break;

                case ModifiableType.Multiplier:
                    task.ExecuteOnMultiplier(a_query, null);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

    }
}

/// <summary>
/// Int counterpart of the float max-health action; its Diff and recorded values are whole numbers.
/// </summary>
[Category("Card/Fortune Query")]
[Name("Max Health (Int)")]
public class QueryCardMaxHealthModIntTask : QueryCardStatModModifiableIntTask
{

    [SerializeField, HideInInspector]
    public BBParameter<int> m_diff = new BBParameter<int>();

    protected override BBParameter<int> Diff
    {
        get
        {
            return m_diff;
        }

        set
        {
            m_diff = value;
        }
    }

    /// <summary>
    /// The same MaxHealth object is returned here as an IModifiableIntStat.
    /// </summary>
    protected override IModifiableIntStat PlayerStat
    {
        get
        {
            return Player.Instance.MaxHealth;
        }
    }

    protected override string PlayerStatName
    {
        get
        {
            return "Max Health";
        }
    }

    /// <summary>
    /// Checks the int task first and the float task second, so float writes are truncated when they
    /// reach the int Query.
    /// </summary>
    protected override void QueryTask(Task a_task, QueryCardStatModModifiableIntTask.Query a_query)
    {
        if (a_task is SetMaxHealthIntTask)
        {
            SetMaxHealthIntTask task = a_task as SetMaxHealthIntTask;

            switch (Modifiable)
            {
                case ModifiableType.Base:
                    task.ExecuteOnBase(a_query, null);
                    break;

                case ModifiableType.Offset:
                    task.ExecuteOnOffset(a_query, null);
                    break;

                case ModifiableType.Multiplier:
                    task.ExecuteOnMultiplier(a_query, null);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        else if (a_task is SetMaxHealthTask)
        {
            SetMaxHealthTask task = a_task as SetMaxHealthTask;
            switch (Modifiable)
            {
                case ModifiableType.Base:
                    task.ExecuteOnBase(a_query, null);
                    break;

                case ModifiableType.Offset:
                    task.ExecuteOnOffset(a_query, null);
                    break;

                case ModifiableType.Multiplier:
                    task.ExecuteOnMultiplier(a_query, null);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}

/// <summary>
/// Int form of the plain query action; it follows the same per-task loop as the float form, but
/// every sum and difference is an int.
/// </summary>
public abstract class QueryCardStatModIntTask : ActionTaskCard
{
    /// <summary>
    /// The stat difference on the player after the fortune is executed.
    /// </summary>
    protected abstract BBParameter<int> Diff
    {
        get;
        set;
    }

    protected abstract IStat<int> PlayerStat
    {
        get;
    }

    protected abstract string PlayerStatName
    {
        get;
    }

    #region Macro Methods

    protected override string info
    {
        get
        {
            return "Query " + agentInfo + " for " + PlayerStatName;
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        FortuneCard fortune = Card as FortuneCard;
        if (fortune != null && fortune.Fortune != null)
        {
            int diff = 0;
            foreach (var task in fortune.Fortune.Tasks)
            {
                Query query = new Query(PlayerStat);
                QueryTask(task, query);
                // Integer addition, so a large total could wrap silently, since no overflow check
                // is made.
                diff += query.Diff;
            }
            Diff.value = diff;
        }
        
        EndAction();
    }

    /// <summary>
    /// Query do a task and tweak it to only calculate the difference instead of actual setting of stats.
    /// </summary>
    protected abstract void QueryTask(Task a_task, Query a_query);

    #endregion

    /// <summary>
    /// Safely extracts the predicted difference of a fortune without affecting the player state.
    /// </summary>
    public class Query : IStat<int>, IStat<float>
    {

        /// <summary>
        /// The starting value is captured from the int stat, so Diff is 0 until a Set call replaces
        /// it.
        /// </summary>
        public Query(IStat<int> a_sourceStat)
        {
            m_source = a_sourceStat;
            m_value = m_source.Get();
        }

        public int Diff
        {
            get
            {
                return m_value - Get();
            }
        }

        public void Set(int a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            m_value = a_value;
        }

        /// <summary>
        /// Widens the live int value, so a float reader sees the exact whole number.
        /// </summary>
        float IStat<float>.Get()
        {
            return Get();
        }


        #region IStat<int> implementation

        public bool Active
        {
            get
            {
                return true;
            }
        }

        private IStat<int> m_source;
        private int m_value;

        public int Get()
        {
            return m_source.Get();
        }

        /// <summary>
        /// Float writes are cast to int before being recorded, truncating toward zero: 4.9 becomes
        /// 4 and -4.9 becomes -4.
        /// </summary>
        public void Set(float a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            Set((int)a_value, a_callback, a_source);
        }

        #endregion
    }
}

/// <summary>
/// Float query action aimed at a modifiable stat, where m_modifiable picks whether the base value,
/// the offset or the multiplier is compared.
/// </summary>
public abstract class QueryCardStatModModifiableFloatTask : ActionTaskCard
{
    /// <summary>
    /// Selects which part of the stat a Query snapshots and compares against in Diff.
    /// </summary>
    public enum ModifiableType
    {
        Base,
        Offset,
        Multiplier
    }

    /// <summary>
    /// The stat difference on the player after the fortune is executed.
    /// </summary>
    protected abstract BBParameter<float> Diff
    {
        get;
        set;
    }
    
    protected abstract IModifiableFloatStat PlayerStat
    {
        get;
    }

    protected abstract string PlayerStatName
    {
        get;
    }

    /// <summary>
    /// Serialized and editor-hidden; the public Modifiable getter exposes it read-only to
    /// subclasses and to the Query constructor.
    /// </summary>
    [SerializeField, HideInInspector]
    public ModifiableType m_modifiable;

    public ModifiableType Modifiable
    {
        get
        {
            return m_modifiable;
        }
    }

    #region Macro Methods

    /// <summary>
    /// Appends the enum name, for example "Query &lt;agent&gt; for Max Health Offset".
    /// </summary>
    protected override string info
    {
        get
        {
            return "Query " + agentInfo + " for " + PlayerStatName + " " + Modifiable;
        }
    }
    
    protected override void OnExecute()
    {
        base.OnExecute();
        FortuneCard fortune = Card as FortuneCard;
        if (fortune != null && fortune.Fortune)
        {
            float diff = 0;
            foreach (var task in fortune.Fortune.Tasks)
            {
                // The chosen part is passed in so that each Query snapshots and compares that same
                // part.
                Query query = new Query(PlayerStat, Modifiable);
                QueryTask(task, query);
                diff += query.Diff;
            }
            Diff.value = diff;
        }

        EndAction();
    }


    /// <summary>
    /// Query do a task and tweak it to only calculate the difference instead of actual setting of stats.
    /// </summary>
    protected abstract void QueryTask(Task a_task, Query a_query);

    #endregion

    /// <summary>
    /// Safely extracts the predicted difference of a fortune without affecting the player state.
    /// </summary>
    public class Query : IModifiableFloatStat, IModifiableIntStat, IStat<float>, IStat<int>
    {

        /// <summary>
        /// m_modifiable must be assigned before Get(m_modifiable) is called, because that call
        /// reads the selected part of the stat.
        /// </summary>
        public Query(IModifiableFloatStat a_source, ModifiableType a_modifiableType)
        {
            m_source = a_source;
            m_modifiable = a_modifiableType;
            m_value = Get(m_modifiable);
        }

        /// <summary>
        /// For example, in Offset mode with the live offset at 2, a task that calls SetOffset(5)
        /// gives 5 - 2 = 3.
        /// </summary>
        public float Diff
        {
            get
            {
                return m_value - Get(m_modifiable);
            }
        }

        /// <summary>
        /// Maps the mode to a live getter; Base reads the stat's main value through Get().
        /// </summary>
        private float Get(ModifiableType a_modifiable)
        {
            switch (a_modifiable)
            {
                case ModifiableType.Base:
                    return Get();

                case ModifiableType.Offset:
                    return GetOffset();

                case ModifiableType.Multiplier:
                    return GetMultiplier();

                // Also thrown from the constructor, so an out-of-range mode fails as soon as the
                // Query is built.
                default:
                    throw new ArgumentOutOfRangeException("a_modifiableType", m_modifiable, null);
            }
        }

        /// <summary>
        /// SetOffset, SetMultiplier and Set all write the single m_value, so Diff compares whatever
        /// was written last with the getter chosen by m_modifiable.
        /// </summary>
        public void SetOffset(float a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            Set(a_value, a_callback, a_source);
        }

        public void SetMultiplier(float a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            Set(a_value, a_callback, a_source);
        }

        public float GetOffset()
        {
            return m_source.GetOffset();
        }

        public float GetMultiplier()
        {
            return m_source.GetMultiplier();
        }

        public void SetOffset(int a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            SetOffset((float)a_value, a_callback, a_source);
        }

        public void SetMultiplier(int a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            SetMultiplier((float)a_value, a_callback, a_source);
        }

        /// <summary>
        /// The int views of the offset and multiplier truncate, so a multiplier of 1.5 reads as 1.
        /// </summary>
        int IModifiableIntStat.GetOffset()
        {
            return (int)GetOffset();
        }

        int IModifiableIntStat.GetMultiplier()
        {
            return (int)GetMultiplier();
        }

        public void Set(int a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            Set((float)a_value, a_callback, a_source);
        }

        int IStat<int>.Get()
        {
            return (int)Get();
        }
        
       
        #region IStat<float> implementation

        public bool Active
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The only place m_value changes after construction; the real stat is never touched.
        /// </summary>
        public void Set(float a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            m_value = a_value;
        }

        private IModifiableFloatStat m_source;
        private ModifiableType m_modifiable;
        private float m_value;

        public float Get()
        {
            return m_source.Get();
        }

        #endregion
    }
}
/// <summary>
/// Int form of the modifiable query action; it matches the float form except that values are ints
/// and float input is truncated.
/// </summary>
public abstract class QueryCardStatModModifiableIntTask : ActionTaskCard
{
    public enum ModifiableType
    {
        Base,
        Offset,
        Multiplier
    }

    /// <summary>
    /// The stat difference on the player after the fortune is executed.
    /// </summary>
    protected abstract BBParameter<int> Diff
    {
        get;
        set;
    }

    protected abstract IModifiableIntStat PlayerStat
    {
        get;
    }

    protected abstract string PlayerStatName
    {
        get;
    }

    [SerializeField, HideInInspector]
    public ModifiableType m_modifiable;

    public ModifiableType Modifiable
    {
        get
        {
            return m_modifiable;
        }
    }

    #region Macro Methods

    protected override string info
    {
        get
        {
            return "Query " + agentInfo + " for " + PlayerStatName + " " + Modifiable;
        }
    }
    
    protected override void OnExecute()
    {
        base.OnExecute();
        FortuneCard fortune = Card as FortuneCard;
        if (fortune != null && fortune.Fortune != null)
        {
            int diff = 0;
            foreach (var task in fortune.Fortune.Tasks)
            {
                // As in the float form, each task gets its own Query bound to the same stat and
                // the same part.
                Query query = new Query(PlayerStat, Modifiable);
                QueryTask(task, query);
                diff += query.Diff;
            }
            Diff.value = diff;
        }
        
        EndAction();
    }


    /// <summary>
    /// Query do a task and tweak it to only calculate the difference instead of actual setting of stats.
    /// </summary>
    protected abstract void QueryTask(Task a_task, Query a_query);

    #endregion

    /// <summary>
    /// Safely extracts the predicted difference of a fortune without affecting the player state.
    /// </summary>
    public class Query : IModifiableIntStat, IModifiableFloatStat, IStat<int>, IStat<float>
    {

        /// <summary>
        /// Snapshots the selected part of the int stat; Diff is 0 until one of the setters records
        /// a new value.
        /// </summary>
        public Query(IModifiableIntStat a_source, ModifiableType a_modifiable)
        {
            m_source = a_source;
            m_modifiable = a_modifiable;
            m_value = Get(m_modifiable);
        }

        public int Diff
        {
            get
            {
                return m_value - Get(m_modifiable);
            }
        }

        /// <summary>
        /// Same dispatch as the float version, but it returns ints straight from the int stat.
        /// </summary>
        private int Get(ModifiableType a_modifiable)
        {
            switch (a_modifiable)
            {
                case ModifiableType.Base:
                    return Get();

                case ModifiableType.Offset:
                    return GetOffset();

                case ModifiableType.Multiplier:
                    return GetMultiplier();

                default:
                    throw new ArgumentOutOfRangeException("a_modifiableType", m_modifiable, null);
            }
        }

        /// <summary>
        /// Like SetMultiplier below, this routes to Set(int), so all three setters share one
        /// recorded value.
        /// </summary>
        public void SetOffset(int a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            Set(a_value, a_callback, a_source);
        }

        public void SetMultiplier(int a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            Set(a_value, a_callback, a_source);
        }

        public int GetOffset()
        {
            return m_source.GetOffset();
        }

        public int GetMultiplier()
        {
            return m_source.GetMultiplier();
        }

        /// <summary>
        /// Float offsets and multipliers are truncated before they are recorded:
        /// SetMultiplier(1.5f) records 1.
        /// </summary>
        public void SetOffset(float a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            SetOffset((int)a_value, a_callback, a_source);
        }

        public void SetMultiplier(float a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            SetMultiplier((int)a_value, a_callback, a_source);
        }

        /// <summary>
        /// Widens the int offset and multiplier for callers that use the float interface; no
        /// precision is lost.
        /// </summary>
        float IModifiableFloatStat.GetOffset()
        {
            return GetOffset();
        }

        float IModifiableFloatStat.GetMultiplier()
        {
            return GetMultiplier();
        }

        /// <summary>
        /// Float base writes also truncate toward zero before they are recorded.
        /// </summary>
        public void Set(float a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            Set((int)a_value, a_callback, a_source);
        }

        float IStat<float>.Get()
        {
            return Get();
        }

        #region IStat<int> implementation

        public bool Active
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Records the value without forwarding it, so the player's stat stays unchanged while the
        /// fortune is queried.
        /// </summary>
        public void Set(int a_value, Action<Agent> a_callback, IStatModSource a_source)
        {
            m_value = a_value;
        }

        private IModifiableIntStat m_source;
        private ModifiableType m_modifiable;
        private int m_value;

        public int Get()
        {
            return m_source.Get();
        }

        #endregion
    }
}
