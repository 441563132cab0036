/*
 * Drives the challenge map's unlock animation through an animated prop and hands each step out to
 * subscribed delegates. Prepare stores the last result and map state, loads the animator counters
 * "numUnlocks" and "numNewLocked", then lets listeners prepare; StartSequence plays the start
 * clip. The public Completion methods, NextUnlock, NextLockedTier and End each forward the stored
 * result or state to their delegate. NextUnlock and NextLockedTier also step through the new and
 * next locked cards by counting those animator integers down. Prepare must run first, since every
 * step reads the stored state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fentera.Data;

public class ChallengeMapUnlockSequence : MonoBehaviour
{
	public delegate void ChallengeResultDelegate(ChallengeResultData a_data);
	public ChallengeResultDelegate OnPrepareTokenState = null;
	public ChallengeMap.StateDataDelegate OnPrepareUnlocks = null;
	public delegate void ChallengeCardListDelegate(List<ChallengeCard> a_cards);
	public ChallengeCardListDelegate OnPrepareNextLocked = null;
	public ChallengeResultDelegate OnComplete_NavStart = null;
	public ChallengeResultDelegate OnComplete_NavEnd = null;
	public ChallengeResultDelegate OnComplete_Location = null;
	public ChallengeMap.StateDataDelegate OnComplete_Lighting = null;
	public ChallengeMap.StateDataDelegate OnComplete_Map = null;
	public delegate ChallengeMapLocation LocationChallengeCardDelegate(ChallengeCard a_card);
	public LocationChallengeCardDelegate OnUnlock_Location = null;
	public delegate void ChallengeCardDelegate(ChallengeCard a_card);
	public ChallengeCardDelegate OnUnlock_Nav = null;
	public ChallengeCardDelegate OnRevealNextLocked = null;
	public ChallengeResultDelegate OnUnlockToken = null;
	public delegate void Delegate();

	[SerializeField]
	private AnimatedProp m_animatedProp = null;

	private ChallengeResultData m_lastChallengeResult = null;
	private ChallengeMap.StateData m_mapState = null;

	public void Prepare(ChallengeResultData a_lastChallengeResult, ChallengeMap.StateData a_mapState)
	{
		m_lastChallengeResult = a_lastChallengeResult;

		m_mapState = a_mapState;
		// The animator counter doubles as the cursor for NextUnlock, starting at the number of new
		// cards.
		m_animatedProp.Animator.SetInteger("numUnlocks", m_mapState.NewChallengeCards.Count);
		if (m_mapState.NextLockedTier != null)
		{
			// Set only when there is a next locked tier, since NextLockedTier reads that tier
			// whenever this counter is above zero.
			m_animatedProp.Animator.SetInteger("numNewLocked", m_mapState.NextLockedTier.ChallengeCardPrefabCount);
		}

		if (OnPrepareTokenState != null)
		{
			OnPrepareTokenState(m_lastChallengeResult);
		}

		if (OnPrepareUnlocks != null)
		{
			OnPrepareUnlocks(m_mapState);
		}

		if (m_mapState.NextLockedTier != null)
		{
			List<ChallengeCard> nextLockedCards = m_mapState.NextLockedTier.ChallengeCardPrefabs.ToList();
			if (OnPrepareNextLocked != null)
			{
				OnPrepareNextLocked(nextLockedCards);
			}
		}
	}

	// --- Completion Callbacks---
	public void Completion_NavStart()
	{
		if (OnComplete_NavStart != null)
			OnComplete_NavStart(m_lastChallengeResult);
	}

	public void Completion_UnlockToken()
	{
		if (OnUnlockToken != null)
			OnUnlockToken(m_lastChallengeResult);
	}

	public void Completion_Location()
	{
		if (OnComplete_Location != null)
			OnComplete_Location(m_lastChallengeResult);
	}

	public void Completion_Lighting()
	{
		if (OnComplete_Lighting != null)
			OnComplete_Lighting(m_mapState);
	}

	public void Completion_Map()
	{
		if (OnComplete_Map != null)
			OnComplete_Map(m_mapState);
	}

	// --- Unlock Callbacks ---

	// 1) Sequence goes to a location prefab
	// 2) Location transitions - Prefab is instantiated
	// 3) Find corresponding prefab in the array of instantiated locations
	// 4) Tell prefab to transition live
	// 5) Wait for prefab to finish transition.
	// 6) Get back to sequence
	public void NextUnlock()
	{
		int numUnlocks = m_animatedProp.Animator.GetInteger("numUnlocks");
		if (numUnlocks > 0)
		{
			// Counting down yields the cards in order: with 3 new cards the counter reads 3, 2, 1
			// and the index 0, 1, 2.
			int index = m_mapState.NewChallengeCards.Count - numUnlocks;
			ChallengeCard card = m_mapState.NewChallengeCards[index];

			numUnlocks--;
			m_animatedProp.Animator.SetInteger("numUnlocks", numUnlocks);

			// Jump back into the map to let things transition to non-stub location version and new animations
			if (OnUnlock_Location != null)
			{
				// The map returns the location it animates for this card, or null when it has
				// nothing to play.
				ChallengeMapLocation location = OnUnlock_Location(card);
				// The map has to perform an action (Doesn't always)
				if (location != null)
				{
					// The nav step waits until that location reports it has landed.
					location.OnUnlockedLanded += OnUnlockedLocationLanded;
				}
				else
				{
					// We know no other unlock is performed by the challenge map, just go straight to NextUnlockNav
					NextUnlock_Nav(card);
				}
			}
		}
	}

	private void OnUnlockedLocationLanded(ChallengeMapLocation a_location)
	{
		// Unsubscribes first so a later landing of the same location does not run the nav step
		// again.
		a_location.OnUnlockedLanded -= OnUnlockedLocationLanded;
		NextUnlock_Nav(a_location.CardPrefab);
	}

	// Now need to do the nav
	private void NextUnlock_Nav(ChallengeCard a_card)
	{
		if (OnUnlock_Nav != null)
			OnUnlock_Nav(a_card);
	}

	public void NextLockedTier()
	{
		int numUnlocks = m_animatedProp.Animator.GetInteger("numNewLocked");
		if (numUnlocks > 0)
		{
			// Same countdown as NextUnlock over the tier's cards, but here the card is revealed
			// before the counter drops.
			int index = m_mapState.NextLockedTier.ChallengeCardPrefabCount - numUnlocks;

			ChallengeCard card = m_mapState.NextLockedTier.ChallengeCardPrefabs.ElementAt(index);

			if (OnRevealNextLocked != null)
				OnRevealNextLocked(card);
			
			numUnlocks--;
			m_animatedProp.Animator.SetInteger("numNewLocked", numUnlocks);
		}
	}

	// --- END ---
	public void End()
	{
		if (OnComplete_NavEnd != null)
			OnComplete_NavEnd(m_lastChallengeResult);
	}

	public void StartSequence(bool a_fullSequence, Action a_callback)
	{
		// The full sequence uses the "start" clip, otherwise "start_dlc"; a_callback, which may be
		// null, runs through OnSequenceComplete when the clip's completion callback fires.
		string clipName = a_fullSequence ? "start" : "start_dlc";

		m_animatedProp.PlayAnimation(clipName, null, (s) => { OnSequenceComplete(a_callback); });
	}

	private void OnSequenceComplete(Action a_callback)
	{
		if (a_callback != null)
		{
			a_callback();
		}
	}
}
