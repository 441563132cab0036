/*
 * Decides whether the agent trial came from a Trial card or an Adventure card by reading the
 * CardType of the Card component on the trial's object.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Trials")]
[Name("Check Trial Type")]
public class ConditionTaskTrialType : ConditionTask<Trial>
{
    /// <summary>
    /// Each entry maps to the CardType of the same name in OnCheck.
    /// </summary>
    public enum TrialType
    {
        Trial,
        Adventure
    }

    [SerializeField, HideInInspector]
    public BBParameter<TrialType> m_trialType = new BBParameter<TrialType>();
    
    //-----------------------------------------------------------------------

    protected override string info {
        get {
            return string.Format("{0} is from a {1} card", agentInfo, m_trialType);
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        Trial trial = agentObject;
        if (trial != null)
        {
            // The Card is looked up on the same GameObject as the trial.
            Card card = trial.GetComponent<Card>();

            // A card of any other CardType fails either way; for example, Adventure selected with
            // a Trial card returns false.
            switch (m_trialType.value)
            {
                case TrialType.Trial:
                    return (card.CardType == CardType.Trial);
                case TrialType.Adventure:
                    return (card.CardType == CardType.Adventure);
            }
        }

        return false;
    }
}
