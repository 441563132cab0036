/*
 * Passes unless the agent card has a shard type that ShardManager can still give for the current
 * profile. It also passes when shards are disabled or the card or its shard type is missing.
 * OnCheckPossibility runs the same test.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Name("Has Shard")]
public class ConditionTaskHasShard : ConditionTask<CardLink>
{
    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            string text = "Player has won " + agentInfo + " shard";
            return text;
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        if (!ShardManager.DISABLE_SHARDS)
        {
            Card card = agentObject.Resolve();
            // CanGiveShard returning true is read as the shard not yet won, so the condition
            // fails.
            if (card != null && card.ShardType != null && ShardManager.CanGiveShard(card, ProfileManager.Instance.Profile))
                return false;
        }

        return true;
    }
    protected override bool OnCheckPossibility()
    {
        return OnCheck();
    }
}
