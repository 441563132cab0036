/*
 * Describes a shard type: its id, title, traits, token appearance, effects, activation voice clip,
 * and how many shards form one token. Rewards are the TokenOwner components on the same
 * GameObject, and reward cards are gathered from them. Progress toward the next token comes from
 * ShardManager for the active profile and is exposed to NodeCanvas through two blackboard
 * variables, bound the first time Blackboard is read. ShardTypeLink references a shard type
 * through the asset manager, and EncounterMusicConfig holds the pre-encounter, combat and success
 * sound sets that EncounterMusicManager loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;

[RequireComponent(typeof(LocalStringLibrary))]
[RequireComponent(typeof(Blackboard))]
public class ShardType : MonoBehaviour, IAsset, ISerializationCallbackReceiver, IStringLibraryOwner, IVoiceClipOwner
{
    [SerializeField] private string m_id;
    [SerializeField] private StringLink m_title;
    [SerializeField, HideInInspector] private string m_assetGuid;
	[SerializeField, HideInInspector] private bool m_hideInGame = false;

	//Needs to know how many shards make up one token
	[SerializeField] private int m_shardsPerToken;

    [SerializeField] private TokenAppearance m_shardAppearance;
    [SerializeField] private Card.CardTrait m_trait;
    [SerializeField] private Card.CardTrait m_equipmentTrait;
	[SerializeField] private Blackboard m_blackboard;
	[SerializeField] private EffectSet m_effectSet;
    [SerializeField] private VoiceClip m_shardActivateVoiceClip;
    [SerializeField] private bool m_assetVisible;

    public bool HideInGame
    {
        get { return m_hideInGame; }
    }
	
	public int ShardsPerToken
	{
		get { return m_shardsPerToken; }
	}
	
	public int CurrentProgress
	{
		get 
		{  
			// Without a profile, progress is 0.
			if (ProfileManager.Instance.Profile != null)
			{
				int currentShards = ShardManager.CurrentProgress(Id, ProfileManager.Instance.Profile);
				// Counts the shards beyond whole tokens; 23 shards at 10 per token gives 3.
				return currentShards % ShardsPerToken; 
			}
			else 
			{ return 0; }
		}
	}

    public string Id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public Card.CardTrait Trait
    {
        get { return m_trait; }
    }

    public Card.CardTrait EquipmentTrait
    {
        get { return m_equipmentTrait; }
    }
    
    private LocalStringLibrary m_stringLibrary;

    [SerializeField, HideInInspector] private Dictionary<int, string> m_editorContentsLabels = new Dictionary<int, string>();
    public Dictionary<int, string> EditorContentsLabels { get { return m_editorContentsLabels; } 	}
    
    public EffectSet EffectSet
    {
        get { return m_effectSet; }
    }

    public VoiceClip ShardActivateVoiceClip
    {
        get { return m_shardActivateVoiceClip; }
    }

	public Blackboard Blackboard
	{
		get
		{
			// Binds are set up only when the field is empty on first read, so a blackboard
			// assigned in the inspector skips SetupPropertyBinds. The field is already set when
			// SetupPropertyBinds reads Blackboard, so the getter does not recurse.
			if (m_blackboard == null)
			{
				m_blackboard = GetComponent<Blackboard>();
				SetupPropertyBinds();
			}
			return m_blackboard;
		}
	}

	/// <summary>
	/// Fetched with GetComponents on every read, so a loop that reads it each pass fetches the
	/// array each time.
	/// </summary>
	public TokenOwner[] Rewards 	{ get { return GetComponents<TokenOwner>(); } 	}

    public TokenAppearance ShardAppearance
    {
        get { return m_shardAppearance; }
    }

    public ShardType ShardInstance
    {
        get { return ShardManager.Instance.GetShardType(Id); }
    }

    public IEnumerable<Card> AllRewardCards
    {
        get
        {
            // Flattens every reward's cards in reward order.
            foreach (TokenOwner reward in Rewards) {
                foreach (Card card in reward.GetRewardCards()) {
                    yield return card;
                }
            }
        }
    }

    public IEnumerable<Card.CardTrait> CardTraits
    {
        get
        {
            // Yields zero, one or two traits, skipping unset ones.
            if (m_trait != null) {
                yield return m_trait;
            }
            if (m_equipmentTrait != null) {
                yield return m_equipmentTrait;
            }
        }
    }

	
	#region IAsset

    /// <summary>
    /// Shares m_id with Id, so setting either changes both.
    /// </summary>
    public string AssetId
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public string AssetGuid
    {
        get { return m_assetGuid; }
    }
	
	#endregion // IAsset

	public void NewItem()
	{
		
	}

    /// <summary>
    /// Returns the position in Rewards, or -1 when the owner is not one of them.
    /// </summary>
    public int FindRewardIndex(TokenOwner a_owner)
    {
        for (int i = 0; i < Rewards.Length; i++) {
            if (Rewards[i] == a_owner) {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the argument itself when it is among Rewards, otherwise null.
    /// </summary>
    public TokenOwner GetOwnerPrefab(TokenOwner a_owner)
    {
        foreach(TokenOwner prefab in Rewards) {
            if (prefab == a_owner) {
                return prefab;
            }
        }

        return null;
    }

	/// <summary>
	/// Copies fields into the blackboard, then lets each trait write its own. Reading Blackboard
	/// here may first set up the property binds.
	/// </summary>
	public void UpdateBBFields()
	{
		BBParameter.SetBBFields(this, Blackboard);
		Card.CardTrait.UpdateBBFields(m_trait, Blackboard, gameObject);
		Card.CardTrait.UpdateBBFields(m_equipmentTrait, Blackboard, gameObject);
	}
	
	#region Blackboard

    private void SetupPropertyBinds()
    {
        // Binds by reflected property name, so the names must match the CurrentProgress and
        // ShardsPerToken properties.
        Variable progress = Blackboard.AddVariable("CurrentProgress", typeof(int));
        progress.BindProperty(typeof(ShardType).GetProperty("CurrentProgress"));

        Variable shardsPerToken = Blackboard.AddVariable("ShardsPerToken", typeof(int));
        shardsPerToken.BindProperty(typeof(ShardType).GetProperty("ShardsPerToken"));
    }
	#endregion //Blackboard

    public Card.CardTrait GetTraitForCard(Card a_card)
    {
        // Equipment cards use the equipment trait, and every other card uses the general trait.
        return a_card is EquipmentCard ? EquipmentTrait : Trait;
    }

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }

	#region IAssetControlled Implementation

    public StringLibrary StringLibrary
    {
        get
        {
            // Cached after the first lookup.
            if (m_stringLibrary == null) {
                m_stringLibrary = GetComponent<LocalStringLibrary>();
            }

            return m_stringLibrary;
        }
    }

    #endregion //IAssetControlled Implementation

    public virtual IEnumerable<IVoiceClip> VoiceClips
    {
        get
        {
            // Yields the activation clip as the only entry.
            yield return m_shardActivateVoiceClip;
        }
    }
}

/// Serializable link to a ShardType
[Serializable]
public class ShardTypeLink : AssetLink<ShardType>
{
    public ShardTypeLink()
    {}

    /// <summary>
    /// Sets the link to the given shard type at construction.
    /// </summary>
    public ShardTypeLink(ShardType a_shardType)
    {
        this.Set(a_shardType);
    }

    public override Type Type { get { return typeof(ShardType); } }
    public override IAssetQuery<ShardType> AssetLibrary { get { return AssetManager.Instance.ShardTypes; } }
} // ShardTypeLink

///Music configuration for Encounters.
[CreateAssetMenu(fileName = "MusicConfig", menuName = "Music Config", order = 900)]
public class EncounterMusicConfig : ScriptableObject
{
    [SerializeField] private SoundSet m_pre; //< Sound set for pre-encounter.
    [SerializeField] private SoundSet[] m_soundSets; //< Sound Sets for combat music. One is randomly chosen for combat.
    /// <summary>
    /// FormerlySerializedAs lets data saved under m_post load into this field.
    /// </summary>
    [SerializeField, UnityEngine.Serialization.FormerlySerializedAs("m_post")] private SoundSet m_postSuccess; //Sound set used if the combat succeeds.


    ///Sound set for pre-encounter.
    public SoundSet Pre
    {
        get { return m_pre; }
    }

    public SoundSet PostSuccess
    {
        get { return m_postSuccess; }
    }

    ///Sound Sets for combat music. One is randomly chosen for combat.
    public SoundSet[] SoundSets
    {
        get { return m_soundSets; }
    }

    /// <summary>
    /// Initializes the pre, combat and success sets, skipping unassigned ones.
    /// EncounterMusicManager calls this after loading the config.
    /// </summary>
    public void Init()
    {
        if (m_pre)
        {
            m_pre.Init();
        }
        foreach (var soundSet in m_soundSets)
        {
            if (soundSet)
            {
                soundSet.Init();
            }
        }

        if (m_postSuccess)
        {
            m_postSuccess.Init();
        }
    }
}
