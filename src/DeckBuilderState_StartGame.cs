using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State for starting the game from the DeckBuilder.
/// </summary>
public class DeckBuilderState_StartGame : DeckBuilderState
{


#region INSPECTOR 

	[SerializeField]
	private Transition m_challengeDescriptionTransition = null;

#endregion

	protected override void TransitionIn()
	{
		// Start Game Sound etc
		UIManager.Instance.TriggerEffect("deckbuilder_startgame");

		StartCoroutine(DoOnTransitionIn());
	}

	private IEnumerator DoOnTransitionIn()
	{
		// Hide the description and wait until it finishes before completing transition-in.
		m_challengeDescriptionTransition.SetAutoHide(false);
		
		while(m_challengeDescriptionTransition.IsTransitioning)
		{
			yield return null;
		}

		base.TransitionIn();
	}

	protected override void OnEnter()
	{

		// Close the deck builder UI
		DeckBuilder.Close(false);

		//Update the challenge listing.
		++Challenge.Instance.Data.TimesAttempted;
		// Saved right after the increment so the attempt is stored in the profile.
		Challenge.SaveToProfile(Challenge.Instance);

		Analytics.PostChallengeStart();

		// Play the challenge deal voice
		Voice.Instance.PostTrigger(Voice.Trigger.ChallengeDeal);

		// Don't remove the camera
		GameState_ChallengeMap.RemoveCameraOnExit = false;
		// The flag is set before the game state switch so it is already in place when the switch
		// happens.
		Game.Instance.SetActiveGameState<GameState_ChallengeSetup>();

		base.OnEnter();
	}
}
