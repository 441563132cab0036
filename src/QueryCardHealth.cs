/*
 * Two fortune-query tasks, one float and one int, that tie the shared query base classes to the
 * player's Health stat. Each one returns the difference parameter, the stat read from
 * Player.Instance on every access, a display name, and a QueryTask hook that forwards the query to
 * a health setter task.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card/Fortune Query")]
[Name("Health (Float)")]
public class QueryCardHealthModFloatTask : QueryCardStatModFloatTask
{
    [SerializeField, HideInInspector]
    public BBParameter<float> m_diff = new BBParameter<float>();

    #region Overrides

    protected override BBParameter<float> Diff
    {
        get { return m_diff; }
        set { m_diff = value; }
    }

    protected override IStat<float> PlayerStat
    {
        get { return Player.Instance.Health; }
    }

    protected override string PlayerStatName
    {
        get { return "Health"; }
    }
    /// <summary>
    /// Tries SetHealthTask before SetHealthIntTask; any other task type does nothing.
    /// </summary>
    protected override void QueryTask(Task a_task, Query a_query)
    {
        if (a_task is SetHealthTask)
            ((SetHealthTask)a_task).ExecuteOn(a_query);
        else if (a_task is SetHealthIntTask)
            ((SetHealthIntTask)a_task).ExecuteOn(a_query);
    }

    #endregion
}

[Category("Card/Fortune Query")]
[Name("Health (Int)")]
public class QueryCardHealthModIntTask : QueryCardStatModIntTask
{
    [SerializeField, HideInInspector]
    public BBParameter<int> m_diff = new BBParameter<int>();

    #region Overrides

    protected override BBParameter<int> Diff
    {
        get { return m_diff; }
        set { m_diff = value; }
    }

    protected override IStat<int> PlayerStat
    {
        get { return Player.Instance.Health; }
    }

    protected override string PlayerStatName
    {
        get { return "Health"; }
    }
    /// <summary>
    /// The order is reversed from the float variant, with SetHealthIntTask checked first, and
    /// SetHealthTask is still accepted.
    /// </summary>
    protected override void QueryTask(Task a_task, Query a_query)
    {
        if (a_task is SetHealthIntTask)
            ((SetHealthIntTask)a_task).ExecuteOn(a_query);
        else if (a_task is SetHealthTask)
            ((SetHealthTask)a_task).ExecuteOn(a_query);
    }

    #endregion
}
