using ParadoxNotion.Design;

/// <summary>
/// checks whether a trial card can use its campfire power
/// </summary>
[Category("Trials")]
[Name("Trial Campfire Power")]
public class ConditionTaskCardTrialCampfirePower : ConditionTaskCard
{
    /// <summary>
    /// info
    /// </summary>
    protected override string info { get { return "Can use " + agentInfo + " campfire power"; } }

    #region Protected Methods

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        TrialCard trialCard = Card as TrialCard;
        // A card that is not a trial card fails rather than throwing. Only trial cards carry a
        // campfire power.
        return trialCard != null && trialCard.CanUseCampfirePower;
    }

    #endregion
}
