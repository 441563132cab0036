/*
 * Looks for the token owner card's id in the profile's token owners, in the token manager's
 * pending tokens, or in both, depending on the two flags. Either match passes, and with both flags
 * off the check fails. info builds text such as "Player has <id> in profile or bowl".
 */
using System.Linq;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Name("Has Token (DEPRECATED)")]
public class ConditionTaskHasToken : ConditionTask
{
    [SerializeField, HideInInspector]
    public bool m_checkProfile = false;

    [SerializeField, HideInInspector]
    public bool m_checkBowl = false;

    [SerializeField, HideInInspector]
    public CardLink m_tokenOwner = new CardLink();

    //-----------------------------------------------------------------------
 
    protected override string info
    {
        get
        {
            Card card = m_tokenOwner.Resolve();
            if (card == null)
                return "<b>*SPECIFY TOKEN*</b>";

            string text = "Player has " + card.CardData.Id + " in ";
            if (m_checkProfile)
            {
                text += "profile";
                if (m_checkBowl)
                    text += " or ";
            }
            if (m_checkBowl)
                text += "bowl";
            return text;
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        // The profile is checked first, and the pending tokens are scanned only when that fails.
        if (m_checkProfile && ProfileManager.Instance.Profile.TokenOwners.Contains(m_tokenOwner.Resolve().CardData.Id))
            return true;

        // Pending tokens match when their owner's Id equals the linked card's id.
        if (m_checkBowl && TokenManager.Instance.Pending.Any(t => t.Owner.Id == m_tokenOwner.Resolve().CardData.Id))
            return true;

        return false;
    }
    protected override bool OnCheckPossibility()
    {
        return OnCheck();
    }
}
