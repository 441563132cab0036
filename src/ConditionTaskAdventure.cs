using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// check if the player is currently embarking on an adventure
/// </summary>
[Name("Adventure")]
public class ConditionTaskAdventure : ConditionTask
{
    #region Constructors

    /// <summary>
    /// constructor
    /// </summary>
	public ConditionTaskAdventure()
	{
	}

	#endregion
    #region Protected Methods

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
	{
        AdventureCard card = Player.Instance.TrialsData.AdventureCard;
        // An adventure is in progress exactly when the trials data holds an adventure card. Null
        // means none.
        return card != null;
	}

    #endregion
}
