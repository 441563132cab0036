/*
 * Customisation state that lists every slot. Selecting a slot makes it the active slot and
 * switches to the carousel state, and the F3 nav button completes customisation. OnEnter enables
 * each slot's selectable and collider, wires its actions and focuses the first slot. OnExit
 * disables them, unhooks the hover handler and clears focus and the F3 button, so the two must run
 * in pairs or hover handlers stack.
 */
using UnityEngine;
using System.Linq;

public class UICustomisationState_Summary : UICustomisationState
{
	[SerializeField]
	private StringLink m_playButtonText;

	protected override void TransitionIn()
	{
		UISelection.UnlockGroup( UICustomisation.SelectableGroup );
		// Unlocking and then blocking holds off selection during the transition until OnEnter sets
		// and locks the group.
		UISelection.BlockSelection( UICustomisation.SelectableGroup );

		base.TransitionIn();
	}

	protected override void OnEnter()
	{
		base.OnEnter();

		UISelectableGroup group = UICustomisation.SelectableGroup;
		group.SelectAction = null;

		// Attach events to slots
		foreach ( UICustomisationSlot selectedSlot in UICustomisation.Slots )
		{
			selectedSlot.Selectable.enabled = true;
			// From C# 5 on, each foreach iteration has its own selectedSlot, so each delegate
			// opens its own slot.
			selectedSlot.Selectable.SelectAction = delegate(UISelectable s) { OnSlotSelected(selectedSlot); };
			selectedSlot.Selectable.CancelAction = null;
            selectedSlot.Selectable.OnHoverEvent += OnSlotHovered;
			selectedSlot.Selectable.GetComponent<BoxCollider>().enabled = true;
		}


		group.FallthroughSelectable.SelectAction = null;
		group.FallthroughSelectable.CancelAction = null;

		// Select the first slot
		UISelectable defaultSelectable = UICustomisation.Slots.First().Selectable;

		group.DefaultSelectable = defaultSelectable;

		UISelection.UnlockGroup( group );

		if ( UISelection.TrySetGroup ( group, false ) )
		{
			UISelection.LockGroup( group, null );
		}

		NavBarButton.Data f3NavButtonData = new NavBarButton.Data();
		f3NavButtonData.Action = OnCompletePress;
		f3NavButtonData.Text = m_playButtonText;

		UI2D.Instance.PrimaryNavBar.SetF3Button( f3NavButtonData );
	}

	protected override void OnExit()
	{
		base.OnExit();

		UISelectableGroup group = UICustomisation.SelectableGroup;
		group.FallthroughSelectable.CancelAction = null;

		// Detach events from slots
		foreach ( UICustomisationSlot selectedSlot in UICustomisation.Slots )
		{
			selectedSlot.Selectable.enabled = false;
			selectedSlot.Selectable.SelectAction = null;
			selectedSlot.Selectable.OnHoverEvent -= OnSlotHovered;
			selectedSlot.Selectable.GetComponent<BoxCollider>().enabled = false;
		}

		UISelection.UnlockGroup( UICustomisation.SelectableGroup );
		UISelection.TryClearGroup( UICustomisation.SelectableGroup );
		UISelection.TryClearHover( UICustomisation.SelectableGroup );
		UI2D.Instance.PrimaryNavBar.ClearF3Button();
	}

	void OnCompletePress(UISelectable a_selection)
	{
		TryStartGame();
	}

	void TryStartGame()
	{
		UISelection.UnlockGroup( UICustomisation.SelectableGroup );
		UISelection.TryClearGroup( UICustomisation.SelectableGroup );
		UISelection.TryClearHover( UICustomisation.SelectableGroup );
		// Focus is cleared and blocked, and F3 is removed, before completion fires, so no further
		// input reaches the slots.
		UISelection.BlockSelection( UICustomisation.SelectableGroup );

		// Disable f3 button
		SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
		navBar.ClearF3Button();

		UICustomisation.TriggerCustomisationComplete();
	}

	void OnSlotSelected(UICustomisationSlot a_slot)
	{
		// The carousel state reads ActiveSlot when it enters, so ActiveSlot must be set before the
		// switch.
		UICustomisation.ActiveSlot = a_slot;
		UICustomisation.SetActiveState<UICustomisationState_ChooseCarousel>();
	}

	private void OnSlotHovered(UISelectable a_selectable, bool a_hovered)
    {
    }
}
