/*
 * A component placed next to a card, addon or shard that holds a list of token data entries, each
 * carrying card rewards. It works out whether those rewards can still be given to a player
 * profile. Its ID is taken lazily from whichever card, addon or shard component is present. Static
 * helpers decide whether an owner is already in play, look up an owner by ID across the asset
 * libraries, and apply an owner's rewards while recording the activation in the profile.
 * BuildTokenInstance gives each data entry the local string library before building the token.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class TokenOwner : MonoBehaviour, ICardHolderProxy, IStringLibraryOwner, IValidatable
{
	/// <summary>
	/// Static callback shared by all owners; ApplyData raises it with the activated owner's data
	/// list.
	/// </summary>
	public static Token.DataDelegate OnAnyTokenActivated { get; set; }
	
    [SerializeField]
    private List<Token.Data> m_tokenDataCollection = new List<Token.Data>();

    [SerializeField] int m_tokenPriority = 0;

	[SerializeField] private TokenAppearanceLink	m_appearanceLink = new TokenAppearanceLink();

	private LocalStringLibrary m_stringLibrary;
	/// <summary>
	/// Set only by BuildTokenInstance, so it stays null until that runs.
	/// </summary>
	private Token m_tokenInstance;
	private bool m_forceTokenAppearance;
	private string m_id;

    //----------------------------------------------

    public Card Card { get { return GetComponent<Card>(); } }
	public Addon Addon { get { return GetComponent<Addon>(); } }
	public ShardType Shard { get { return GetComponent<ShardType>(); } }
	
	public string Id { 
		get {
			// The ID is computed on first access and cached. If no card, addon or shard component
			// yields an ID, the field stays empty, so every later access retries the calculation
			// and logs the message.
			if (string.IsNullOrEmpty(m_id)) {
				CalculateId();
			}

			if (string.IsNullOrEmpty(m_id)) {
				Debug.Log("[TokenOwner] Token owner " + name + " has an empty ID, this should not happen!");
			}
			return m_id;
		} 
	}

    //--------------------------------------------
    public List<Token.Data> TokenDataCollection { get { return m_tokenDataCollection; } }
	public Token TokenInstance { get { return m_tokenInstance; } }
	public int TokenPriority { get { return m_tokenPriority; } }

	public bool ForceTokenAppearance { get { return m_forceTokenAppearance; } set { m_forceTokenAppearance = value; } }
	public TokenAppearance AppearancePrefab { get { return m_appearanceLink.Resolve(); } set { m_appearanceLink.Set(value); } }

    //--------------------------------------------
    public bool WonThisChallenge
    {
	    get
	    {
		    TokenManager tokenManager = TokenManager.Instance;
		    // Matches by ID rather than by reference, so a different owner instance with the same
		    // ID also counts as having won.
		    if (tokenManager.Pending.Any(t => t.Owner.Id == Id))
		    {
			    return true;
		    }
		    return false;
	    }
    }

    //--------------------------------------------
    public int TotalRewards
    {
        // Counts the reward entries across all data entries. For example, two entries that each
        // have 2 adds and 1 unpin give 6. A null list gives 0.
        get { return TokenDataCollection?.Sum(c => c.Rewards.Add.Count + c.Rewards.Remove.Count + c.Rewards.Unpin.Count) ?? 0; }
    }

    public bool AnyRewards
    {
        get
        {
            // Same test as TotalRewards > 0, but it returns at the first entry that has any add,
            // remove or unpin, without summing.
            if (TokenDataCollection != null)
            {
                for (int i = 0; i < TokenDataCollection.Count; i++)
                {
                    Token.Data tokenData = TokenDataCollection[i];
                    CardRewards rewards = tokenData.Rewards;
                    if (rewards.Add.Count > 0 || rewards.Remove.Count > 0 || rewards.Unpin.Count > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    //----------- HELPER METHODS --------------------------
    public static bool CanGiveTokens(TokenOwner a_tokenOwner, Fentera.Data.ProfileData a_profileData)
	{
		bool inPlay = IsInPlay(a_tokenOwner, a_profileData);
		// An owner can give tokens only when it is not already in play and has at least one reward
		// entry, so an owner with empty rewards never can.
		return !inPlay && a_tokenOwner.AnyRewards;
	}

    public static bool IsInPlay(TokenOwner a_tokenOwner, Fentera.Data.ProfileData a_profileData)
	{
		// On a challenge card, the card's own reward token counts as in play once the profile
		// shows that challenge completed at least once. Any other owner, on a challenge card or
		// not, counts once its ID is in the profile's activated owner list.
		ChallengeCard challengeCard = a_tokenOwner.Card as ChallengeCard;
		if (challengeCard != null)
		{
			if (a_tokenOwner == challengeCard.ChallengeRewardToken)
			{
				for (int i = 0; i < a_profileData.ChallengeData.Count; ++i)
				{
					Fentera.Data.ChallengeData challengeData = a_profileData.ChallengeData[i];
					if (challengeData.Id == a_tokenOwner.Id && challengeData.TimesCompleted > 0)
					{
						return true;
					}
				}
			}
			else if (a_profileData.TokenOwners.Contains(a_tokenOwner.Id))
			{
				return true;
			}
		}
		else if (a_profileData.TokenOwners.Contains(a_tokenOwner.Id))
		{
			return true;
		}

		// Even with no profile record, an owner counts as in play if the token manager's current
		// bet or any pending token refers to the same ID. If there is no manager, these checks are
		// skipped.
		TokenManager tokenManager = TokenManager.Instance;
		if (tokenManager != null)
		{
			if (tokenManager.HasBet && tokenManager.CurrentBet.TokenOwner.Id == a_tokenOwner.Id)
			{
				return true;
			}

			if (tokenManager.Pending.Any(t => t.Owner.Id == a_tokenOwner.Id))
			{
				return true;
			}
		}

		return false;
	}

    //--------------------------------------------
    public static TokenOwner GetTokenOwnerById(string a_id)
	{
		// Searches cards first, then token addons, then shard types, and returns the first match;
		// returns null for an empty ID or when there is no asset manager.
		if (string.IsNullOrEmpty(a_id))
		{
			Debug.Log("TokenOwner with Empty ID");
			return null;
		}

		AssetManager assetManager = AssetManager.Instance;
		if (assetManager == null)
		{
			return null;
		}
        
        foreach (Card card in assetManager.Cards.Assets)
        {
            if (card.TokenOwner != null && card.TokenOwner.Id == a_id)
            {
                return card.TokenOwner;
            }
        }

	    foreach (Addon addon in assetManager.Addons.Assets)
	    {
		    var tokenAddon = addon as TokenAddon;
		    if (tokenAddon != null && tokenAddon.TokenOwner != null && tokenAddon.TokenOwner.Id == a_id)
		    {
			    return tokenAddon.TokenOwner;
		    }
	    }

        foreach (ShardType shardType in assetManager.ShardTypes.Assets)
        {
	        // Shard owners are found through the shard manager for each shard type, not read from
	        // a component property.
	        TokenOwner owner = ShardManager.GetOwnerForId(shardType, a_id);
	        if (owner != null)
	        {
		        return owner;
	        }
        }

        return null;
    }

    public static void ApplyData(TokenOwner a_tokenOwner)
	{
		// Rewards are applied first, then the global callback is raised, then the ID is recorded
		// so IsInPlay reports true for this owner from then on. IDs already present are not added
		// again, which keeps the lists free of duplicates.
		CardRewards.ApplyRewards(a_tokenOwner.GetRewards());

		if (OnAnyTokenActivated != null)
		{
			OnAnyTokenActivated.Invoke(a_tokenOwner.TokenDataCollection);
		}
        
		// Track the activation:
        var profileData = ProfileManager.Instance.Profile;
		if (!profileData.TokenOwners.Contains(a_tokenOwner.Id))
		{
			profileData.TokenOwners.Add(a_tokenOwner.Id);
		}
		
		// Owners backed by an addon are also added to a separate addon list in the profile.
		if (a_tokenOwner.Addon != null && !profileData.AddonTokenOwners.Contains(a_tokenOwner.Id))
		{
			profileData.AddonTokenOwners.Add(a_tokenOwner.Id);
		}
	}

	public void BuildTokenInstance()
	{
		foreach (Token.Data data in TokenDataCollection)
		{
			// The library is assigned before Token.Build, so the built token's data already
			// references it.
			data.Library = StringLibrary as LocalStringLibrary;
		}

		m_tokenInstance = Token.Build(AppearancePrefab, this);
	}

	//-------------------------------------------
	private void CalculateId()
	{
		// Checks the card first, then the addon, then the shard; an object with several of these
		// takes its ID from the first one found.
		if (Card != null)
		{
			m_id = Card.CardData.Id;
		}
		else if (Addon != null)
		{
			m_id = Addon.AssetId;
		}
		else if (Shard != null)
		{
			m_id = ShardManager.GetTokenID(Shard, this);
		}
    }

	public IEnumerable<CardRewards> GetRewards()
	{
		// Yields each data entry's rewards lazily; ApplyData passes this sequence to
		// CardRewards.ApplyRewards.
		foreach (Token.Data data in TokenDataCollection)
		{
			yield return data.Rewards;
		}
	}

	public IEnumerable<Card> GetRewardCards()
	{
		foreach (Token.Data data in TokenDataCollection)
		{
			// Flattens the cards of every data entry's rewards, in list order.
			foreach (Card card in data.Rewards.GetCards())
			{
				yield return card;
			}
		}
	}

	public IEnumerable<CardRewards.Entry> GetRewardAddCards()
	{
		foreach (Token.Data data in TokenDataCollection)
		{
			foreach (CardRewards.Entry card in data.Rewards.Add)
			{
				yield return card;
			}
		}
	}

	//-------------------------------------------
	public IEnumerable<ICardHolder> GetCardHolders()
	{
		// The reward objects themselves serve as this proxy's card holders.
		foreach (Token.Data data in TokenDataCollection)
		{
			yield return data.Rewards;
		}
	}

	public IEnumerable<ICardHolderProxy> GetCardHolderProxies()
	{
		// This owner reports no nested proxies.
		yield break;
	}

	/// <summary>
	/// Caches the LocalStringLibrary component on first use. Unity's bool conversion treats a
	/// destroyed component as missing, so in that case it is looked up again.
	/// </summary>
	public StringLibrary StringLibrary => m_stringLibrary ? m_stringLibrary : m_stringLibrary = GetComponent<LocalStringLibrary>();

	//-------------------------------------------
	public IEnumerable<IValidatable> Validatables
	{
		get
		{
			for (int i = 0; i < TokenDataCollection.Count; i++)
			{
				// Each entry's rewards are offered as a nested validatable item.
				yield return TokenDataCollection[i].Rewards;
			}
		}
	}
    
	public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
	{
	}
}
