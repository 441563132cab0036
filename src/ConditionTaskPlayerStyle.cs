/*
 * Compares the player's customisation style index with a configured integer, and fails when no
 * Player instance exists.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Name("Player Style")]
public class ConditionTaskPlayerStyle : ConditionTask
{
    /// <summary>
    /// Defaults to 0 and may be bound to a blackboard variable.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<int> m_style = new BBParameter<int>(0);

    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "Player style is " + m_style.value;
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        // A missing player makes the condition false before Customisation is read.
        if (Player.Instance == null)
            return false;

        return Player.Instance.Customisation.Style == m_style.value;
    }
}
