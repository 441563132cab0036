/*
 * Compares the player's customisation gender with a configured value, and fails when no Player
 * instance exists.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Name("Player Gender")]
public class ConditionTaskPlayerGender : ConditionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<PlayerGender> m_gender = new BBParameter<PlayerGender>(PlayerGender.Female);

    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "Player is " + m_gender.value;
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        // A missing player makes the condition false before Customisation is read.
        if (Player.Instance == null)
            return false;

        return Player.Instance.Customisation.Gender == m_gender.value;
    }
}
