/*
 * A card condition that adds up how much a fortune card's tasks would change one player stat,
 * health, food or gold, and compares the total with a configured integer. QueryValue walks the
 * fortune's tasks, builds a query around the chosen player stat for each, lets QueryTask pass it
 * to a matching stat-setting task through ExecuteOn, and adds the Diff the query reports. OnCheck
 * applies one of five comparison operators to that sum, and info describes the same choice using
 * PlayerStatName.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;

/// <summary>
/// checks a fortune card for how much it will alter player stats
/// </summary>
[Name("Fortune Value")]
[Category("Card")]
public class ConditionTaskFortuneCardIntValue : ConditionTaskCard
{
    /// <summary>
    /// fortune value check types
    /// </summary>
    public enum CheckType
    {
        /// <summary>
        /// equal
        /// </summary>
        Equal,

        /// <summary>
        /// less than
        /// </summary>
        LessThan,

        /// <summary>
        /// less than or equal
        /// </summary>
        LessThanEqual,

        /// <summary>
        /// greater than
        /// </summary>
        GreaterThan,

        /// <summary>
        /// greater than or equal
        /// </summary>
        GreaterThanEqual
    }

    /// <summary>
    /// stat types supported by the fortune card
    /// </summary>
    public enum StatType
    {
        /// <summary>
        /// health
        /// </summary>
        Health,

        /// <summary>
        /// food
        /// </summary>
        Food,

        /// <summary>
        /// gold
        /// </summary>
        Gold
    }

    /// <summary>
    /// Operator applied as summed diff OP m_value.
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public CheckType m_checkType;
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public BBParameter<int> m_value;
    /// <summary>
    /// Defaults to Gold; PlayerStat, PlayerStatName and QueryTask also treat any unlisted value as
    /// Gold through their default branches.
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public StatType m_statType = ConditionTaskFortuneCardIntValue.StatType.Gold;


    #region Protected Methods

    /// <summary>
    /// player stat to check
    /// </summary>
    protected IStat<int> PlayerStat
    {
        get
        {
            // Hands each query the player's own stat object for the selected type, so QueryValue
            // relies on Player.Instance being available.
            switch (m_statType)
            {
                case StatType.Health:
                    return Player.Instance.Health;
                case StatType.Food:
                    return Player.Instance.Food;
                case StatType.Gold:
                default:
                    return Player.Instance.Gold;
            }
        }
    }

    /// <summary>
    /// player stat name
    /// </summary>
    protected string PlayerStatName
    {
        get
        {
            switch (m_statType)
            {
                case StatType.Health:
                    return "Health";
                case StatType.Food:
                    return "Food";
                case StatType.Gold:
                default:
                    return "Gold";
            }
        }
    }

    /// <summary>
    /// query task for stat
    /// </summary>
    protected void QueryTask(Task a_task, QueryCardStatModIntTask.Query a_query)
    {
        // Only the two task types tied to the selected stat, an int and a float variant, run the
        // query; any other task is skipped, leaving the query as it was constructed.
        switch (m_statType)
        {
            case StatType.Health:
                if (a_task is SetHealthIntTask)
                    ((SetHealthIntTask)a_task).ExecuteOn(a_query, null);
                else if (a_task is SetHealthTask)
                    ((SetHealthTask)a_task).ExecuteOn(a_query, null);
                break;
            case StatType.Food:
                if (a_task is SetFoodTask)
                    ((SetFoodTask)a_task).ExecuteOn(a_query, null);
                else if (a_task is SetFoodFloatTask)
                    ((SetFoodFloatTask)a_task).ExecuteOn(a_query, null);
                break;
            case StatType.Gold:
            default:
                if (a_task is SetGoldTask)
                    ((SetGoldTask)a_task).ExecuteOn(a_query, null);
                else if (a_task is SetGoldFloatTask)
                    ((SetGoldFloatTask)a_task).ExecuteOn(a_query, null);
                break;
        }
    }

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        FortuneCard fortuneCard = Card as FortuneCard;
        // A missing card or missing fortune fails the check before any task is queried.
        if (fortuneCard == null || fortuneCard.Fortune == null)
            return false;

        // query value
        float value = QueryValue(fortuneCard);

        // check value using condition set
        switch (m_checkType)
        {
            // The int sum is widened to float and compared with the int threshold; for example,
            // tasks reporting diffs of +3 and -1 sum to 2, so GreaterThan 1 passes and Equal 3
            // fails.
            case CheckType.Equal:
                return value == m_value.value;
            case CheckType.LessThan:
                return value < m_value.value;
            case CheckType.LessThanEqual:
                return value <= m_value.value;
            case CheckType.GreaterThan:
                return value > m_value.value;
            case CheckType.GreaterThanEqual:
                return value >= m_value.value;
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// query stat modifier intrinsic value
    /// </summary>
	protected int QueryValue(FortuneCard a_card)
    {
        int value = 0;

        FortuneCard fortuneCard = a_card;
        if (fortuneCard != null && fortuneCard.Fortune != null)
        {
            // A fresh query per task means each task's Diff is read on its own and then added, so
            // two gold tasks reporting 5 and 2 give 7.
            foreach (Task task in fortuneCard.Fortune.Tasks)
            {
                QueryCardStatModIntTask.Query queryParams = new QueryCardStatModIntTask.Query(PlayerStat);
                QueryTask(task, queryParams);
                value += queryParams.Diff;               
            }
        }

        // Stays 0 when the card or its fortune is null.
        return value;
    }

    /// <summary>
    /// info
    /// </summary>
    protected override string info 
    { 
        get 
        {
            // Pairs the stat name with the operator and threshold, case for case with OnCheck's
            // switch.
            switch (m_checkType)
            {
                case CheckType.Equal:
                    return "Fortune " + PlayerStatName + " value is equal to " + m_value.value;
                case CheckType.LessThan:
                    return "Fortune " + PlayerStatName + " value is less than " + m_value.value;
                case CheckType.LessThanEqual:
                    return "Fortune " + PlayerStatName + " value is less than or equal to " + m_value.value;
                case CheckType.GreaterThan:
                    return "Fortune " + PlayerStatName + " value is greater than " + m_value.value;
                case CheckType.GreaterThanEqual:
                    return "Fortune " + PlayerStatName + " value is greater than or equal to " + m_value.value;
                default:
                    throw new NotSupportedException();
            }
        } 
    }

    #endregion
}
