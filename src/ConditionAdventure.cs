/*
 * True only when the player instance, its trials data and that data's adventure card all exist.
 */
using UnityEngine;

public class ConditionAdventure : Condition
{
    public override bool Check()
    {
        var player = Player.Instance;
        if (player == null)
        {
            return false;
        }

        var data = player.TrialsData;
        if (data == null)
        {
            return false;
        }

        var card = data.AdventureCard;
        if(card == null)
        {
            return false;
        }

        return true;
    }
}
