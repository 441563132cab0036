using ParadoxNotion.Design;

/// <summary>
/// checks whether an encounter card is revealed
/// </summary>
[Category("Card")]
[Name("Encounter Card Revealed")]
public class ConditionTaskEncounterCardRevealed : ConditionTaskCard
{
    #region Constructors

    /// <summary>
    /// info
    /// </summary>
    protected override string info { get { return "is revealed"; } }

	#endregion
    #region Protected Methods

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        EncounterCard encounter = Card as EncounterCard;
        // A card that is not an encounter fails rather than throwing.
        return encounter != null && encounter.Revealed;
    }

    #endregion
}
