/*
 * Compares the ethnicity in the player's customisation with a configured value, and fails when no
 * Player instance exists.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Name("Player Origin")]
public class ConditionTaskPlayerOrigin : ConditionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<PlayerEthnicity> m_origin = new BBParameter<PlayerEthnicity>(PlayerEthnicity.African);

    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "Player origin is " + m_origin.value;
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        // A missing player makes the condition false before Customisation is read.
        if (Player.Instance == null)
            return false;

        return Player.Instance.Customisation.Ethnicity == m_origin.value;
    }
}
