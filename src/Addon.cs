/*
 * Defines the abstract base for content that belongs to one or more addon sets, plus a
 * serializable link type that references such content. An addon counts as known or available when
 * any of its parent sets reports known or unlocked. Its unlock rule is checked against the
 * profile's challenge records. Subclasses override HasBeenAdded and AddToProfile, and their
 * AddToProfile can call AddToken. AddToken places a token owner's token either straight into the
 * bowl or through TokenManager.AddAddonToken, depending on save data and game state.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentera.Data;
using System.Linq;
using System;

public abstract class Addon : MonoBehaviour, IAsset, ISerializationCallbackReceiver, IStringLibraryOwner
{
    /// <summary>
    /// Selects the branch HasMetRequirements takes; only SpecificChallenge reads
    /// m_specificChallengeReq and only NumberOfChallenges reads m_numberOfChallengesReq.
    /// </summary>
    public enum UnlockRequirement
    {
        None,
        SpecificChallenge,
        NumberOfChallenges
    }

    [SerializeField] [HideInInspector] private string m_assetGuid;
    [SerializeField] private string m_id;
    /// <summary>
    /// Parent sets are kept as id-based links; AddParent keeps at most one link per set id.
    /// </summary>
    [SerializeField] private List<AddonSetLink> m_parentSets = new List<AddonSetLink>();
    [SerializeField] private UnlockRequirement m_requirementType;
    [SerializeField] private int m_numberOfChallengesReq;
    [SerializeField] [AssetLinkType(typeof(ChallengeCard))]
    private CardLink m_specificChallengeReq;
    [SerializeField] private bool m_assetVisible;

    protected Addon()
    {

    }

    /// <summary>
    /// The base returns null rather than an empty sequence, so callers iterating this must handle
    /// null for subclasses that do not override it.
    /// </summary>
    public virtual IEnumerable<Card> StartingCards { get { return null; } }

    #region AssetFields

    public string AssetGuid { get { return m_assetGuid; } }

    public string AssetId
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public List<AddonSetLink> ParentSets { get { return m_parentSets; } }

    public UnlockRequirement RequirementType { get { return m_requirementType; } }

    /// <summary>
    /// Gives null whenever the requirement type is not SpecificChallenge, even if a challenge link
    /// is still serialized.
    /// </summary>
    public Card SpecificChallenge
    {
        get
        {
            if(m_requirementType == UnlockRequirement.SpecificChallenge) return m_specificChallengeReq.Resolve();
            return null;
        }
    }

    public int NumberOfChallengesRequirement { get { return m_numberOfChallengesReq; } }

    #endregion

    public void AddParent(AddonSet a_set)
    {
        // Duplicates are detected by comparing each link's Id with the set's AssetId, so adding
        // the same set twice has no effect.
        if(!m_parentSets.Any(s => s.Id == a_set.AssetId))
        {
            m_parentSets.Add(new AddonSetLink(a_set));
        }
    }

    public void RemoveParent(AddonSet a_set)
    {
        // RemoveAll drops every link carrying that id, not just the first.
        m_parentSets.RemoveAll(s => s.Id == a_set.AssetId);
    }

    /// <summary>
    /// Returns true as soon as one parent set is known; an addon with no parent sets is never
    /// known.
    /// </summary>
    public bool IsKnown()
    {
        foreach (AddonSetLink setLink in m_parentSets)
        {
            AddonSet addonSet = setLink.Resolve();
            if(addonSet.IsKnown)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same scan as IsKnown but on IsUnlocked; with no parent sets the result is false.
    /// </summary>
    public bool IsAvailable()
    {
        foreach (AddonSetLink setLink in m_parentSets)
        {
            AddonSet addonSet = setLink.Resolve();
            if (addonSet.IsUnlocked)
            {
                return true;
            }
        }
        return false;
    }

    public bool HasMetRequirements(ProfileData a_data)
    {
        return HasMetRequirements(a_data.ChallengeData);
    }

    /// <summary>
    /// Example: with NumberOfChallenges and a requirement of 3, records completed 2, 0, 1 and 5
    /// times give a count of 3, so the result is true. With SpecificChallenge, a matching record
    /// with TimesCompleted 0 still fails. Failed cases break out of the switch to the final false.
    /// </summary>
    public bool HasMetRequirements(List<ChallengeData> a_challengeData)
    {
        switch (m_requirementType)
        {
            case UnlockRequirement.None:
                return true;
            case UnlockRequirement.SpecificChallenge:
                // Matches on the link's Id without resolving the card.
                ChallengeData foundChallenge = a_challengeData.FirstOrDefault(c => c.Id == m_specificChallengeReq.Id);
                if(foundChallenge != null && foundChallenge.TimesCompleted > 0)
                {
                    return true;
                }
                break;
            case UnlockRequirement.NumberOfChallenges:
                // Counts records completed at least once, not the total number of completions.
                int completedCount = a_challengeData.Count(c => c.TimesCompleted > 0);
                if(completedCount >= m_numberOfChallengesReq)
                {
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// With these defaults, a subclass overriding neither method reports itself as already added
    /// and is never added by ApplyNewAddons.
    /// </summary>
    public virtual bool HasBeenAdded(ProfileData a_data)
    {
        return true;
    }

    public virtual bool AddToProfile(ProfileData a_data)
    {
        return false;
    }

    /// <summary>
    /// With save data present, the token goes to TokenManager.AddAddonToken in GameState_Post and
    /// into the bowl otherwise. Without save data, a first run puts it in the bowl and any later
    /// run uses AddAddonToken.
    /// </summary>
    protected virtual void AddToken(ProfileData a_data, TokenOwner a_tokenOwner)
    {
        if (a_data.SaveData != null) 
        {
            if (Game.Instance.ActiveGameState is GameState_Post) 
            {
                TokenManager.Instance.AddAddonToken(a_tokenOwner);
            }
            else
            {
                AddToBowl(a_tokenOwner);
            }
        }
        else if (GameState_Start.IsFirstRun(a_data)) 
        {
            AddToBowl(a_tokenOwner);
        }
        else 
        {
            TokenManager.Instance.AddAddonToken(a_tokenOwner);
        }
            
    }

    /// <summary>
    /// A null owner is ignored. The instance must be built before TokenInstance is read. The token
    /// is added to Pending, given the index from GetNodeIndex(-1) as its BoneIndex, that index is
    /// passed back to ReturnIndex, and then the token is inserted as a bet.
    /// </summary>
    private void AddToBowl(TokenOwner a_tokenOwner)
    {
        if(a_tokenOwner != null)
        {
            a_tokenOwner.BuildTokenInstance();
            Token tok = a_tokenOwner.TokenInstance;
            TokenManager.Instance.Pending.Add(tok);
            tok.BoneIndex = TokenManager.Instance.GetNodeIndex(-1);
            TokenManager.Instance.ReturnIndex(tok.BoneIndex);
            TokenManager.Instance.InsertBet(tok);
        }
    }

    public void OnAfterDeserialize() { }
    public void OnBeforeSerialize() { }

    private LocalStringLibrary m_stringLibrary;
    public StringLibrary StringLibrary
    {
        get
        {
            // Finds or, failing that, adds a LocalStringLibrary on first access and caches it, so
            // this getter never returns null.
            if(m_stringLibrary == null) {
                m_stringLibrary = GetComponent<LocalStringLibrary>();
                if (m_stringLibrary == null) m_stringLibrary = gameObject.AddComponent<LocalStringLibrary>();
            }
            return m_stringLibrary;
        }

    }
}

/// <summary>
/// Link that resolves addons through AssetManager.Instance.Addons; Component exposes the resolved
/// addon to NodeCanvas as an agent component.
/// </summary>
[Serializable]
public class AddonLink : AssetLink<Addon>, NodeCanvas.Framework.IAgentComponent
{
    public AddonLink()
    {
    }

    public AddonLink(Addon a_addon)
    {
        Set(a_addon);
    }

    public override Type Type
    {
        get { return typeof(Addon); }
    }

    public override IAssetQuery<Addon> AssetLibrary
    {
        get { return AssetManager.Instance.Addons; }
    }

    public Component Component
    {
        get { return Resolve(); }
    }
}
