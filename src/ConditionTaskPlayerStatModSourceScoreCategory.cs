/*
 * Passes only when the stat modification's source is a player score source whose category equals
 * the blackboard value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("PlayerStatModification")]
[Name("Source - Score Category")]
public class ConditionTaskPlayerStatModSourceScoreCategory : ConditionTask<StatModification>
{
    #region Fields

    [SerializeField]
    [HideInInspector]
    public BBParameter<ScoreCategoryEnum> m_scoreCategory = new BBParameter<ScoreCategoryEnum>();

    #endregion Fields

    #region Properties

    protected override string info
    {
        get
        {
            string str = base.info;
            // Appends the parameter's text on a new line after the base info.
            str += "\n " + m_scoreCategory;
            return str;
        }
    }

    #endregion Properties

    #region Methods

    protected override bool OnCheck()
    {
        IStatModSource source = agentObject.Source;

        // Any other source type, and a null source, fails here before the cast.
        if (!(source is Player.ScoreSource))
        {
            return false;
        }

        Player.ScoreSource scoreSource = source as Player.ScoreSource;
        return scoreSource.Category == m_scoreCategory.value;
    }

    #endregion Methods
}
