using ParadoxNotion.Design;

/// <summary>
/// checks if the encounter is the campfire encounter
/// </summary>
[Name("Encounter Is Campfire")]
[Category("Card")]
public class ConditionTaskEncounterCardIsCampfire : ConditionTaskCard
{
    #region Protected Methods

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        // Non-encounter cards, a missing challenge, or a challenge without a campfire card all
        // fail.
        EncounterCard encounter = Card as EncounterCard;
        if (encounter == null)
            return false;

        Challenge challenge = Challenge.Instance;
        if (challenge == null)
            return false;

        EncounterCard campfire = challenge.CampfireCard;
        if (campfire == null)
            return false;

        // Reference equality, so only that exact campfire card instance matches.
        return encounter == campfire;
    }

    #endregion
}
