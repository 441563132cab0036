/*
 * Feeds the player's current fame as the first operand and m_value as the second into the base
 * comparison.
 */
using UnityEngine;

public class ConditionPlayerFame : ConditionInt
{
    [SerializeField] private int m_value;
    
    public override bool Check()
    {
        if (Player.Instance == null)
        {
            return false;
        }

        return CheckInt(Player.Instance.Fame.Get(), m_value);
    }
}
