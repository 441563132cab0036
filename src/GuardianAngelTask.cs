/*
 * When the running chance-card task has not yet used its reshuffle, zooms the agent's card with a
 * Continue prompt, and adds an F3 Redraw button once the zoom arrives. Continue deals the card
 * back into the card-choice container at the chance card's index and relocks selection on it.
 * Redraw confirms the zoom, optionally runs m_confirmTask, then returns the card and calls
 * HideAndShuffle. Both paths turn the card face-up, restore the redraw title and clear the F3
 * button, and the task ends only after the card transitions finish.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.Mathf;

[Name("Guardian Angel"), Category("Bespoke")]
public class GuardianAngelTask : ActionTask, ITaskHolder
{
	[SerializeField, HideInInspector]
	public ActionTask m_confirmTask;
	protected override void OnExecute()
	{
		ChanceCardTask chanceTask = ChanceCardTask.RunningTask;

		// A used reshuffle ends the task at once with no prompt.
		if (chanceTask.ReShuffleConsumed)
		{
			EndAction();
		}
		else
		{
			Card card = agent.Component as Card;

			card.Flipped = false;
			
			Action<Card> cancelAction = (Card c) => { ResetGuardianAngel(c); OnChanceCardZoomContinue(c); };

			UI3D.Instance.CardZoom.Zoom(new CardZoom.ZoomData()
			{
				Card = card,
				CancelAction = cancelAction,
				CancelText = UIStrings.Instance.Continue,
				TitleText = UIStrings.Instance.PromptRedraw,
				OnZoomArrived = OnZoomArrived
			});
		}
	}
	private void OnZoomArrived(CardZoom.ZoomData a_zoomData)
	{
		// The zoom is confirmed first, then the card is reset and the redraw path continues.
		Action<CardZoom.ZoomData> redrawAction = (CardZoom.ZoomData z) => { UI3D.Instance.CardZoom.SendConfirm(z); ResetGuardianAngel(z.Card); OnChanceCardZoomCancel(z.Card); };

		UI2D.Instance.PrimaryNavBar.SetF3Button(new NavBarButton.Data()
		{
			Action = (UISelectable s) => { redrawAction(a_zoomData); },
			Text = UIStrings.Instance.Redraw
		});
	}
	private void ResetGuardianAngel(Card a_card)
	{
		a_card.Flipped = false;
		UI3D.Instance.CardZoom.Container.SelectableGroup.TitleContextText = UIStrings.Instance.PromptRedraw;
		UI2D.Instance.PrimaryNavBar.ClearF3Button();
	}
	private void OnChanceCardZoomContinue(Card a_card)
	{
		StartCoroutine(DoChanceCardZoomContinue(a_card));
	}
	private void OnChanceCardZoomCancel(Card a_card)
	{
		if (m_confirmTask != null)
		{
			// The cancel coroutine starts after the confirm task finishes, whatever its success
			// flag.
			m_confirmTask.ExecuteAction(agent, (bool s) => { StartCoroutine(DoChanceCardZoomCancel(a_card)); });
		}
		else
		{
			StartCoroutine(DoChanceCardZoomCancel(a_card));
		}
	}
	private IEnumerator DoChanceCardZoomContinue(Card a_card)
	{
		ChanceCardTask chanceCardTask = ChanceCardTask.RunningTask;
		CardChoice cardChoice = UI3D.Instance.CardChoice;

		int cardIndex = chanceCardTask.ChanceCardIndex;

		Card.Deal(a_card, cardChoice.Container, cardIndex);

		UISelectableGroup selectableGroup = cardChoice.SelectableGroup;
		UISelection.UnlockGroup(selectableGroup);
		UISelection.LockGroup(selectableGroup, selectableGroup);

		UISelection.TrySetGroup(cardChoice.Container.SelectableGroup, a_card.Selectable);
		UISelection.LockHoveredObject(cardChoice.Container.SelectableGroup);

		// EndAction waits until the dealt card has finished moving.
		yield return StartCoroutine(cardChoice.Container.WaitForCardTransitions());
		EndAction();
	}
	private IEnumerator DoChanceCardZoomCancel(Card a_card)
	{
		ChanceCardTask chanceCardTask = ChanceCardTask.RunningTask;
		CardContainer choiceContainer = UI3D.Instance.CardChoice.Container;
		int cardIndex = chanceCardTask.ChanceCardIndex;
		UISelection.BlockSelection(choiceContainer.SelectableGroup);

		// Deals only when the card is not already in the choice container.
		if (a_card.Container != choiceContainer)
		{
			Card.Deal(a_card, choiceContainer, cardIndex);
		}

		yield return StartCoroutine(choiceContainer.WaitForCardTransitions());

		// Shuffling comes after the transitions so the card is in place first.
		chanceCardTask.HideAndShuffle();

		EndAction();
	}
	/// <summary>
	/// Yields m_confirmTask and its nested tasks; empty when no confirm task is set.
	/// </summary>
	public IEnumerable<Task> Tasks
	{
		get
		{
			if (m_confirmTask != null)
			{
				yield return m_confirmTask;

				foreach (Task task in GetTasks(m_confirmTask))
					yield return task;
			}
		}
	}
}
