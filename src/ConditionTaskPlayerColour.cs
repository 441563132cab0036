/*
 * Compares the player's customisation colour index with a configured integer, and fails when no
 * Player instance exists.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Name("Player Colour")]
public class ConditionTaskPlayerColour : ConditionTask
{
    /// <summary>
    /// Defaults to 0 and may be bound to a blackboard variable.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<int> m_colour = new BBParameter<int>(0);

    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "Player colour is " + m_colour.value;
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        // A missing player makes the condition false rather than reading Customisation.
        if (Player.Instance == null)
            return false;

        return Player.Instance.Customisation.Colour == m_colour.value;
    }
}
