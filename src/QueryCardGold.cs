/*
 * Two fortune-query tasks, one float and one int, that tie the shared query base classes to the
 * player's Gold stat. Each one provides the difference parameter, the stat fetched from
 * Player.Instance on every access, a display name, and a QueryTask hook that passes the query to a
 * gold setter task.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card/Fortune Query")]
[Name("Gold (Float)")]
public class QueryCardGoldModFloatTask : QueryCardStatModFloatTask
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
        get { return Player.Instance.Gold; }
    }

    protected override string PlayerStatName
    {
        get { return "Gold"; }
    }
    /// <summary>
    /// Checks for the float gold setter before the int one; tasks of any other type are left alone.
    /// </summary>
    protected override void QueryTask(Task a_task, Query a_query)
    {
        if (a_task is SetGoldFloatTask)
            ((SetGoldFloatTask)a_task).ExecuteOn(a_query);
        else if (a_task is SetGoldTask)
            ((SetGoldTask)a_task).ExecuteOn(a_query);
    }

    #endregion
}

[Category("Card/Fortune Query")]
[Name("Gold (Int)")]
public class QueryCardGoldModIntTask : QueryCardStatModIntTask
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
        get { return Player.Instance.Gold; }
    }

    protected override string PlayerStatName
    {
        get { return "Gold"; }
    }
    /// <summary>
    /// The int variant checks the int setter first, but it still accepts the float setter.
    /// </summary>
    protected override void QueryTask(Task a_task, Query a_query)
    {
        if (a_task is SetGoldTask)
            ((SetGoldTask)a_task).ExecuteOn(a_query);
        else if (a_task is SetGoldFloatTask)
            ((SetGoldFloatTask)a_task).ExecuteOn(a_query);
    }

    #endregion
}
