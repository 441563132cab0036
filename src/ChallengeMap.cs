/*
 * Drives the challenge map screen: one live instance, exposed through Instance, tracks which
 * challenge cards have become available, remembers the hovered target card's id, and opens either
 * the boss loadout or the deck builder when that target is activated. UpdateState checks every
 * tier's card prefabs against the requirement test, collects newly available ones into a StateData
 * and broadcasts it through OnUpdateState to the lighting and location components. While a deck
 * builder, loadout or customisation screen is open, selection on the map's group is blocked and
 * disabled, and the matching close callback enables it again.
 */
using Fentera;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengeMap : MonoBehaviour
{
	[SerializeField]
	private CardContainer m_challengeCardContainer;
	[SerializeField]
	private UISelectableGroup m_selectableGroup;
	[SerializeField]
	private ChallengeMapUnlockSequence m_unlockSequence;
	[SerializeField]
	private AnimatedProp m_prop;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only if it still points to this map, so destroying an
	/// older map cannot wipe a newer one.
	/// </summary>
	private static ChallengeMap m_instance;
	/// <summary>
	/// Id of the hovered card, or null when nothing is hovered; written only by the Target setter
	/// and read by ActivateTargetChallenge.
	/// </summary>
	private string m_targetId;

	/// <summary>
	/// Prefabs already reported as available, so UpdateState lists a card in NewChallengeCards only
	/// the first time it passes its requirements; ResetChallengeMap empties it.
	/// </summary>
	private List<ChallengeCard> m_availableChallengeCards = new List<ChallengeCard>();

	public static ChallengeMap Instance
	{
		get { return m_instance; }
	}

	public CardContainer ChallengeCardContainer
	{
		get { return m_challengeCardContainer; }
	}

	public UISelectableGroup SelectableGroup
	{
		get { return m_selectableGroup; }
	}

	public ChallengeMapUnlockSequence UnlockSequence
	{
		get { return m_unlockSequence; }
	}

	/// <summary>
	/// Looked up with GetComponent on every read, so ChallengeMapLocations must sit on the same
	/// GameObject.
	/// </summary>
	public ChallengeMapLocations Locations
	{
		get { return GetComponent<ChallengeMapLocations>(); }
	}

	/// <summary>
	/// Write-only: stores the card's CardData.Id rather than the card, and raises OnTargetSet with
	/// that id (null when cleared) on every assignment, even if the id is unchanged.
	/// </summary>
	public ChallengeCard Target
	{
		set
		{
			if (value != null)
			{
				m_targetId = value.CardData.Id;
			}
			else
			{
				m_targetId = null;
			}

			if (OnTargetSet != null)
			{
				OnTargetSet(m_targetId);
			}
		}
	}

	/// <summary>
	/// Snapshot that UpdateState hands to its listeners and that later returns through the unlock
	/// sequence; LastHighestAvailableTier is compared against the current tier there to detect a
	/// tier unlock.
	/// </summary>
	public class StateData
	{
		public ChallengeTier LastHighestAvailableTier;
		public ChallengeTier NextLockedTier;
		public List<ChallengeCard> NewChallengeCards = new List<ChallengeCard>();
	}

	public delegate void UpdateDelegate(Fentera.Data.ChallengeResultData a_lastChallengeResult, StateData a_stateData);
	public delegate void StateDataDelegate(StateData a_stateData);
	public delegate void StringDelegate(string a_str);
	public delegate void ReturnFromDeckbuilderDelegate();
	public UpdateDelegate OnUpdateState;
	public StringDelegate OnTargetSet;
	public ReturnFromDeckbuilderDelegate OnReturnFromDeckbuilder;

	/// <summary>
	/// Registers the instance in Awake because other components read ChallengeMap.Instance in their
	/// Start, and Unity runs Awake first; selection starts disabled.
	/// </summary>
	private void Awake()
	{
		m_instance = this;
		SelectableGroup.enabled = false;
	}

	private void Start()
	{
		UnlockSequence.OnComplete_Map += OnComplete;
	}

	private void OnDestroy()
	{
		if (m_instance == this)
			m_instance = null;

		// Removing the customisation handler here means a map destroyed mid-customisation is not
		// called back; removing a handler that was never added is harmless.
		GameState_Customisation_Out.OnComplete -= HandleOnCustomisationComplete;
	}

	/// <summary>
	/// A null result from CheckRequirements counts as passing. Example: a card whose requirements
	/// are met for the first time goes into both lists and is reported as new; on the next call
	/// ContainsRef finds it and it is skipped, until ResetChallengeMap clears the list.
	/// </summary>
	public StateData UpdateState(List<Fentera.Data.ChallengeData> a_challengeData, Fentera.Data.ChallengeResultData a_lastChallengeResult, ChallengeTier a_lastAvailableTier, ChallengeTier a_nextLockedTier)
	{
		StateData stateData = new StateData();

		ChallengeSet challengeSet = ChallengeManager.Instance.ChallengeSet;

		// Check for new challenge cards
		foreach (ChallengeTier tier in challengeSet.ChallengeTiers)
		{
			foreach (ChallengeCard cardPrefab in tier.ChallengeCardPrefabs)
			{
				if (!m_availableChallengeCards.ContainsRef(cardPrefab) && Challenge.CheckRequirements(challengeSet, cardPrefab.ChallengePrefab, a_challengeData) == null)
				{
					m_availableChallengeCards.Add(cardPrefab);
					stateData.NewChallengeCards.Add(cardPrefab);
				}
			}
		}

		// The tier values are passed through unchanged, not computed here.
		stateData.LastHighestAvailableTier = a_lastAvailableTier;
		stateData.NextLockedTier = a_nextLockedTier;

		// Listeners run before the return, so they see the same StateData object the caller
		// receives.
		if (OnUpdateState != null)
			OnUpdateState(a_lastChallengeResult, stateData);

		return stateData;
	}

	/// <summary>
	/// Clearing the availability list makes the next UpdateState report every passing card as new
	/// again; the container is then refilled with one card per manager prefab.
	/// </summary>
	public void ResetChallengeMap()
	{
		m_availableChallengeCards.Clear();
		m_challengeCardContainer.Clear();
		m_challengeCardContainer.Show();

		foreach (ChallengeCard card in ChallengeManager.Instance.ChallengeCardPrefabs)
			Card.Create(card, m_challengeCardContainer);
	}

	public void Cleanup()
	{
		m_challengeCardContainer.Hide();
	}

	/// <summary>
	/// Does nothing when no target is set, because OpenDeckbuilder returns on a null or empty id.
	/// </summary>
	public void ActivateTargetChallenge()
	{
		Debug.Log("[CHALLENGEMAP] Activate Challenge " + m_targetId);
		OpenDeckbuilder(m_targetId);
	}

	private void OpenDeckbuilder(string a_challengeCardId)
	{
		// First throws when no card in the container has this id, so the target must match a card
		// already created there; requirements are checked again against the profile's current
		// challenge data.
		if (string.IsNullOrEmpty(a_challengeCardId)) return;

		// loop over included cards to find card with matching ID
		ChallengeCard card = m_challengeCardContainer.Cards.First(c => c.CardData.Id == a_challengeCardId) as ChallengeCard;
		ChallengeSet challengeSet = ChallengeManager.Instance.ChallengeSet;

		// bail early if we don't pass the challenges requirements test
		if (Challenge.CheckRequirements(challengeSet, card.ChallengePrefab, ProfileManager.Instance.Profile.ChallengeData) != null)
			return;

		// Boss battles skip the splash and deck builder and open the boss loadout, which reports
		// back through OnBossLoadoutClosed.
		if (card.ChallengePrefab.KallasBossBattle)
		{
			Voice.Instance.PostTrigger(Voice.Trigger.TheWorldLoadout);

			UISelection.UnlockGroup(m_selectableGroup);
			UISelection.BlockSelection(m_selectableGroup);

			// create instance
			card.CreateChallenge();

			// disable menu selection routine (enabled by way of effect)
			m_selectableGroup.enabled = false;

			// open deckbuilder
			UIBossLoadout.Instance.Open(OnBossLoadoutClosed);
		}
		else
		{
			StartCoroutine(DoOpenDeckBuilder(card));
		}
	}

	/// <summary>
	/// The splash plays only when the prefab has a first-time image and the player has no record
	/// for this challenge or zero attempts, or the debug cheat forces it. Example: TimesAttempted 0
	/// shows it, 1 skips it. The coroutine waits for the splash to finish before opening the deck
	/// builder.
	/// </summary>
	private IEnumerator DoOpenDeckBuilder(ChallengeCard a_card)
	{
		// play splash screen
		if (!string.IsNullOrEmpty(a_card.ChallengePrefab.SplashData.FirstTimeSplashImage))
		{
			Fentera.Data.ChallengeData challengeData = ProfileManager.Instance.Profile.ChallengeData.FirstOrDefault(c => c.Id == a_card.ChallengePrefab.Data.Id);

			if (DebugMenu_Cheats.ForceChallengeSplash || (challengeData == null || challengeData.TimesAttempted <= 0))
			{
				UISelection.UnlockGroup(m_selectableGroup);
				UISelection.BlockSelection(m_selectableGroup);

				yield return StartCoroutine(
					SplashScreenUI.Instance.DisplaySplash(
						a_card.ChallengePrefab.SplashData,
						a_card.ChallengePrefab.StringLibrary,
						2f,
						a_card.ChallengeSplashClip)
				);
			}
		}

		// go go go
		OpenDeckbuilder(a_card);
	}

	/// <summary>
	/// Does no requirement check itself; the string overload checks before reaching here. The
	/// challenge instance is created before the deck builder opens, and OnDeckbuilderClosed enables
	/// selection again.
	/// </summary>
	public void OpenDeckbuilder(ChallengeCard a_card)
	{
		UISelection.UnlockGroup(m_selectableGroup);
		UISelection.BlockSelection(m_selectableGroup);

		// create card and instance
		a_card.CreateChallenge();

		// disable menu selection routine (enabled by way of effect)
		m_selectableGroup.enabled = false;

		// open deckbuilder
		DeckBuilder.Instance.Open(OnDeckbuilderClosed);

		Voice.Instance.PostTrigger(Voice.Trigger.ChallengeSelect);
	}

	/// <summary>
	/// Always runs OnDeckbuilderClosed first, which enables selection and raises
	/// OnReturnFromDeckbuilder; when the game starts, the group is locked and disabled again
	/// straight away.
	/// </summary>
	private void OnBossLoadoutClosed(bool a_startGame)
	{
		OnDeckbuilderClosed();

		if (a_startGame)
		{
			Voice.Instance.PostTrigger(Voice.Trigger.TheWorldConfirm);

			UIManager.Instance.TriggerEffect("deckbuilder_startgame");
			UIManager.Instance.TriggerEffect("start_challenge_world");

			// Figured we should lock the menu down to avoid people getting copies of the challenge going.
			UISelection.UnlockGroup(m_selectableGroup);
			UISelection.BlockSelection(m_selectableGroup);

			m_selectableGroup.enabled = false;

			// The attempt count is incremented before both saves, so what they write includes this
			// attempt.
			Challenge.Instance.Data.TimesAttempted++;
			Challenge.SaveToProfile(Challenge.Instance);
			ProfileManager.Instance.SaveAsync(true);

			// Send the challenge start.
			Analytics.PostChallengeStart();

			Game.Instance.SetActiveGameState<GameState_BossBattle_In>();
			MusicManager.Instance.Replace(null);
		}
	}

	private void OnDeckbuilderClosed()
	{
		m_selectableGroup.enabled = true;

		if (OnReturnFromDeckbuilder != null)
			OnReturnFromDeckbuilder();
	}

	/// <summary>
	/// The completion handler is subscribed before the game state changes, so the customisation
	/// flow's completion event cannot fire before it is attached.
	/// </summary>
	public void LoadCustomisation()
	{
		UISelection.UnlockGroup(m_selectableGroup);
		UISelection.BlockSelection(m_selectableGroup);

		m_selectableGroup.enabled = false;

		PrepareCustomisation();

		GameState_Customisation_Out.OnComplete += HandleOnCustomisationComplete;
		Game.Instance.SetActiveGameState<GameState_Customisation_In>();
	}

	/// <summary>
	/// Unsubscribes itself, so each LoadCustomisation gets exactly one callback, then returns to
	/// the challenge map state.
	/// </summary>
	private void HandleOnCustomisationComplete()
	{
		m_selectableGroup.enabled = true;
		GameState_Customisation_Out.OnComplete -= HandleOnCustomisationComplete;

		Game.Instance.SetActiveGameState<GameState_ChallengeMap>();
	}

	/// <summary>
	/// Enables every customisation option, marks the map as the return origin and picks the
	/// transform to spawn at.
	/// </summary>
	private void PrepareCustomisation()
	{
		GameState_Customisation_In.Settings = new UICustomisation.CustomisationSettings
		{
			Gender		= true,
			Origin		= true,
			Style		= true,
			Sigil		= true,
			Colour		= true,
			Warpaint	= true
		};

		GameState_Customisation_In.Origin = GameState_Customisation_In.CustomisationOrigin.ChallengeMap;

		GameState_Customisation_In.Target = FindCustomisationTransform();
	}

	/// <summary>
	/// Runs when the unlock sequence finishes; a different tier reference from the stored one means
	/// a new tier became available, so its voice line and map unlock effect play, and nothing
	/// happens otherwise.
	/// </summary>
	private void OnComplete(StateData a_stateData)
	{
		ChallengeTier curTier = ChallengeManager.Instance.ChallengeSet.GetHighestAvailableTier(ProfileManager.Instance.Profile.ChallengeData);

		// Tier unlock
		if (a_stateData.LastHighestAvailableTier != curTier)
		{
			Voice.Instance.PostTrigger(Voice.Trigger.ChallengeTierUnlock);
			m_prop.TriggerEffect(curTier.ChallengeMapUnlockEffect);
		}
	}

	/// <summary>
	/// Returns the first location, in AllLocations order, that is unlocked and never completed.
	/// Example: A unlocked and completed once, B unlocked with zero completions, so B is chosen; if
	/// none qualifies, index 0 is used, which needs at least one location.
	/// </summary>
	private Transform FindCustomisationTransform()
	{
		ChallengeMapLocations locations = GetComponent<ChallengeMapLocations>();

		// Find the first unlocked location that has not been completed yet.
		for (int i = 0; i < locations.AllLocations.Count; ++i)
		{
			ChallengeMapLocation location = locations.AllLocations[i];

			if (location.IsUnlocked && ChallengeManager.Instance.GetTimesCompleted(location.CardPrefab) == 0)
				return location.transform;
		}

		// Everything is unlocked & completed. So simply spawn infront.
		return locations.AllLocations[0].transform;
	}

	public void HidePins()
	{
		SetPinVisibility(false);
	}

	/// <summary>
	/// Pins are shown only when the card table loader reports the default table, while HidePins
	/// always hides them.
	/// </summary>
	public void ShowPins()
	{
		if (!CardTableLoader.Instance.IsDefault)
			return;

		SetPinVisibility(true);
	}

	/// <summary>
	/// Toggles each location's model object and silently skips when no locations component is
	/// present.
	/// </summary>
	private void SetPinVisibility(bool a_visible)
	{
		ChallengeMapLocations locations = GetComponent<ChallengeMapLocations>();

		if (locations != null)
		{
			for (int i = 0; i < locations.AllLocations.Count; ++i)
			{
				ChallengeMapLocation location = locations.AllLocations[i];
				location.AnimatedProp.Model.gameObject.SetActive(a_visible);
			}
		}
	}
}
