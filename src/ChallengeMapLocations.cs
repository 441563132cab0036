/*
 * Collects every ChallengeMapLocation under this object in Awake, adds their selectables to one
 * group and routes challenge map and unlock sequence events to locations by card id. Target
 * broadcasts go to every location, while token, completion and unlock events look up a single
 * location and are ignored when no card id matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengeMapLocations : MonoBehaviour
{
	[SerializeField]
	private UISelectableGroup m_locationsSelectableGroup;

	private ChallengeMap m_challengeMap;
	private List<ChallengeMapLocation> m_allLocations = new List<ChallengeMapLocation>();

	public List<ChallengeMapLocation> AllLocations
	{
		get { return m_allLocations; }
	}

	private void Awake()
	{
		// The list is built once here, so only locations present at Awake are managed.
		m_allLocations = ObjectUtils.GetChildren<ChallengeMapLocation>(transform).ToList();
		foreach (ChallengeMapLocation mapLocation in m_allLocations)
		{
			m_locationsSelectableGroup.Add(mapLocation.Selectable);
			mapLocation.OnSelectedEvent += OnLocationSelected;
		}
	}

	/// <summary>
	/// Subscribes in Start because ChallengeMap.Instance is assigned in that map's Awake.
	/// </summary>
	private void Start()
	{
		m_challengeMap = ChallengeMap.Instance;
		m_challengeMap.OnUpdateState += OnChallengeMapUpdateState;
		m_challengeMap.OnTargetSet += OnChallengeMapTargetSet;
		m_challengeMap.UnlockSequence.OnPrepareTokenState += OnPrepareTokenState;
		m_challengeMap.UnlockSequence.OnPrepareUnlocks += OnPrepareUnlocks;
		m_challengeMap.UnlockSequence.OnComplete_Location += OnChallengeCompleted;
		m_challengeMap.UnlockSequence.OnUnlock_Location += OnUnlockChallenge;
	}

	/// <summary>
	/// Init re-evaluates each location's unlock state; its returned flag is not used here.
	/// </summary>
	private void OnChallengeMapUpdateState(Fentera.Data.ChallengeResultData a_lastChallengeResult, ChallengeMap.StateData a_stateData)
	{
		// Update all and hide/show based on unlock state
		for (int i = 0; i < AllLocations.Count; ++i)
		{
			ChallengeMapLocation location = AllLocations[i];
			location.Init();
		}
	}

	/// <summary>
	/// The clicked location is not used; the map activates the target most recently set by
	/// hovering.
	/// </summary>
	private void OnLocationSelected(ChallengeMapLocation a_location)
	{
		m_challengeMap.ActivateTargetChallenge();
	}

	private void OnChallengeMapTargetSet(string a_targetId)
	{
		for(int i = 0; i < m_allLocations.Count; ++i)
		{
			ChallengeMapLocation location = m_allLocations[i];
			location.UpdateTarget(location.CardPrefab.CardData.Id == a_targetId);
		}
	}

	/// <summary>
	/// First location whose card id matches, or null when none does.
	/// </summary>
	private ChallengeMapLocation GetLocation(string a_challengeId)
	{
		return m_allLocations.FirstOrDefault(l => l.CardPrefab.CardData.Id == a_challengeId);
	}

	private void OnPrepareTokenState(Fentera.Data.ChallengeResultData a_lastChallengeResult)
	{
		ChallengeMapLocation location = GetLocation(a_lastChallengeResult.ChallengeId);
		if (location != null)
		{
			location.PrepareTokenState(a_lastChallengeResult.GoldTokenId);
		}
	}

	private void OnPrepareUnlocks(ChallengeMap.StateData a_stateData)
	{
		List<ChallengeCard> cards = a_stateData.NewChallengeCards;
		for (int i = 0; i < cards.Count; ++i)
		{
			ChallengeCard card = cards[i];
			ChallengeMapLocation location = GetLocation(card.CardData.Id);
			if (location != null)
			{
				location.PrepareUnlock();
			}
		}
	}

	private void OnChallengeCompleted(Fentera.Data.ChallengeResultData a_lastChallengeResult)
	{
		ChallengeMapLocation location = GetLocation(a_lastChallengeResult.ChallengeId);
		if (location != null)
		{
			location.OnComplete();
		}
	}

	/// <summary>
	/// Returns the location that was unlocked, or null when no location holds this card.
	/// </summary>
	private ChallengeMapLocation OnUnlockChallenge(ChallengeCard a_card)
	{
		ChallengeMapLocation location = GetLocation(a_card.CardData.Id);
		if (location != null)
		{
			location.Unlock();
			return location;
		}

		return null;
	}
}
