/*
 * Lets the player scroll through the fortune wheel's segments using a temporary selectable that
 * takes over the wheel's selection group. OnExecute creates the selectable, makes it the group's
 * default, locks selection to the group and highlights segment 0. Left and right input step the
 * highlight around the wheel and turn the wheel to that segment. Cancelling clears the highlight,
 * restores the previous default selectable, blocks the group and ends the action; OnStop then
 * removes and destroys the selectable.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Ring of Preparation")]
[Category("Bespoke")]
public class RingOfPreparationTask : ActionTask
{
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public StringLink m_title = new StringLink();
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public StringLink m_cancel = new StringLink();

	private UISelectable m_selectable;
	private UISelectable m_oldDefaultSelectable;
	/// <summary>
	/// -1 means no segment is highlighted; SelectedIndex uses it to skip popping or pushing a
	/// highlight.
	/// </summary>
	private int m_selectedIndex = -1;

	private WheelOfFortune Wheel
	{
		get { return DeckManager.Instance.WheelSpinContainer.GetComponent<WheelOfFortune>(); }
	}
	private int SelectedIndex
	{
		// Pops the old segment's highlight before pushing the new one, so only the current segment
		// keeps this task's focus highlight.
		set
		{
			WheelOfFortune wheel = Wheel;
			if (m_selectedIndex != -1)
			{
				WheelOfFortune.CardSegment segment = wheel.Segments[m_selectedIndex];
				segment.card.PopHighlight(false);
			}

			m_selectedIndex = value;

			if (m_selectedIndex != -1)
			{
				WheelOfFortune.CardSegment segment = wheel.Segments[m_selectedIndex];
				segment.card.PushHighlight(Card.HighlightType.Focus);

				wheel.GoToSegment(m_selectedIndex);
			}
		}
	}

	protected override void OnExecute()
	{
		GameObject selectable = new GameObject("Ring of Preparation's Selectable");
		m_selectable = selectable.AddComponent<UISelectable>();
		m_selectable.ContextStringLibrary = ((IStringLibraryOwner)ownerSystem).StringLibrary;
		m_selectable.TitleContextText = m_title;
		m_selectable.CancelContextText = m_cancel;
		m_selectable.InheritText = false;
		m_selectable.OnNavigateEvent += OnSelectableNavigate;

		UISelectableGroup itemGroup = Wheel.SelectableGroup;
		m_oldDefaultSelectable = itemGroup.DefaultSelectable;
		itemGroup.DefaultSelectable = m_selectable;
		itemGroup.Add(m_selectable);
		m_selectable.CancelAction = OnCancelled;

		// Take control of the selections
		UISelection.UnlockGroup(itemGroup);
		
		// The group and hovered object are locked only if the group actually became the active
		// selection group.
		if (UISelection.TrySetGroup(itemGroup, true))
		{
			UISelection.LockGroup(itemGroup);
			UISelection.LockHoveredObject(itemGroup);
		}

		SelectionNavBar primaryNavBar = UI2D.Instance.PrimaryNavBar;
		primaryNavBar.ClearF3Button();

		SelectedIndex = 0;
	}
	protected override void OnStop()
	{
		UISelectableGroup selectableGroup = Wheel.SelectableGroup;
		selectableGroup.Remove(m_selectable);
		ObjectUtils.Destroy(m_selectable);
		m_selectable = null;
	}
	private void OnCancelled(UISelectable a_selectable)
	{
		SelectionNavBar primaryNavBar = UI2D.Instance.PrimaryNavBar;
		primaryNavBar.ClearF3Button();

		SelectedIndex = -1;

		UISelectableGroup itemGroup = Wheel.SelectableGroup;
		itemGroup.DefaultSelectable = m_oldDefaultSelectable;
		m_oldDefaultSelectable = null;

		// Lock the selection hereafter
		UISelection.BlockSelection(itemGroup);

		EndAction();
	}
	private void OnSelectableNavigate(InputButton a_inputButton)
	{
		int newIndex = m_selectedIndex;
		switch (a_inputButton)
		{
			// Left increments and Right decrements the index; any other button leaves it unchanged
			// and returns early below.
			case InputButton.Left: { newIndex++; } break;
			case InputButton.Right: { newIndex--; } break;
		}

		if (newIndex == m_selectedIndex)
		{
			return;
		}

		int segmentCount = Wheel.Segments.Count;

		// C# % keeps the sign of the dividend, so stepping right from 0 on an 8-segment wheel
		// gives -1 % 8 = -1, corrected to 7; stepping left from 7 gives 8 % 8 = 0.
		newIndex = newIndex % segmentCount;
		if (newIndex < 0)
		{
			newIndex = segmentCount + newIndex;
		}

		SelectedIndex = newIndex;
	}
}
