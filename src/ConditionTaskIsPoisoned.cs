/*
 * Passes exactly when Player.Instance reports the player as poisoned, read fresh on each check.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Name("Is Poisoned")]
public class ConditionTaskIsPoisoned : ConditionTask
{
    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "player is poisoned";
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        return Player.Instance.IsPoisoned;
    }
}
