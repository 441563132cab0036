/*
 * Builds analytics design events for challenge runs and forwards them to AnalyticsManager,
 * skipping every event while the active save slot uses mods. Gameplay code feeds a run-level cache
 * that Save and Load carry across sessions: encounter ids in visit order, per-outcome trial counts
 * and a reward-deck snapshot. InitChallenge must run, through PostChallengeStart or
 * PostChallengeContinue, before the other Post methods, because it sets the challenge and token
 * prefixes that gate them. Event names are colon-separated paths built from those prefixes. A
 * single result, combat or task outcome therefore fans out into a general event plus more specific
 * ones keyed by encounter, tag or card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera.Data;
using NodeCanvas.Framework;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Analytics
{
	/// <summary>
	/// Returns the live list rather than a copy; assigning it replaces the list that the combat,
	/// task and failure events read their last encounter from.
	/// </summary>
	public static List<string> CachedEncounters { get { return m_cachedEncounters; } set { m_cachedEncounters = value; } }
	/// <summary>
	/// Reward deck card counts captured by CacheRewardDeck or restored by Load; PostEndless divides
	/// the current counts by these to report what share of each kind is still in the deck.
	/// </summary>
	private static int m_cachedRewardDeckBlessingCount = 0;
	private static int m_cachedRewardDeckEncounterCount = 0;
	private static int m_cachedRewardDeckEquipmentCount = 0;

	/// <summary>
	/// Encounter ids in the order CacheEncounter received them; duplicates are kept, so the last
	/// element is the encounter currently in play.
	/// </summary>
	private static List<string> m_cachedEncounters = new List<string>();
	/// <summary>
	/// Maps a trial outcome asset id to how many times CacheTrialOutcomes has counted it.
	/// </summary>
	private static Dictionary<string, int> m_cachedTrialOutcomes = new Dictionary<string, int>();
	/// <summary>
	/// Set by InitChallenge; empty means the run is not tracked, as with a replay of a completed
	/// non-endless challenge, and that turns off every challenge-level event.
	/// </summary>
	private static string m_challengePrefix = null;
	/// <summary>
	/// Set by InitChallenge only when the challenge card has a token owner the profile does not yet
	/// hold; empty turns off the token events.
	/// </summary>
	private static string m_challengeTokenPrefix = null;
	private static bool m_isEndlessChallenge = false;

	// --------------------------------------------------
	//
	// Properties
	//
	// --------------------------------------------------

	private static string ChallengePrefix { get { return m_challengePrefix; } }
	private static string ChallengeTokenPrefix { get { return m_challengeTokenPrefix; } }

	private static bool CanPostChallengeEvents { get { return !string.IsNullOrEmpty(m_challengePrefix); } }
	private static bool CanPostChallengeTokenEvents { get { return !string.IsNullOrEmpty(m_challengeTokenPrefix); } }

	private static bool IsEndlessChallenge { get { return m_isEndlessChallenge; } }

	/// <summary>
	/// Reads the current profile on every call; with no profile manager or no save slot data the
	/// events stay enabled.
	/// </summary>
	private static bool IsEnabled
	{
		get
		{
			ProfileManager profileManager = ProfileManager.Instance;
			if(profileManager != null)
			{
				SlotData saveSlotData = profileManager.SaveSlotData;
				if(saveSlotData != null && saveSlotData.UsesMods)
				{
					return false;
				}
			}
			return true;
		}
	}

	// --------------------------------------------------
	//
	// Cache
	//
	// --------------------------------------------------

	public static void Reset()
	{
		// Clears only the encounter list; trial outcome counts and reward deck counts survive,
		// whereas StaticReset also clears the trial counts.
		m_cachedEncounters.Clear();
	}

	public static void CacheEncounter(Encounter a_encounter)
	{
		m_cachedEncounters.Add(a_encounter.Id);
	}

	public static void StaticReset()
	{
		m_cachedEncounters.Clear();
		m_cachedTrialOutcomes.Clear();
	}
	/// <summary>
	/// Adds one to the counter of the trial's success outcome and one to its failure outcome,
	/// creating either entry at zero first. If both outcomes share one asset id, that id gains 2
	/// per call, e.g. 3 becomes 5.
	/// </summary>
	public static void CacheTrialOutcomes(TrialCard a_trialCard)
	{
		int number;
		string id = a_trialCard.Trial.SuccessOutcome.AssetId;

		if(!m_cachedTrialOutcomes.TryGetValue(id, out number))
		{
			number = 0;
			m_cachedTrialOutcomes.Add(id, number);
		}
		m_cachedTrialOutcomes[id] = number + 1;

		id = a_trialCard.Trial.FailureOutcome.AssetId;

		if(!m_cachedTrialOutcomes.TryGetValue(id, out number))
		{
			number = 0;
			m_cachedTrialOutcomes.Add(id, number);
		}
		m_cachedTrialOutcomes[id] = number + 1;
	}

	public static void CacheRewardDeck()
	{
		// Snapshot used as the denominator for the reward deck ratios posted when an endless run
		// ends.
		GetRewardDeckCounts(out m_cachedRewardDeckBlessingCount, out m_cachedRewardDeckEncounterCount, out m_cachedRewardDeckEquipmentCount);
	}

	// --------------------------------------------------
	//
	// Save/Load
	//
	// --------------------------------------------------

	public static AnalyticsData Save()
	{
		AnalyticsData data = new AnalyticsData();
		// Copies the list so later caching does not alter the saved data.
		data.EncounterIds = new List<string>(CachedEncounters);

		foreach(KeyValuePair<string, int> pair in m_cachedTrialOutcomes)
		{
			AnalyticsTrialOutcomeData analyticsData = new AnalyticsTrialOutcomeData();
			analyticsData.Id = pair.Key;
			analyticsData.Count = pair.Value;
			// Relies on TrialOutcomes and RewardDeckData already being non-null, since neither is
			// created here.
			data.TrialOutcomes.Add(analyticsData);
		}

		data.RewardDeckData.BlessingCount = m_cachedRewardDeckBlessingCount;
		data.RewardDeckData.EncounterCount = m_cachedRewardDeckEncounterCount;
		data.RewardDeckData.EquipmentCount = m_cachedRewardDeckEquipmentCount;

		return data;
	}

	public static void Load(AnalyticsData a_data)
	{
		// Replaces the caches with fresh instances rather than merging, so anything cached before
		// loading is discarded.
		m_cachedEncounters = new List<string>(a_data.EncounterIds);

		m_cachedTrialOutcomes = new Dictionary<string, int>();
		foreach(AnalyticsTrialOutcomeData data in a_data.TrialOutcomes)
		{
			// Dictionary.Add throws if the saved data holds the same outcome id twice.
			m_cachedTrialOutcomes.Add(data.Id, data.Count);
		}

		m_cachedRewardDeckBlessingCount = a_data.RewardDeckData.BlessingCount;
		m_cachedRewardDeckEncounterCount = a_data.RewardDeckData.EncounterCount;
		m_cachedRewardDeckEquipmentCount = a_data.RewardDeckData.EquipmentCount;
	}

	// --------------------------------------------------
	//
	// Challenge
	//
	// --------------------------------------------------

	public static void PostChallengeStart()
	{
		// Must come first: every check below reads the prefixes and endless flag it sets.
		InitChallenge();

		if(CanPostChallengeEvents)
		{
			int attempts = Challenge.Instance.Data.TimesAttempted;

			// Attempt counts up to 10 are always posted; larger ones only at the thinned steps
			// CanSendCountEvent allows for endless runs, which limits how many distinct names are
			// produced.
			if(CanSendCountEvent(attempts))
			{
				NewDesignEvent(ChallengePrefix + ":start:attempts:" + attempts);
			}

			// every attempt

			PostChallengeStart(ChallengePrefix);

			// first attempt

			if(attempts == 1)
			{
				// First attempts are posted twice, once under the plain prefix and once under the
				// prefix plus First, so first-try runs can be compared with all runs.
				PostChallengeStart(ChallengePrefix + "First");

				// data for all challenges attempt 1
				ChallengeSet challengeSet = AssetManager.Instance.ChallengeSets.GetById(ChallengeManager.ChallengeSetNames.ChallengeSet_Game.ToString());
				// Counts the completed challenges of the main game set in the profile; it is sent
				// as a value alongside the starting encounter and equipment deck sizes.
				int challengesCompled = Challenge.GetCompletedCount(challengeSet, ProfileManager.Instance.Profile.ChallengeData);

				int encounterCardsCount = Player.Instance.DeckCardSet.Cards.OfType<EncounterCard>().Count();
				int equipCardsCount = Player.Instance.DeckCardSet.Cards.OfType<EquipmentCard>().Count();

				NewDesignEvent(ChallengePrefix + "First:start:challenges", challengesCompled);
				NewDesignEvent(ChallengePrefix + "First:start:encounters", encounterCardsCount);
				NewDesignEvent(ChallengePrefix + "First:start:equipment", equipCardsCount);
			}
		}
		else
		{
			// An untracked run still leaves one marker, named from the challenge id plus Replay.
			NewDesignEvent(Challenge.Instance.Id + "Replay");
		}
	}

	public static void PostChallengeContinue()
	{
		// Continuing a saved run recomputes the prefixes and the endless flag, which are static
		// and not stored by Save.
		InitChallenge();
	}

	public static void PostChallengeResult(Challenge.StatusType a_status)
	{
		// Challenge events are posted before token events in every branch. Plain Success reports
		// to token analytics as a failure with the result text success, which is used when no
		// death type is set. InProgress is reported as a failure, and any other status throws
		// NotSupportedException.
		switch(a_status)
		{
			case Challenge.StatusType.SuccessToken:
			{
				PostChallengeSuccess();
				PostChallengeTokenSuccess();
				break;
			}
			case Challenge.StatusType.Success:
			{
				PostChallengeSuccess();
				PostChallengeTokenFailure("success");
				break;
			}
			case Challenge.StatusType.InProgress:
			case Challenge.StatusType.Fail:
			{
				PostChallengeFailure();
				PostChallengeTokenFailure("failure");
				break;
			}
			default:
			{
				throw new NotSupportedException();
			}
		}
	}

	public static void PostBossCombatSuccess()
	{
		if(CanPostChallengeEvents)
		{
		}
	}

	public static void PostBossCombatFailure()
	{
		if(CanPostChallengeEvents)
		{
		}
	}

	public static void PostCombatSuccess()
	{
		if(CanPostChallengeEvents)
		{
			// Posts the same combat info twice, once under all and once under the current
			// encounter id; Last throws if no encounter has been cached.
			string baseCategory = ChallengePrefix + ":combatSuccess:all";
			string encounterCategory = ChallengePrefix + ":combatSuccess:" + m_cachedEncounters.Last();

			PostCombatSuccess(baseCategory);
			PostCombatSuccess(encounterCategory);
		}
	}

	public static void PostCombatFailure()
	{
		if(CanPostChallengeEvents)
		{
			string baseCategory = ChallengePrefix + ":combatFailure:all";
			string encounterCategory = ChallengePrefix + ":combatFailure:" + m_cachedEncounters.Last();

			PostCombatFailure(baseCategory);
			PostCombatFailure(encounterCategory);
		}
	}

	/// <summary>
	/// Posts up to three events, from most to least specific: per encounter and difficulty, per
	/// encounter, node tag and difficulty, then per difficulty alone. Each one ends in the drawn
	/// card's id. The encounter events are skipped when the current id is empty, and the tagged one
	/// when the task's node has no tag.
	/// </summary>
	public static void PostChanceComplete(ChanceCardTask a_task)
	{
		if(CanPostChallengeEvents)
		{
			string cardId = a_task.Result.CardData.Id;
			string difficulty = a_task.Difficulty.ToString();
			string tag = GetTaskTag(a_task);

			string encounter = m_cachedEncounters.Last();
			if(!string.IsNullOrEmpty(encounter))
			{
				NewDesignEvent("chance:" + encounter + ":" + difficulty + ":" + cardId);

				if(!string.IsNullOrEmpty(tag))
				{
					NewDesignEvent("chance:" + encounter + ":"+ tag + ":" + difficulty + ":" + cardId);
				}
			}

			NewDesignEvent("chance:" + difficulty + ":" + cardId);
		}
	}

	public static void PostDiceComplete(DiceRollTask a_task)
	{
		if(CanPostChallengeEvents)
		{
			// Dice tasks have no difficulty, so the result is reduced to Success or Failure by
			// whether the target was reached; the three-level pattern is otherwise the same.
			string result = a_task.ReachedTarget ? "Success" : "Failure";
			string tag = GetTaskTag(a_task);

			string encounter = m_cachedEncounters.Last();
			if(!string.IsNullOrEmpty(encounter))
			{
				NewDesignEvent("dice:" + encounter + ":" + result);

				if(!string.IsNullOrEmpty(tag))
				{
					NewDesignEvent("dice:" + encounter + ":" + tag + ":" + result);
				}
			}

			NewDesignEvent("dice:" + result);
		}
	}

	public static void PostPendulumComplete(PendulumTask a_task)
	{
		if(CanPostChallengeEvents)
		{
			// Same three-level pattern as chance events, but it ends in the ChanceType result's
			// name rather than a card id.
			ChanceType result = a_task.Result;
			string difficulty = a_task.Difficulty.ToString();
			string tag = GetTaskTag(a_task);

			string encounter = m_cachedEncounters.Last();
			if(!string.IsNullOrEmpty(encounter))
			{
				NewDesignEvent("pendulum:" + encounter + ":" + difficulty + ":" + result);

				if(!string.IsNullOrEmpty(tag))
				{
					NewDesignEvent("pendulum:" + encounter + ":" + tag + ":" + difficulty + ":" + result);
				}
			}

			NewDesignEvent("pendulum:" + difficulty + ":" + result);
		}
	}

	public static void PostWheelComplete(WheelSpinTask a_task)
	{
		if(CanPostChallengeEvents)
		{
			// Mirrors PostChanceComplete under a wheel prefix, naming the card the wheel landed
			// on.
			string cardId = a_task.Result.CardData.Id;
			string difficulty = a_task.Difficulty.ToString();
			string tag = GetTaskTag(a_task);

			string encounter = m_cachedEncounters.Last();
			if(!string.IsNullOrEmpty(encounter))
			{
				NewDesignEvent("wheel:" + encounter + ":" + difficulty + ":" + cardId);

				if(!string.IsNullOrEmpty(tag))
				{
					NewDesignEvent("wheel:" + encounter + ":" + tag + ":" + difficulty + ":" + cardId);
				}
			}

			NewDesignEvent("wheel:" + difficulty + ":" + cardId);
		}
	}

	public static void PostTokenActivate(string a_tokenId)
	{
		// The count comes from the challenge attempt count or the encounter or equipment history,
		// depending on the card's type. A card of none of these types reports 0. Nothing is posted
		// for an id with no card. Unlike most events here, these are not gated on the challenge
		// prefix.
		int timesActivated = 0;
		Card card = CardManager.Instance.GetCardById(a_tokenId);
		if(card != null)
		{
			ChallengeCard challengeCard = card as ChallengeCard;
			if(challengeCard != null)
			{
				timesActivated = Challenge.Instance.Data.TimesAttempted;
			}

			EncounterCard encounterCard = card as EncounterCard;
			if(encounterCard != null)
			{
				Encounter.EncounterHistory.TryGetValue(a_tokenId, out timesActivated);
			}

			EquipmentCard equipmentCard = card as EquipmentCard;
			if(equipmentCard != null)
			{
				EquipmentCard.EquipmentHistory.TryGetValue(a_tokenId, out timesActivated);
			}

			NewDesignEvent("token:" + a_tokenId + ":" + Challenge.Instance.Id);
			NewDesignEvent("token:" + a_tokenId, timesActivated);
		}
	}

	public static void PostCustomisationChange(CustomisationCard.CustomisationType a_type, int a_index, bool a_first)
	{
		string location = GetCustomisationLocation();
		// The type name is lowercased and the index written as a number, so the same choice in the
		// same location always yields the same event name.
		string type = a_type.ToString().ToLower();
		string index = a_index.ToString();

		NewDesignEvent("customisation:" + location + ":" + type + ":" + index);
		if(a_first)
		{
			// A separate event marks a first-time choice, as flagged by the caller.
			NewDesignEvent("customisationFirst:" + location + ":" + type + ":" + index);
		}
	}

	public static void PostCustomisationDuration(float a_duration)
	{
		string location = GetCustomisationLocation();
		NewDesignEvent("customisation:duration:" + location, a_duration);
	}

	public static void PostTrialComplete(TrialCard a_trialCard, TrialOutcome.OutcomeType a_outcome)
	{
		if(CanPostChallengeEvents && IsEndlessChallenge)
		{
			// Only tracked endless runs report trials; the name ends in success or failure
			// followed by the trial's difficulty.
			NewDesignEvent(ChallengePrefix + ":trial:" + a_trialCard.AssetId + (a_outcome == TrialOutcome.OutcomeType.Success ? ":success:" : ":failure:") + a_trialCard.Trial.Difficulty);
		}
	}

	public static void PostBestAdventureProgress(int a_adventureProgress)
	{
		// Progress values are thinned by the same rule as attempt counts.
		if(CanPostChallengeEvents && IsEndlessChallenge && CanSendCountEvent(a_adventureProgress))
		{
			NewDesignEvent(ChallengePrefix + ":adventure:progress:" + a_adventureProgress);
		}
	}

	public static void PostPointShopTransaction(string a_id)
	{
		if(CanPostChallengeEvents && IsEndlessChallenge && !string.IsNullOrEmpty(a_id))
		{
			NewDesignEvent(ChallengePrefix + ":pointshop:" + a_id);
		}
	}

	/// <summary>
	/// Returns the fixed value challengemap unless customisation was entered from the challenge
	/// map. In that case it is the lowercased challenge id and current encounter card id joined by
	/// a colon, with unknown filling whichever part is unavailable.
	/// </summary>
	private static string GetCustomisationLocation()
	{
		string value = "challengemap";

		if(GameState_Customisation_In.Origin == GameState_Customisation_In.CustomisationOrigin.ChallengeMap)
		{
			Challenge challenge = Challenge.Instance;
			if(challenge != null)
			{
				string encounterId = (Encounter.Instance != null && Encounter.Instance.EncounterCard != null) ? Encounter.Instance.EncounterCard.Id : "unknown";
				value = (challenge.Id + ":" + encounterId).ToLower();
			}
			else
			{
				value = "unknown:unknown";
			}
		}

		return value;
	}

	private static void InitChallenge()
	{
		Challenge challenge = Challenge.Instance;
		// Both prefixes are reset first so values from a previous challenge never carry over.
		// Challenge.Instance is read without a null check, so a challenge must be active.
		m_challengePrefix = string.Empty;
		m_challengeTokenPrefix = string.Empty;
		m_isEndlessChallenge = (challenge.Id == "Endless");

		// Only the id Endless counts as endless, and an endless challenge stays tracked even after
		// it has been completed.
		if(m_isEndlessChallenge || challenge.Data.TimesCompleted == 0)
		{
			m_challengePrefix = challenge.Id;
		}

		// Token events are tracked only while the challenge card's token owner is still missing
		// from the profile.
		if(challenge.Card.TokenOwner != null && !ProfileManager.Instance.Profile.TokenOwners.Contains(challenge.Card.TokenOwner.Id))
		{
			m_challengeTokenPrefix = challenge.Id + "Token";
		}
	}

	// --------------------------------------------------
	//
	// Helper
	//
	// --------------------------------------------------

	private static string ProcessEventName(string a_eventName)
	{
		// Strips apostrophes from event names; the debug log below still prints the name as given.
		return a_eventName.Replace("'", string.Empty);
	}

	private static void NewDesignEvent(string a_eventName)
	{
		// Every event passes through one of these two overloads, so the mods check applies to all
		// of them.
		if(!IsEnabled)
		{
			return;
		}

		string eventName = ProcessEventName(a_eventName);
		AnalyticsManager.NewDesignEvent(eventName);
		UnityEngine.Debug.Log("Event: " + a_eventName);
	}

	private static void NewDesignEvent(string a_eventName, float a_eventValue)
	{
		if(!IsEnabled)
		{
			return;
		}

		string eventName = ProcessEventName(a_eventName);
		AnalyticsManager.NewDesignEvent(eventName, a_eventValue);
		UnityEngine.Debug.Log("Event: " + a_eventName + " " + a_eventValue);
	}

	private static void PostChallengeStart(string a_category)
	{
		// Encounter, equipment and companion cards all share the start:deck path, with one event
		// per card ending in its id; loadout cards use start:loadout.
		PostCardData(a_category + ":start:deck", Challenge.Instance.PlayerDeckData.EncounterCardData);
		PostCardData(a_category + ":start:deck", Challenge.Instance.PlayerDeckData.EquipmentCardData);
		PostCardData(a_category + ":start:deck", Challenge.Instance.PlayerDeckData.CompanionCardData);
		PostCardData(a_category + ":start:loadout", Challenge.Instance.PlayerDeckData.LoadoutCardData);
	}

	private static void PostChallengeSuccess()
	{
		if(CanPostChallengeEvents)
		{
			// The attempt count is sent as a value here, whereas PostChallengeStart puts it in the
			// event name.
			NewDesignEvent(ChallengePrefix + ":success:attempts", Challenge.Instance.Data.TimesAttempted);
			PostChallengeSuccess(ChallengePrefix);

			if(Challenge.Instance.Data.TimesAttempted == 1)
			{
				PostChallengeSuccess(ChallengePrefix + "First");
			}
		}
	}

	private static void PostChallengeSuccess(string a_category)
	{
		PostChallengeInfo(a_category + ":success");
	}

	private static void PostChallengeFailure()
	{
		if(CanPostChallengeEvents)
		{
			PostChallengeFailure(ChallengePrefix);

			if(Challenge.Instance.Data.TimesAttempted == 1)
			{
				PostChallengeFailure(ChallengePrefix + "First");
			}
		}
	}

	private static void PostChallengeFailure(string a_category)
	{
		PostChallengeInfo(a_category + ":failure");

		// The death type is lowercased and appended. Endless runs also send the number of
		// completed adventures as a value under that death type.
		string deathType = Player.Instance.DeathType.ToString().ToLower();
		NewDesignEvent(a_category + ":failure:" + deathType);

		if(IsEndlessChallenge)
		{
			int category = Challenge.Instance.AdventuresTrackingData.CompletedAdventures.Count;
			NewDesignEvent(a_category + ":failure:" + deathType + ":adventureprogress", category);
		}

		// LastOrDefault gives null on an empty list, unlike the Last used by combat and task
		// events, and the check then skips the event.
		string encounterId = m_cachedEncounters.LastOrDefault();
		if(!string.IsNullOrEmpty(encounterId))
		{
			NewDesignEvent(a_category + ":failure:lastEncounter:" + encounterId);
		}
	}

	/// <summary>
	/// Shared end-of-run snapshot for success and failure: inventory and reserve cards, campfire
	/// use, companion, player stats, auto-deck flags and the run timer, plus endless-only data.
	/// </summary>
	private static void PostChallengeInfo(string a_category)
	{
		PostCardContainer(a_category + ":inventory", DeckManager.Instance.InventoryContainer);
		PostCardContainer(a_category + ":reserve", DeckManager.Instance.ReserveDeck);
		PostCampfire(a_category);
		PostCompanion(a_category);
		PostPlayer(a_category);
		PostAutoDecks(a_category);
		NewDesignEvent(a_category + ":duration", Challenge.Instance.Timer);

		if(IsEndlessChallenge)
		{
			PostEndless(a_category);
		}
	}

	private static void PostChallengeTokenSuccess()
	{
		if(CanPostChallengeTokenEvents)
		{
			NewDesignEvent(ChallengeTokenPrefix + ":success:attempts", Challenge.Instance.Data.TimesAttempted);
			PostChallengeTokenSuccess(ChallengeTokenPrefix);

			if(Challenge.Instance.Data.TimesAttempted == 1)
			{
				PostChallengeTokenSuccess(ChallengeTokenPrefix + "First");
			}
		}
	}

	private static void PostChallengeTokenSuccess(string a_category)
	{
		PostChallengeTokenInfo(a_category + ":success");
	}

	private static void PostChallengeTokenFailure(string a_result)
	{
		if(CanPostChallengeTokenEvents)
		{
			PostChallengeTokenFailure(ChallengeTokenPrefix, a_result);

			if(Challenge.Instance.Data.TimesAttempted == 1)
			{
				PostChallengeTokenFailure(ChallengeTokenPrefix + "First", a_result);
			}
		}
	}

	private static void PostChallengeTokenFailure(string a_category, string a_result)
	{
		// With no death type, the result text passed in (success or failure) takes its place, so a
		// run won without the token is still told apart.
		string deathType = Player.Instance.DeathType != PlayerDeathType.None ? Player.Instance.DeathType.ToString().ToLower() : a_result;
		NewDesignEvent(a_category + ":failure:" + deathType);

		PostChallengeTokenInfo(a_category + ":failure");
	}

	private static void PostChallengeTokenInfo(string a_category)
	{
		// Posts the analytic variable's value once overall, then again against each distinct
		// encounter visited, each distinct inventory and loadout card, and the companion, so the
		// value can be compared by what the player had. Nothing is posted when the variable is
		// missing or unnamed.
		BBParameter analyticVariable = Challenge.Instance.AnalyticVariable;
		if(analyticVariable != null && !string.IsNullOrEmpty(analyticVariable.name))
		{
			float number = 0;
			// Only int and float variables are accepted. The value is unboxed to its exact type
			// before widening to float, and any other type throws NotSupportedException.
			if(analyticVariable.varType == typeof(int))
			{
				number = (int) analyticVariable.value;
			}
            else if(analyticVariable.varType == typeof(float))
			{
				number = (float) analyticVariable.value;
			}
			else
			{
				throw new NotSupportedException();
			}

			NewDesignEvent(a_category + ":variable", number);

			// encounters

			IEnumerable<string> encounterIds = m_cachedEncounters.Distinct();
			foreach(string encounhterId in encounterIds)
			{
				NewDesignEvent(a_category + ":encounter:" + encounhterId + ":variable", number);
			}

			// inventory

			IEnumerable<string> inventoryIds = DeckManager.Instance.InventoryContainer.Cards.Select(c => c.CardData.Id).Distinct();
			foreach(string inventoryId in inventoryIds)
			{
				NewDesignEvent(a_category + ":inventory:" + inventoryId + ":variable", number);
			}

			// loadout

			IEnumerable<string> loadoutIds = Player.Instance.LoadoutCardSet.Cards.Select(c => c.CardData.Id).Distinct();
			foreach(string loadoutId in loadoutIds)
			{
				NewDesignEvent(a_category + ":loadout:" + loadoutId + ":variable", number);
			}

			// companion

			CompanionCard companionCard = Player.Instance.CompanionCard;
			if(companionCard != null)
			{
				NewDesignEvent(a_category + ":companion:" + companionCard.CardData.Id + ":variable", number);
			}
		}
	}

	private static void PostCombatSuccess(string a_category)
	{
		PostCombatInfo(a_category);
	}

	/// <summary>
	/// Failure adds the killer and the inventory at the moment of defeat to the stats, opponents
	/// and scene that both outcomes post.
	/// </summary>
	private static void PostCombatFailure(string a_category)
	{
		PostCombatInfo(a_category);
		PostCombatKiller(a_category);
		PostCardContainer(a_category + ":inventory", DeckManager.Instance.InventoryContainer);
	}

	private static void PostCombatInfo(string a_category)
	{
		PostCombatStats(a_category);
		PostCombatOpponents(a_category);
		PostCombatScene(a_category);
	}

	private static void PostCardData(string a_category, List<CardData> a_cardData)
	{
		for(int index = 0; index < a_cardData.Count; index++)
		{
			CardData cardData = a_cardData[index];
			PostCardData(a_category, cardData);
		}
	}

	private static void PostCardContainer(string a_category, CardContainer a_container)
	{
		// Posts one event per card, so duplicate cards yield repeated events with the same name.
		for(int index = 0; index < a_container.Cards.Count; index++)
		{
			CardData cardData = a_container.Cards[index].CardData;
			PostCardData(a_category, cardData);
		}
	}

	private static void PostCardData(string a_category, CardData a_cardData)
	{
		NewDesignEvent(a_category + ":" + a_cardData.Id);
	}

	private static void PostCampfire(string a_category)
	{
		EncounterCard campfire = Challenge.Instance.CampfireCard;
		if(campfire != null)
		{
			int count = campfire.ActivationCount;
			// Campfire activations use the same thinning; e.g. 12 activations in a non-endless run
			// post nothing.
			if(CanSendCountEvent(count))
			{
				NewDesignEvent(a_category + ":campfire:activations:" + count);
			}
		}
	}

	private static void PostCompanion(string a_category)
	{
		CompanionCard companionCard = Player.Instance.CompanionCard;
		if(companionCard != null)
		{
			NewDesignEvent(a_category + ":companion:" + companionCard.CardData.Id);
		}
	}

	private static void PostPlayer(string a_category)
	{
		Player player = Player.Instance;
		// Current values are read through PostStat's IStat. Lifetime totals are sent directly,
		// with healing and damage rounded up by Mathf.Ceil, so 12.2 becomes 13.
		PostStat(a_category + ":gold", player.Gold);
		PostStat(a_category + ":food", player.Food);
		PostStat(a_category + ":fame", player.Fame);
		PostStat(a_category + ":health", player.Health);
		PostStat(a_category + ":maxHealth", player.MaxHealth);
		PostStat(a_category + ":defence", player.DefenceTotal);
		NewDesignEvent(a_category + ":totalGold", player.TotalGold);
		NewDesignEvent(a_category + ":totalFood", player.TotalFood);
		NewDesignEvent(a_category + ":totalFame", player.TotalFame);
		NewDesignEvent(a_category + ":totalHealingEating", Mathf.Ceil(player.TotalHealingEating));
		NewDesignEvent(a_category + ":totalHealingFortune", Mathf.Ceil(player.TotalHealingFortune));
		NewDesignEvent(a_category + ":totalHealingCombat", Mathf.Ceil(player.TotalHealingCombat));
		NewDesignEvent(a_category + ":totalHealingOther", Mathf.Ceil(player.TotalHealingOther));
		NewDesignEvent(a_category + ":totalDamageEating", Mathf.Ceil(player.TotalDamageEating));
		NewDesignEvent(a_category + ":totalDamageFortune", Mathf.Ceil(player.TotalDamageFortune));
		NewDesignEvent(a_category + ":totalDamageCombat", Mathf.Ceil(player.TotalDamageCombat));
		NewDesignEvent(a_category + ":totalDamageOther", Mathf.Ceil(player.TotalDamageOther));
	}

	private static void PostAutoDecks(string a_category)
	{
		PlayerDeckData data = Challenge.Instance.PlayerDeckData;
		// Each auto flag becomes part of the name as true or false rather than being sent as a
		// value.
		NewDesignEvent(a_category + ":autoEncounter:" + (data.AutoEncounter ? "true" : "false"));
		NewDesignEvent(a_category + ":autoEquipment:" + (data.AutoEquipment ? "true" : "false"));
		NewDesignEvent(a_category + ":autoCompanion:" + (data.AutoCompanion ? "true" : "false"));
		NewDesignEvent(a_category + ":autoLoadout:" + (data.AutoLoadout ? "true" : "false"));
	}

	// --------------------------------------------------
	//
	// Endless
	//
	// --------------------------------------------------

	private static void PostEndless(string a_category)
	{
		// The completed adventure count goes into the name here, unlike the failure event, which
		// sends it as a value.
		NewDesignEvent(a_category + ":adventureprogress:" + Challenge.Instance.AdventuresTrackingData.CompletedAdventures.Count);


		// reward deck used/unused

		int blessingCount, encounterCount, equipmentCount;
		GetRewardDeckCounts(out blessingCount, out encounterCount, out equipmentCount);

		// Each ratio is the current count over the CacheRewardDeck snapshot: 8 blessings cached
		// and 2 left gives 0.25. A zero snapshot skips the ratio, which avoids a division by zero.
		if(m_cachedRewardDeckBlessingCount > 0)
		{
			NewDesignEvent(a_category + ":rewardDeck:blessings", (float) blessingCount / m_cachedRewardDeckBlessingCount);
		}

		if(m_cachedRewardDeckEncounterCount > 0)
		{
			NewDesignEvent(a_category + ":rewardDeck:encounters", (float) encounterCount / m_cachedRewardDeckEncounterCount);
		}

		if(m_cachedRewardDeckEquipmentCount > 0)
		{
			NewDesignEvent(a_category + ":rewardDeck:equipment", (float) equipmentCount / m_cachedRewardDeckEquipmentCount);
		}

		// trials

		if(ProfileManager.Instance.Profile.SaveData != null && ProfileManager.Instance.Profile.SaveData.TrialsCardData != null)
		{
			// Adventure cards are posted under adventure and also, as trials, under trial; ids
			// with no matching trial card are skipped.
			foreach(CardData c in ProfileManager.Instance.Profile.SaveData.TrialsCardData)
			{
				TrialCardData data = c as TrialCardData;
				TrialCard trialCard = CardManager.Instance.GetCardById(data.Id) as TrialCard;

				if(trialCard != null)
				{
					AdventureCard adventureCard = trialCard as AdventureCard;
					if(adventureCard != null)
					{
						NewDesignEvent(a_category + ":adventure:" + data.Id + ":" + data.Difficulty);
					}

					NewDesignEvent(a_category + ":trial:" + data.Id + ":" + data.Difficulty);
				}
			}
		}

		// score

		NewDesignEvent(a_category + ":totalpoints", Player.Instance.CurrentScore);

		foreach(KeyValuePair<int, List<ScoreItemData>> kvp in Player.Instance.RunScore.Scores)
		{
			// Score keys are cast to ScoreCategoryEnum and lowercased for the name; each
			// category's total comes from ScoreUtils.
			NewDesignEvent(a_category + ":points:" + ((ScoreCategoryEnum) kvp.Key).ToString().ToLower(), ScoreUtils.CalculateCategoryTotal(kvp.Value));
		}
	}

	// --------------------------------------------------

	private static void PostStat(string a_category, IStat<float> a_stat)
	{
		NewDesignEvent(a_category, a_stat.Get());
	}

	// --------------------------------------------------
	//
	// Player Stats
	//
	// --------------------------------------------------

	private static void PostCombatStats(string a_category)
	{
		CombatStats combatStats = CombatStats.Instance;
		Inventory.Data inventoryData = Player.Instance.InventoryData;

		Weapon.Data weaponData = inventoryData.Weapon;
		if(weaponData != null && weaponData.Card != null)
		{
			// Weapon and artifact ability uses are sent only when a card is equipped, keyed by
			// that card's id.
			NewDesignEvent(a_category + ":weapon:" + weaponData.Card.CardData.Id, combatStats.PlayerWeaponAbilityUse);
		}
		
		Artifact.Data artifactData = inventoryData.Artifact;
		if(artifactData != null && artifactData.Card != null)
		{
			NewDesignEvent(a_category + ":artifact:" + artifactData.Card.CardData.Id, combatStats.PlayerArtifactAbilityUse);
		}

		NewDesignEvent(a_category + ":counters", combatStats.PlayerCounterCount);
		// Reflects are posted only when the player's current reflect value is above zero.
		if(PlayerController.Instance.Combat.Reflect > 0)
		{
			NewDesignEvent(a_category + ":reflects", combatStats.PlayerReflectCount);
		}
		NewDesignEvent(a_category + ":flurryFinishers", combatStats.PlayerFlurryFinisherCount);
		NewDesignEvent(a_category + ":proneFinishers", combatStats.PlayerProneFinisherCount);
		NewDesignEvent(a_category + ":damage", combatStats.PlayerTotalDamage);
	}

	// --------------------------------------------------
	//
	// Opponents
	//
	// --------------------------------------------------

	private static void PostCombatOpponents(string a_category)
	{
		string appender = "!";
		// Spawner names are sorted before joining with !, so the same group yields one name in any
		// spawn order; Wolf and Bandit give Bandit!Wolf. Null spawners appear as <unknown>. An
		// empty list gives an empty string, which posts nothing.
		string value = string.Join(appender, CombatEncounter.Instance.GetData().EnemySpawners.Select(s => (s == null) ? "<unknown>" : s.name).OrderBy(n => n).ToArray());

		if(!string.IsNullOrEmpty(value))
		{
			NewDesignEvent(a_category + ":" + value);
		}
	}

	// --------------------------------------------------
	//
	// Scene
	//
	// --------------------------------------------------

	private static void PostCombatScene(string a_category)
	{
		NewDesignEvent(a_category + ":scene:" + GameState_Level_In.SceneData.Scene.SceneName);
	}

	// --------------------------------------------------
	//
	// Killer
	//
	// --------------------------------------------------

	private static void PostCombatKiller(string a_category)
	{
		CombatEncounter.CompleteContext context = CombatEncounter.Instance.EncounterCompleteContext;

		// Nothing is posted when the encounter has no completion context.
		if(context != null)
		{
			string killer = (context.FinalObject == null) ? "<unknown>" : context.FinalObject.name;
			// Cuts the name at (Clone, the suffix Unity appends to instantiated objects, so
			// Wolf(Clone) becomes Wolf.
			int removeIndex = killer.IndexOf("(Clone");
			if(removeIndex != -1)
			{
				killer = killer.Remove(removeIndex);
			}

			MonoBehaviour killAction = CombatUtils.GetTopContainer(context.FinalEffectContainer) as MonoBehaviour;
			string killActionName = (killAction == null) ? "<unknown>" : killAction.name;

			Fentera.Action action = killAction as Fentera.Action;
			if(action != null)
			{
				// For Action components the text after the first period and space is kept, so 3.
				// Bite becomes Bite and the event ends in Wolf_Bite.
				int index = action.name.IndexOf(". ");
				killActionName = (index == -1) ? killActionName : killActionName.Substring(index + 2);
			}

			string value = killer + "_" + killActionName;

			NewDesignEvent(a_category + ":killer:" + value);
		}
	}

	// --------------------------------------------------
	//
	// NodeCanvas
	//
	// --------------------------------------------------

	private static string GetTaskTag(Task a_task)
	{
		// Tasks without a node get an empty tag, which the task events treat as no tag.
		return (a_task.node == null) ? string.Empty : a_task.node.tag;
	}

	// --------------------------------------------------
	//
	// Preferences
	//
	// --------------------------------------------------

	private static bool CanSendCountEvent(int a_count)
	{
		// Counts up to 10 always pass. Above that, only endless runs pass, and only on steps of 5
		// up to 30, 10 up to 60 and 20 up to 100. So 25 and 40 pass, 35 and 90 fail, and anything
		// above 100 fails.
		if(a_count <= 10)
		{
			return true;
		}

		if(IsEndlessChallenge)
		{
			if(a_count <= 30 && a_count % 5 == 0)
			{
				return true;
			}

			if(a_count <= 60 && a_count % 10 == 0)
			{
				return true;
			}

			if(a_count <= 100 && a_count % 20 == 0)
			{
				return true;
			}
		}

		return false;
	}

	private static void GetRewardDeckCounts(out int a_blessings, out int a_encounters, out int a_equipment)
	{
		CardContainer rewardDeck = DeckManager.Instance.RewardDeck;
		// ModifierCard entries are counted as blessings; cards of any other type in the reward
		// deck are not counted.
		a_blessings = rewardDeck.Cards.OfType<ModifierCard>().Count();
		a_encounters = rewardDeck.Cards.OfType<EncounterCard>().Count();
		a_equipment = rewardDeck.Cards.OfType<EquipmentCard>().Count();
	}
}
