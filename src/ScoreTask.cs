using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

// Scores the agent card's score value in a category of the run's score; ends once the score is applied.
[Name("Score Card")]
[Category("Scoring")]
public class ScoreTask : ActionTaskCard
{
    [SerializeField, HideInInspector]
    public BBParameter<ScoreCategoryEnum> m_scoreCategory = new BBParameter<ScoreCategoryEnum>(ScoreCategoryEnum.EncounterSucceed);

    protected override string info
    {
        get { return "Score " + agentInfo + " in " + m_scoreCategory; }
    }

    protected override void OnExecute()
    {
        Card card = Card;
        // Without a card, the action ends with nothing scored.
        if (card == null)
        {
            EndAction();
            return;
        }

        // EndAction is the completion callback, so the action keeps running until the score is
        // applied. The source is null when the owner system is not an IStatModSource.
        Player.Instance.AddScore(m_scoreCategory.value, card.CardData.Id, card.ScoreValue, true, ownerSystem as IStatModSource, () => EndAction());
    }
}

// Scores a quantity of points that no card gives in a category of the run's score.
[Name("Score Anything")]
[Category("Scoring")]
public class ScoreAnythingTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<ScoreCategoryEnum> m_scoreCategory = new BBParameter<ScoreCategoryEnum>(ScoreCategoryEnum.Special);

    [SerializeField, HideInInspector]
    public BBParameter<int> m_quantity = new BBParameter<int>();

    protected override string info
    {
        get { return "Score " + m_quantity + " in " + m_scoreCategory; }
    }

    protected override void OnExecute()
    {
        // The same id as ScoreUtils.GENERIC_POINTS.
        Player.Instance.AddScore(m_scoreCategory.value, "generic", m_quantity.value, true, ownerSystem as IStatModSource, () => EndAction());
    }
}
