/*
 * Two fortune-query tasks, one float and one int, that tie the shared query base classes to the
 * player's Food stat. Each one supplies the difference parameter, the stat read from
 * Player.Instance on every access, a display name, and a QueryTask hook that passes the query to a
 * food setter task.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card/Fortune Query")]
[Name("Food (Float)")]
public class QueryCardFoodModFloatTask : QueryCardStatModFloatTask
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
        get { return Player.Instance.Food; }
    }

    protected override string PlayerStatName
    {
        get { return "Food"; }
    }
    /// <summary>
    /// Tries the float food setter first and then the int one; any other task type is ignored.
    /// </summary>
    protected override void QueryTask(Task a_task, Query a_query)
    {
        if (a_task is SetFoodFloatTask)
            ((SetFoodFloatTask)a_task).ExecuteOn(a_query);
        else if (a_task is SetFoodTask)
            ((SetFoodTask)a_task).ExecuteOn(a_query);
    }

    #endregion
}

[Category("Card/Fortune Query")]
[Name("Food (Int)")]
public class QueryCardFoodModIntTask : QueryCardStatModIntTask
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
        get { return Player.Instance.Food; }
    }

    protected override string PlayerStatName
    {
        get { return "Food"; }
    }
    /// <summary>
    /// Works like the float variant but tests the int setter first; both setter kinds are still
    /// accepted.
    /// </summary>
    protected override void QueryTask(Task a_task, Query a_query)
    {
        if (a_task is SetFoodTask)
            ((SetFoodTask)a_task).ExecuteOn(a_query);
        else if (a_task is SetFoodFloatTask)
            ((SetFoodFloatTask)a_task).ExecuteOn(a_query);
    }

    #endregion
}
