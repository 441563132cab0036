/*
 * Defines a card that equips a friendly spawned monster for the player, tracks when that companion
 * is disabled and saves that state. Activation runs as a callback chain. OnActivate unequips any
 * other equipped companion through PlayerCompanion, OnActivate_Equip initialises the stats and
 * equips this card, and OnActivate_Equipped plays the sting and ends activation. Disabled status
 * combines a walk-step countdown with a count of active conditions. Each change to either fires
 * OnDisabledUpdated; only a change in the combined state plays the enable or disable effect and
 * repositions the container. Save and Load carry the stats and both counters through
 * CompanionCardData.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Fentera.Data;
using UnityEngine;

/// <summary>
///   Companion card type for friendly monster cards.
///   For enemy monsters <see cref="MonsterCard"/>.
/// </summary>
public class CompanionCard : SpawnerCard, IEquippableCard
{
	#region Delegates
	public delegate void CompanionCardDelegate(CompanionCard a_card);
	#endregion

	#region Member Variables
	[SerializeField] private CompanionCardData m_cardData;

	[SerializeField] private string m_cardTitle;
	[SerializeField] private CompanionStats m_stats;
	[SerializeField] private CardMarkLink m_encounterChainMark;
	[SerializeField] private List<CardLink> m_sources = new List<CardLink>();

	[SerializeField] private VoiceClip m_spawnVoiceClip;
	[SerializeField] private VoiceClip m_brimstoneSpawnVoiceClip;
	[SerializeField] private VoiceClip m_inspireVoiceClip;
	[SerializeField] private VoiceClip m_brimstoneInspireVoiceClip;
	[SerializeField] private VoiceClip m_reviveVoiceClip;
	[SerializeField] private VoiceClip m_brimstoneReviveVoiceClip;

	[SerializeField] private int m_deckBuilderOrder;
	[SerializeField] private StringLink m_tokenUnlockString; // Token unlock string, used when Companion is awarded as reward.

	[SerializeField]
	[AssetBundleLink(typeof(Encounter), "encounters", true)]
	private string m_campfirePowerEncounterPrefabLink;
	/// <summary>
	/// Load state handed to Encounter.ResolveEncounterPrefab each time CampfirePowerEncounterPrefab
	/// is read.
	/// </summary>
	private Encounter.PrefabLoad m_encounterPrefabLoad = new Encounter.PrefabLoad();

	private int m_disabledSteps;     // How many walk steps until companion comes out of disabled state.
	private int m_disabledCounter;   // How many disabled conditions are currently active.

	/// <summary>
	/// Fired after every change to either disabled counter, whether or not Disabled flips, so
	/// listeners also see each step of the countdown.
	/// </summary>
	public CompanionCardDelegate OnDisabledUpdated;
	#endregion

	#region Properties
	public override CardData CardData
	{
		get { return m_cardData; }
		// The as cast leaves m_cardData null if the assigned data is some other CardData type.
		protected set { m_cardData = value as CompanionCardData; }
	}

	public override CardType CardType
	{
		get { return CardType.Companion; }
	}

	public override IStringLibraryReader CardTypeString
	{
		get { return GlobalStrings.Instance.Companion; }
	}

	public CompanionStats Stats
	{
		get { return m_stats; }
	}

	public int DisabledCounter
	{
		get { return m_disabledCounter; }
	}

	public CardMarkLink EncounterChainMark
	{
		get { return m_encounterChainMark; }
	}

	public List<CardLink> Sources
	{
		get { return m_sources; }
	}

	public VoiceClip SpawnVoiceClip
	{
		get { return m_spawnVoiceClip; }
	}

	public VoiceClip BrimstoneSpawnVoiceClip
	{
		get { return m_brimstoneSpawnVoiceClip; }
	}

	public VoiceClip InspireVoiceClip
	{
		get { return m_inspireVoiceClip; }
	}

	public VoiceClip BrimstoneInspireVoiceClip
	{
		get { return m_brimstoneInspireVoiceClip; }
	}

	public VoiceClip ReviveVoiceClip
	{
		get { return m_reviveVoiceClip; }
	}

	public VoiceClip BrimstoneReviveVoiceClip
	{
		get { return m_brimstoneReviveVoiceClip; }
	}

	/// <summary>
	/// Yields the base clips first, then the six companion clips in a fixed order, with no null
	/// filtering.
	/// </summary>
	public override IEnumerable<IVoiceClip> VoiceClips
	{
		get
		{
			foreach (IVoiceClip clip in base.VoiceClips)
			{
				yield return clip;
			}

			yield return SpawnVoiceClip;
			yield return BrimstoneSpawnVoiceClip;
			yield return InspireVoiceClip;
			yield return BrimstoneInspireVoiceClip;
			yield return ReviveVoiceClip;
			yield return BrimstoneReviveVoiceClip;
		}
	}

	public int DeckBuilderOrder
	{
		get { return m_deckBuilderOrder; }
	}

	public StringLink TokenUnlockString
	{
		get { return m_tokenUnlockString; }
	}

	public string CampfirePowerEncounterPrefabLink { get { return m_campfirePowerEncounterPrefabLink; } }
	/// <summary>
	/// True when the serialized campfire link is set, as judged by AssetBundleLinkAttribute.IsNull.
	/// </summary>
	public bool HasCampfirePower { get { return !AssetBundleLinkAttribute.IsNull(CampfirePowerEncounterPrefabLink); } }
	public Encounter CampfirePowerEncounterPrefab { get { return Encounter.ResolveEncounterPrefab(CampfirePowerEncounterPrefabLink, m_encounterPrefabLoad, this); } }

	/// <summary>
	/// Monster count from the spawner prefab; where MonsterCard.Count falls back to 0, this falls
	/// back to 1.
	/// </summary>
	public int Count
	{
		get
		{
			AISpawner spawner = AISpawnerPrefab;
			if (spawner != null &&
				spawner.Templates != null)
			{
				return spawner.Count;
			}
			return 1; // Default to 1 even if there is no spawner.
		}
	}

	/// <summary>
	/// Uses the base sting when set; otherwise picks the brimstone or plain companion sting by
	/// Rarity.
	/// </summary>
	public override string Sting
	{
		get
		{
			string sting = base.Sting;
			if (string.IsNullOrEmpty(sting))
			{
				if (Rarity == CardRarity.Brimstone)
				{
					return "sting_companion_brimstone";
				}
				return "sting_companion";
			}
			return sting;
		}
	}

	/// <summary>
	/// Blocks activation only for the equipped companion while it sits in the player's companion
	/// hand and is disabled; every other case defers to the base rule.
	/// </summary>
	public override bool CanActivate
	{
		get
		{
			if (!base.CanActivate)
			{
				return false;
			}

			CompanionCard equippedCompanionCard = Player.Instance.CompanionCard;

			if (equippedCompanionCard == this &&
				Container == DeckManager.Instance.PlayerCompanionHand.Container &&
				Disabled)
			{
				return false; // Can't switch disabled cards off the hand.
			}

			return true;
		}
	}

	/// <summary>
	/// Negative values clamp to 0, so Step and Load never drive it below zero. The event fires on
	/// every set, but UpdateDisabledState runs only if Disabled changes. For example, with no
	/// conditions counted, setting 3 and later 0 triggers the disable effect once and the enable
	/// effect once.
	/// </summary>
	public int DisabledSteps
	{
		get
		{
			return m_disabledSteps;
		}
		set
		{
			bool wasDisabled = Disabled;

			m_disabledSteps = value;
			if (m_disabledSteps < 0)
			{
				m_disabledSteps = 0;
			}

			if( OnDisabledUpdated != null )
			{
				OnDisabledUpdated( this );
			}

			bool isDisabled = Disabled;
			if (isDisabled != wasDisabled)
			{
				UpdateDisabledState(isDisabled);
			}
		}
	}

	/// <summary>
	/// Disabled while any condition is counted or any walk steps remain; both must be 0 for the
	/// companion to be enabled.
	/// </summary>
	public bool Disabled
	{
		get
		{
			if(m_disabledCounter > 0 )
			{
				return true;
			}
			if( m_disabledSteps > 0 )
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// ORs together the CompanionType of each spawner template's CompanionRef; with no spawner the
	/// result is None.
	/// </summary>
	public CompanionType CompanionTypeMask
	{
		get
		{
			CompanionType companionTypeMask = CompanionType.None;

			AISpawner spawner = AISpawnerPrefab;
			if (spawner != null)
			{
				for (int index = 0; index < spawner.Templates.Length; index++)
				{
					// All monsters on a spawn should be the same species.
					CompanionRef companionRef = spawner.Templates[index].Ref.GetComponent<CompanionRef>();
					companionTypeMask |= companionRef.CompanionType;
				}
			}

			return companionTypeMask;
		}
	}

	public override IEnumerable<CardTrait> CardTraits
	{
		get { return base.CardTraits; }
	}
	#endregion

	#region Parent Overrides
	/// <summary>
	/// Adds the campfire power encounter prefab, when it resolves, after the base proxies.
	/// </summary>
	protected override IEnumerable<ITaskHolderProxy> EnumerateTaskHolderProxies()
	{
		foreach (ITaskHolderProxy taskHolderProxy in base.EnumerateTaskHolderProxies())
		{
			yield return taskHolderProxy;
		}

		Encounter campfireEncounterPrefab = CampfirePowerEncounterPrefab;
		if (campfireEncounterPrefab != null)
		{
			yield return campfireEncounterPrefab;
		}
	}
	
	/// <summary>
	/// Example: a mask of None checked against None returns true through the second clause, while a
	/// nonzero mask checked against None returns false because the AND is 0.
	/// </summary>
	public bool ContainsCompanionType(CompanionType a_companionType)
	{
		CompanionType companionTypeMask = CompanionTypeMask;

		// AND the companionTypeMask with a_companionType but make sure we don't return true if both values are 0.
		return ((companionTypeMask & a_companionType) != 0) || ((companionTypeMask == 0) && (a_companionType == CompanionType.None));
	}

	/// <summary>
	/// An equipped companion headed anywhere but the companion hand is unequipped through
	/// PlayerCompanion, and a_callback receives the card from that callback. On that path the base
	/// release is not called.
	/// </summary>
	public override void ReleaseFromPlayer(CardContainer a_targetContainer, System.Action<Card> a_callback)
	{
		// Must unequip first to get citadel effects to trigger first.
		// Can be false if we used or retreat directly without unequipping.
        if (IsEquipped && a_targetContainer != DeckManager.Instance.PlayerCompanionHand.Container)
        {
            PlayerCompanion.Unequip(this, null, (card, cc) => a_callback(card));
        }
        else
        {
            base.ReleaseFromPlayer(a_targetContainer, a_callback);
        }
    }

	/// <summary>
	/// Branches on the currently equipped companion. If it is this card, the card activates in
	/// place or is dealt back to the companion hand. If it is another card, that card is unequipped
	/// and this one is equipped in the unequip callback. If there is none, this card is equipped at
	/// once. Each path reaches a_callback through EndActivate, directly or via the base activation.
	/// </summary>
	protected override void OnActivate(System.Action<Card> a_callback)
	{
		CompanionCard equippedCompanionCard = Player.Instance.CompanionCard;

		// If companion is already equipped - don't need to swap.
		if (equippedCompanionCard == this)
		{
            // Already in the companion hand: the SpawnerCard activation deals the card to its
            // team's activation container and ends activation when it arrives.
            if (Container == DeckManager.Instance.PlayerCompanionHand.Container)
            {
                base.OnActivate(a_callback);
            }
            else
            {
                // If card unexpectedly start on the field and we try to equip it.
                Card.Deal(this, DeckManager.Instance.PlayerCompanionHand.Container, (card, cc) => EndActivate(a_callback));
            }
		}
		// If we have other companion equipped - need to unequip the first.
        else if (null != equippedCompanionCard)
		{
			// Replace will handle the cleanup.
			PlayerCompanion.Unequip(equippedCompanionCard, null, (card, cc) => OnActivate_Equip(a_callback));
		}
		// No card equipped, spawn our companion.
		else
		{
			OnActivate_Equip(a_callback);
		}
	}

    private void OnActivate_Equip(System.Action<Card> a_callback)
    {
		// Before we call TriggerSting here, make sure that we have all our values
		// from player/from cards, because we might want to use in the sting effects.
		if (Stats != null)
        {
			Stats.Init();
        }

		// The sting and EndActivate wait for the Equip callback, so they run only after equipping
		// completes.
		PlayerCompanion.Equip(this, (card, cc) => OnActivate_Equipped(a_callback), 0.5f);
	}

	private void OnActivate_Equipped(System.Action<Card> a_callback)
	{
		TriggerSting(Sting);

		EndActivate(a_callback);
    }

	/// <summary>
	/// A disabled companion raises no events for any listener, whatever the base rule says.
	/// </summary>
	protected override bool CanTriggerEvents(Fentera.EventListener a_listener)
	{
		if (Disabled)
		{
			return false;
		}
		return base.CanTriggerEvents(a_listener);
	}

	/// <summary>
	///   Save this card to card data.
	/// </summary>
	public override CardData Save()
	{
		// Wraps the base card data so the companion fields below are stored alongside it.
		CompanionCardData data = new CompanionCardData(base.Save());

		CompanionStats stats = Stats;
		if (stats != null)
		{
			data.StatsData = stats.Save();
		}
		else
		{
			data.StatsData = null;
		}

		// Both counters are stored raw; Load rebuilds them through AddDisabledCounter and the
		// DisabledSteps setter, so the events and effects replay.
		data.DisabledSteps = m_disabledSteps;
		data.DisabledCounter = m_disabledCounter;

		return data;
	}

	/// <summary>
	///   Load this card from card data.
	/// </summary>
	public override void Load(CardData a_data)
	{
		base.Load(a_data);

		CompanionCardData data = a_data as CompanionCardData;
		if (data != null)
		{
			if (data.StatsData != null &&
				Stats != null)
			{
				Stats.Load(data.StatsData);
			}

			// Calls AddDisabledCounter once per saved condition, so each increment fires
			// OnDisabledUpdated and the call that flips the state triggers the disable effect. The
			// saved count is added to the current count rather than replacing it.
			for (int counter = 0; counter < data.DisabledCounter; counter++)
			{
				AddDisabledCounter();
			}

			// Set after the counter is restored, so the setter compares against that state; with a
			// restored counter of 2, setting the steps makes no visible change.
			DisabledSteps = data.DisabledSteps;
		}
	}

	public override CardData CloneCardData(CardData a_data)
	{
		return new CompanionCardData(a_data);
	}
	#endregion

	#region Methods
	/// <summary>
	/// Finds CompanionStats on this card's GameObject with GetComponent rather than through the
	/// Stats field, then applies it to the spawned AI. OnCompanionCleanup reverts it the same way.
	/// </summary>
	public void OnCompanionSpawned(AI a_ai)
	{
		CompanionStats stats = GetComponent<CompanionStats>();
		if (stats != null)
		{
			stats.Apply(a_ai);
		}
	}

	public void OnCompanionCleanup(AI a_ai)
	{
		CompanionStats stats = GetComponent<CompanionStats>();
		if (stats != null)
		{
			stats.Revert(a_ai);
		}
	}

	/// <summary>
	/// Each call counts one more disabling condition, so every call needs a matching
	/// SubtractDisabledCounter. Only the step from 0 to 1 with no walk steps left changes Disabled
	/// and triggers the disable effect.
	/// </summary>
	public void AddDisabledCounter()
	{
		bool wasDisabled = Disabled;

		m_disabledCounter++;

		if( OnDisabledUpdated != null )
		{
			OnDisabledUpdated( this );
		}

		bool isDisabled = Disabled;
		if (isDisabled != wasDisabled)
		{
			UpdateDisabledState(isDisabled);
		}
	}

	/// <summary>
	/// The count clamps at 0, so extra calls leave it at 0. Only dropping to 0 with no walk steps
	/// left re-enables the card.
	/// </summary>
	public void SubtractDisabledCounter()
	{
		bool wasDisabled = Disabled;

		m_disabledCounter--;
		if( m_disabledCounter < 0 )
		{
			m_disabledCounter = 0;
		}

		if( OnDisabledUpdated != null )
		{
			OnDisabledUpdated( this );
		}

		bool isDisabled = Disabled;
		if (isDisabled != wasDisabled)
		{
			UpdateDisabledState(isDisabled);
		}
	}

	/// <summary>
	/// Plays the matching effect and has the container lay out its cards again.
	/// </summary>
	private void UpdateDisabledState(bool a_disabled)
	{
		if (a_disabled)
		{
			TriggerEffect("companion_disable");
		}
		else
		{
			TriggerEffect("companion_enable");
		}

		if (Container != null)
		{
			Container.RepositionCards(null);
		}
	}

	/// <summary>
	/// Counts down one walk step and does nothing at 0. Going from 1 to 0 re-enables the card if no
	/// condition is counted.
	/// </summary>
	public void Step()
	{
		if( DisabledSteps > 0 )
		{
			DisabledSteps--;
		}
	}

	/// <summary>
	/// Returns the first resolved source that still offers this card and is not yet in play for the
	/// current profile. A source qualifies through its own token owner or, for a challenge card,
	/// through its reward token. Returns null when no source qualifies.
	/// </summary>
	public Card GetNextSource()
	{
		for (int index = 0; index < Sources.Count; index++)
		{
			CardLink sourceLink = Sources[index];

			Card source = sourceLink.Resolve();
			if (CheckTokenOwnerSource(source.TokenOwner))
			{
				return source;
			}
			
			ChallengeCard challengeCard = source as ChallengeCard;
			if (challengeCard != null &&
				CheckTokenOwnerSource(challengeCard.ChallengeRewardToken))
			{
				return source;
			}
		}
		return null;
	}

	/// <summary>
	/// Scans the owner's reward cards for one whose CardData Id matches this card's, and the first
	/// match decides. That match returns true when the owner is not in play for the profile; no
	/// match or a null owner returns false.
	/// </summary>
	private bool CheckTokenOwnerSource(TokenOwner a_tokenOwner)
	{
		if (a_tokenOwner != null)
		{
			IEnumerable<CardRewards.Entry> rewards = a_tokenOwner.GetRewardAddCards();
			foreach (CardRewards.Entry rewardEntry in rewards)
			{
				if (rewardEntry.Card.CardData.Id != CardData.Id)
				{
					continue;
				}

				// Test that we haven't unlocked the card already
				return !TokenOwner.IsInPlay(a_tokenOwner, ProfileManager.Instance.Profile);
			}
		}

		return false;
	}
	#endregion

	#region Methods
	/// <summary>
	/// True when this is the player's current companion card, whichever container holds it.
	/// </summary>
	public bool IsEquipped
	{
		get { return Player.Instance.CompanionCard == this; }
	}

	/// <summary>
	/// Always false for companion cards.
	/// </summary>
	public bool IsReserved
	{
		get { return false; }
	}
	#endregion
}
