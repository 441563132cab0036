/*
 * Checks a card link. It passes when the player owns that card's token in the profile, has one
 * pending in the token manager, or either, depending on two flags. With both flags off it always
 * fails. The possibility check equals the real check.
 */
using System;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Has Token")]
public class ConditionTaskPlayerHasToken : ConditionTask<CardLink>
{
    #region Fields

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_checkProfile = new BBParameter<bool>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_checkBowl = new BBParameter<bool>();

    #endregion Fields

    #region Properties

    protected override string info
    {
        get
        {
            // With both flags set the text ends "profile or bowl".
            string str = "Player has " + agentInfo + " token in ";

            if (m_checkProfile)
            {
                str += "profile";

                if (m_checkBowl)
                {
                    str += " or ";
                }
            }

            if (m_checkBowl)
            {
                str += "bowl";
            }

            return str;
        }
    }

    #endregion Properties

    #region Methods

    protected override bool OnCheck()
    {
        Card card = agentObject.Resolve();

        if (card != null)
        {
            if (m_checkProfile.value)
            {
                // Profile ownership is matched by the card data Id.
                if (ProfileManager.Instance.Profile.TokenOwners.Contains(card.CardData.Id))
                { return true; }
            }

            if (m_checkBowl.value)
            {
                // A pending token matches when its owner's Id equals the card data Id, and the
                // first match ends the scan.
                if (TokenManager.Instance.Pending.Any(t => t.Owner.Id == card.CardData.Id))
                { return true; }
            }
        }

        return false;
    }

    protected override bool OnCheckPossibility() { return OnCheck(); }

    #endregion Methods
}
