/*
 * Entry state of the deck builder: it deals the challenge card, adds the deck builder camera,
 * pushes the select-mode menu and prepares the modes. Its own transition in finishes only once
 * that menu has finished showing.
 */
using UnityEngine;

public class DeckBuilderState_In : DeckBuilderState 
{
	protected override void TransitionIn()
	{
		// deal out the challenge card
		Card.Deal(Challenge.Instance.Card, DeckBuilder.ChallengeContainer);
		
		Voice.Instance.PostTrigger(Voice.Trigger.DeckBuilder);

		CardCamera.Instance.Add(CardCamera.Instance.DeckBuilderCamera);

		MenuManager menuManager = MenuManager.Instance;
		Menu selectModeMenu = menuManager.DeckBuilderSelectModeMenu;
		
		// Subscribed before the push, so a completion raised during Push still reaches the
		// handler, which unsubscribes itself.
		selectModeMenu.OnTransitionsComplete += DoOnSelectModeTransitionComplete;
		menuManager.Push(menuManager.DeckBuilderSelectModeMenu);

		DeckBuilder.PrepareModes();
	}

	private void DoOnSelectModeTransitionComplete(Menu a_menu, bool a_isShowing)
	{
		if(a_isShowing)
		{
			Menu selectModeMenu = MenuManager.Instance.DeckBuilderSelectModeMenu;
			selectModeMenu.OnTransitionsComplete -= DoOnSelectModeTransitionComplete;

			base.TransitionIn();
		}
	}
	
	protected override void OnEnter()
	{
		// Entering hands control straight to the select-mode state.
		DeckBuilder.SetActiveState<DeckBuilderState_SelectMode>();
		base.OnEnter();
	}
}
