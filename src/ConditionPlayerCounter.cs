/*
 * Passes whenever a player controller instance exists. Unity's bool conversion treats a destroyed
 * controller as absent.
 */
using UnityEngine;

public class ConditionPlayerCounter : Condition
{
    public override bool Check()
    {
        PlayerController controller = PlayerController.Instance;
        
        if (!controller)
        {
            return false;
        }

        return true;
    }
}
