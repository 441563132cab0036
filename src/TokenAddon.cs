/*
 * Addon wrapping a token owner: its starting cards are the owner's reward cards, and adding it to
 * a profile hands the owner to AddToken.
 */
using System;
using UnityEngine;
using Fentera.Data;
using System.Collections.Generic;
using System.Linq;

public class TokenAddon : Addon 
{
    [SerializeField] private TokenOwner m_tokenOwner;
	
    public TokenAddon()
    {

    }

    public TokenOwner TokenOwner 
    { 
        get { return m_tokenOwner; } 
    }

    public override IEnumerable<Card> StartingCards
    {
        get 
        {
            if (m_tokenOwner != null)
            {
                foreach (var reward in m_tokenOwner.GetRewardAddCards())
                {
                    yield return reward.Card;
                }
            }
        }
    }

    /// <summary>
    /// Counts as added when the profile's TokenOwners contains the owner id, or the saved player
    /// data has a token owner record with that id; a null owner gives false.
    /// </summary>
    public override bool HasBeenAdded(ProfileData a_data)
    {
        if (m_tokenOwner != null)
        {
            if (a_data.TokenOwners.Contains(m_tokenOwner.Id)) 
            {
                return true;
            }

            if (a_data.SaveData != null &&
                a_data.SaveData.PlayerData != null)
            {
                return a_data.SaveData.PlayerData.TokenOwnerData.Any(c => c.Id == m_tokenOwner.Id);
            }
        }
        return false;
    }

	public override bool AddToProfile(ProfileData a_data)
	{
        // Both a token owner and met unlock requirements are needed; otherwise nothing is added
        // and false is returned.
        if (m_tokenOwner != null && HasMetRequirements(a_data))
		{
            AddToken(a_data, m_tokenOwner);
            return true;
		}
        return false;
	}
}
