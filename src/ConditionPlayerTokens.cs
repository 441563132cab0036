/*
 * Passes only when two inclusive comparisons both hold: the pending token count against
 * m_pendingTokens, and the profile's token owner count against m_profileTokens. Each comparison
 * has its own check type. It fails early without a player, a profile manager or a loaded profile,
 * and the first failing comparison returns false. For example, 3 pending with LessThanEqual 5
 * passes, but then 2 profile owners with GreaterThanEqual 3 fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fentera.Data;

public class ConditionPlayerTokens : Condition
{
    public enum TokenCheckType
    {
        LessThanEqual,
        GreaterThanEqual
    }

    [SerializeField] private TokenCheckType m_pendingTokenCheckType;
    [SerializeField] private TokenCheckType m_profileTokenCheckType;
    [SerializeField] private int m_pendingTokens;
    [SerializeField] private int m_profileTokens;
    public override bool Check()
    {
        Player player = Player.Instance;
        if (player == null)
        {
            return false;
        }
        
        ProfileManager profileManager = ProfileManager.Instance;
        if (profileManager == null)
        {
            return false;
        }

        global::Fentera.Data.ProfileData profileData = profileManager.Profile;
        if (profileData == null)
        {
            return false;
        }

        // check pending tokens
        int pendingTokens = TokenManager.Instance.Pending.Count;
        // This switch only rejects; a satisfied check breaks out and falls through to the profile
        // check.
        switch (m_pendingTokenCheckType)
        {
            case TokenCheckType.LessThanEqual:
                if (pendingTokens > m_pendingTokens)
                {
                    return false;
                }

                break;
            case TokenCheckType.GreaterThanEqual:
                if (pendingTokens < m_pendingTokens)
                {
                    return false;
                }

                break;
            default:
                throw new NotSupportedException();
        }
        
        // check profile tokens
        List<TokenOwner> profileTokenOwners = new List<TokenOwner>();
        // One entry is added per stored id, including any that resolve to null, so the count
        // equals the number of ids in the profile, duplicates included.
        profileData.TokenOwners.ForEach(s =>
        {
            profileTokenOwners.Add(TokenOwner.GetTokenOwnerById(s));
        });

        switch (m_profileTokenCheckType)
        {
            case TokenCheckType.LessThanEqual:
                if (profileTokenOwners.Count > m_profileTokens)
                {
                    return false;
                }

                break;
            case TokenCheckType.GreaterThanEqual:
                if (profileTokenOwners.Count < m_profileTokens)
                {
                    return false;
                }

                break;
            default:
                throw new NotSupportedException();
        }

        // Reached only when both comparisons held.
        return true;
    }
}
