/*
 * Stores a card's score in an integer variable: the current score, or the original score when the
 * flag is set. A missing or null agent card writes 0 instead of leaving the variable unchanged.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Get Card Score")]
[Category("Scoring")]
public class GetScoreTask :ActionTaskCard
{
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_getOriginalScoreValue = new BBParameter<bool>();

    [SerializeField, HideInInspector]
    public BBParameter<int> m_targetScore = new BBParameter<int>();

    #region ActionTask Messages
    protected override string info
    {
        get
        {
            string targetInfo = (!m_getOriginalScoreValue) ? "current score" : "original score";
            string output = base.info;
            output += "\n get " + targetInfo + " from " + agentInfo ;
            return output;
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        // Both a null agent and an agent reporting IsNull count as no card.
        if (agentObject == null || agentObject.IsNull)
        {
            m_targetScore.value = 0;
        }
        else
        {
            m_targetScore.value = (!m_getOriginalScoreValue) ? Card.ScoreValue : Card.OriginalScoreValue;
        }

        EndAction();
    }
    #endregion
}
