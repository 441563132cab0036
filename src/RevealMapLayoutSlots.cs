/*
 * Reveals the encounter cards on top of a set of map slots and can frame them with a reveal camera
 * until the player confirms. Show collects the cards. If the camera moves, it pushes the map menu
 * when needed, saves and blocks selection, hides the hand and blends the camera in, then hands the
 * cards to EncounterCard.Reveal. The reveal's callback starts Cleanup, which waits for a click,
 * updates the slots and undoes the camera, menu and hand changes. Last, it restores the saved
 * selection and calls the caller's callback, possibly after a map reveal event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RevealMapLayoutSlots : MonoBehaviour
{
	[SerializeField]
	protected UISelectable m_selectable;

	/// <summary>
	/// Saved by Show only when the camera moves, and read only by RestoreSelection, which runs only
	/// on that path.
	/// </summary>
	UISelectable m_cachedSelectedObject;
	UISelectableGroup m_cachedSelectedGroup;
	bool m_cachedLockedGroup;
	/// <summary>
	/// Set by Cleanup, cleared by OnClick; Cleanup polls it each frame.
	/// </summary>
	bool m_waitingForInput;

	UISelectableGroup SelectableGroup
	{
		get { return GetComponent<UISelectableGroup>(); }
	}

	Menu Menu
	{
		get { return MenuManager.Instance.MapMenu; }
	}

	public void Awake()
	{
		m_selectable.SelectAction = s => OnClick();
	}

	public void Reveal(IEnumerable<MapLayoutSlot> a_slots, bool a_moveCamera, bool a_triggerEvent, System.Action<IEnumerable<Card>> a_callback)
	{
		StartCoroutine(Show(a_slots, a_moveCamera, a_triggerEvent, a_callback));
	}

	public IEnumerator Show(IEnumerable<MapLayoutSlot> a_slots, bool a_moveCamera, bool a_triggerEvent, System.Action<IEnumerable<Card>> a_callback)
	{
		UISelection selection = m_selectable.Selection;
		bool popRequired = false;

		List<EncounterCard> cardsToReveal = new List<EncounterCard>();

		bool showReveal = false;

		foreach(MapLayoutSlot slot in a_slots)
		{
			EncounterCard encounterCard = slot.TopCard as EncounterCard;
			if (encounterCard != null)
			{
                encounterCard.PopHighlight(false);
				cardsToReveal.Add(encounterCard);
				// The camera moves only if some slot with an encounter card is not hidden; cards
				// in hidden slots are still revealed.
				if(slot.Hidden == false)
				{
					showReveal = true;
				}
			}
		}

		bool moveCamera = a_moveCamera && showReveal ? true : false;

		if (moveCamera == true)
		{
			if (MenuManager.Instance.CurrentMenu(Menu.Priority) != Menu)
			{
				popRequired = true;

				// Push is retried each frame; popRequired makes Cleanup pop the menu only if this
				// call pushed it.
				while (!MenuManager.Instance.Push(Menu))
				{
					yield return null;
				}
			}

			m_cachedSelectedObject = selection.HoveredObject;
			m_cachedSelectedGroup = selection.SelectedGroup;
			m_cachedLockedGroup = selection.LockedGroup != null && m_cachedSelectedGroup != null;
			UISelection.BlockSelection(m_selectable);

			DeckManager.Instance.HidePlayerHand(false, false);

			CardCamera.Instance.Add(CardCamera.Instance.RevealCamera);
			yield return StartCoroutine(CardCamera.Instance.WaitForBlend());
		}

		EncounterCard.RevealData revealData = new EncounterCard.RevealData();
		revealData.Cards = cardsToReveal;
		revealData.OnReposition = this.PlayRevealAnimation;
		revealData.GetContainerEffect = cc => cc.CardPositionFlightPath;
		revealData.Callback = cards => this.OnCardsRevealed(cards, a_slots, moveCamera, popRequired, a_triggerEvent, a_callback);
		EncounterCard.Reveal(revealData);
	}

	#region Private

	void PlayRevealAnimation(CardContainer a_container) 
	{
		MapLayoutSlot slot = a_container as MapLayoutSlot;
		if (slot != null)
		{
			slot.PlayRevealAnimation(CardManager.Instance.CardRevealData);
		}
	}

	void OnCardsRevealed(IEnumerable<Card> a_revealedCards, IEnumerable<MapLayoutSlot> a_slots, bool a_moveCamera, bool a_popRequired, bool a_triggerEvent, System.Action<IEnumerable<Card>> a_callback)
	{
		StartCoroutine(Cleanup(a_revealedCards, a_slots, a_moveCamera, a_popRequired, a_triggerEvent, a_callback));
	}

	IEnumerator Cleanup(IEnumerable<Card> a_revealedCards, IEnumerable<MapLayoutSlot> a_slots, bool a_moveCamera, bool a_popRequired, bool a_triggerEvent, System.Action<IEnumerable<Card>> a_callback)
	{
		if (a_moveCamera)
		{
			// While Cleanup waits, m_selectable is selectable and its group is locked; after the
			// click it is made unselectable and selection is blocked again.
			m_selectable.IsSelectable = true;

			UISelection.UnlockGroup(SelectableGroup);
			UISelection.TrySetGroup(SelectableGroup, true);
			UISelection.LockGroup(SelectableGroup, null);
			UISelection.LockHoveredObject(SelectableGroup);
			m_waitingForInput = true;

			while (m_waitingForInput == true)
			{
				yield return null;
			}

			m_selectable.IsSelectable = false;
			UISelection.BlockSelection(SelectableGroup);
		}

		// Slots are updated after the confirm and before the camera returns.
		foreach (MapLayoutSlot slot in a_slots)
		{
			slot.UpdateSlot();
		}

		if (a_moveCamera)
		{
			if (a_popRequired)
			{
				while (!MenuManager.Instance.Pop(Menu.Priority))
				{
					yield return null;
				}
			}

			CardCamera.Instance.Remove(CardCamera.Instance.RevealCamera, 0f);
			yield return StartCoroutine(CardCamera.Instance.WaitForBlend());
			DeckManager.Instance.ShowPlayerHand(false, false);

			OnCleanupComplete(a_triggerEvent, () => RestoreSelection(a_revealedCards, a_callback));
			yield break;
		}
		else
		{
			OnCleanupComplete(a_triggerEvent, () => OnComplete(a_revealedCards, a_callback));
		}
	}

	void OnCleanupComplete(bool a_triggerEvent, System.Action a_callback)
	{
		if (a_triggerEvent)
		{
			// With a_triggerEvent, completion runs from the trigger's callback instead of at once.
			Fentera.EventManager.Trigger<Fentera.CardEventOnMapReveal>(a => a_callback());
		}
		else
		{
			a_callback();
		}
	}

	void RestoreSelection(IEnumerable<Card> a_revealedCards, System.Action<IEnumerable<Card>> a_callback)
	{
		// The saved lock comes back only if the saved group could be reselected.
		bool restoreLock = m_cachedLockedGroup;

		// Unlocks the saved group, or this component's group if none was saved.
		UISelection.UnlockGroup(m_cachedSelectedGroup != null ? m_cachedSelectedGroup : SelectableGroup);

		// With a saved hovered object, both the group and the object are restored; otherwise the
		// group is set only if it is not already selected in its category.
		if (m_cachedSelectedObject != null && m_cachedSelectedGroup != null)
		{
			if (UISelection.TrySetGroup(m_cachedSelectedGroup, m_cachedSelectedObject, false) == false)
			{
				restoreLock = false;
			}
		}
		else if (m_cachedSelectedGroup != null
			&& UISelectionManager.GetSelection(m_cachedSelectedGroup.SelectionCategory).SelectedGroup != m_cachedSelectedGroup
			&& UISelection.TrySetGroup(m_cachedSelectedGroup, false) == false)
		{
			restoreLock = false;
		}

		if (restoreLock == true)
		{
			UISelection.LockGroup(m_cachedSelectedGroup, null);
		}

		OnComplete(a_revealedCards, a_callback);
	}

	void OnComplete(IEnumerable<Card> a_revealedCards, System.Action<IEnumerable<Card>> a_callback)
	{
		if (a_callback != null)
		{
			a_callback(a_revealedCards);
		}
	}

	void OnClick()
	{
		m_waitingForInput = false;
	}

	#endregion
}
