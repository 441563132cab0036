using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// check whether a given card has its shard unlocked and ready for retrieval via the AI reveal
/// </summary>
[Name("Can Win Shard")]
public class ConditionCanWinShard : ConditionTask<CardLink>
{
    #region Constructors

    /// <summary>
    /// info
    /// </summary>
    protected override string info { get { string result = "Can the player win " + agentInfo + " shard"; return result; } }

	#endregion
    #region Protected Methods

    /// <summary>
    /// check conditions
    /// </summary>
    /// <returns></returns>
    protected override bool OnCheck()
    {
        // When shards are disabled the check is always false, whatever the card.
        if (!ShardManager.DISABLE_SHARDS)
        {
            Card card = agentObject.Resolve();
            if (card != null)
            {
                // A card that cannot be resolved fails. Otherwise the result depends on the
                // current profile.
                return ShardManager.CanGiveShard(card, ProfileManager.Instance.Profile);
            }
        }
        return false;
    }

    /// <summary>
    /// can the condition poss ever be satisfied
    /// </summary>
    /// <returns></returns>
    protected override bool OnCheckPossibility()
    {
        // Possibility is the live check itself, so a shard that cannot be won now is reported as
        // never winnable.
        return OnCheck();
    }

    #endregion
}
