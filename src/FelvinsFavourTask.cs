/*
 * Lets the player step through the cards on the wheel with left and right, highlighting the
 * current card and turning the wheel to it. The player then either discards that card, removing
 * its segment and shrinking the wheel layout, or cancels. OnExecute installs a temporary
 * selectable as the wheel group's default and binds the F3 nav button to OnSelected. OnSelected
 * and OnCancelled both put back the saved default selectable and block the group. m_selectedIndex
 * is shared by the SelectedIndex setter, navigation and selection, with -1 meaning nothing is
 * highlighted.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections.Generic;
using UnityEngine;

[Name("Felvin's Favour"), Category("Bespoke")]
public class FelvinsFavourTask : ActionTask
{
	[SerializeField, HideInInspector] public StringLink m_title = new StringLink();
	[SerializeField, HideInInspector] public StringLink m_select = new StringLink();
	[SerializeField, HideInInspector] public StringLink m_cancel = new StringLink();
	private UISelectable m_selectable;
	private UISelectable m_oldDefaultSelectable;
	/// <summary>
	/// -1 means no segment is highlighted; the setter relies on it to skip popping a highlight.
	/// </summary>
	private int m_selectedIndex = -1;

	private WheelOfFortune Wheel
	{
		get
		{
			Component spawnContainer = DeckManager.Instance.WheelSpinContainer;
			return spawnContainer.GetComponent<WheelOfFortune>();
		}
	}
	/// <summary>
	/// Write-only: pops the highlight from the old segment before pushing Focus on the new one and
	/// turning the wheel to it, so only one segment holds this highlight at a time. Setting -1 just
	/// clears it.
	/// </summary>
	private int SelectedIndex
	{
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
		GameObject selectableObj = new GameObject("Felvin's Favour Selectable");
		m_selectable = selectableObj.AddComponent<UISelectable>();
		m_selectable.ContextStringLibrary = ((IStringLibraryOwner)ownerSystem).StringLibrary;
		m_selectable.TitleContextText = m_title;
		m_selectable.CancelContextText = m_cancel;
		m_selectable.InheritText = false;
		m_selectable.OnNavigateEvent += OnSelectableNavigate;

		WheelOfFortune wheel = Wheel;

		// Saved so OnSelected or OnCancelled can restore the group's previous default selectable.
		m_oldDefaultSelectable = wheel.SelectableGroup.DefaultSelectable;
		wheel.SelectableGroup.DefaultSelectable = m_selectable;

		wheel.SelectableGroup.Add(m_selectable);
		m_selectable.CancelAction = OnCancelled;

		UISelection.UnlockGroup(wheel.SelectableGroup);
		if (UISelection.TrySetGroup(wheel.SelectableGroup))
		{
			UISelection.LockGroup(wheel.SelectableGroup);
			UISelection.LockHoveredObject(wheel.SelectableGroup);
		}

		SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
		navBar.SetF3Button(new NavBarButton.Data()
		{
			Action = OnSelected,
			Text = m_select,
			StringLibrary = m_selectable.ContextStringLibrary
		});

		// Starts on segment 0, so the wheel needs at least one segment here.
		SelectedIndex = 0;
	}
	protected override void OnStop()
	{
		WheelOfFortune wheel = Wheel;

		wheel.SelectableGroup.Remove(m_selectable);
		m_selectable.Destroy();
		m_selectable = null;
	}
	private void OnSelected(UISelectable a_selectable)
	{
		SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
		navBar.ClearF3Button();

		WheelOfFortune wheel = Wheel;
		List<WheelOfFortune.CardSegment> segments = wheel.Segments;
		Card card = segments[m_selectedIndex].card;
		// Copied because SelectedIndex = -1 below resets m_selectedIndex.
		int discardedIndex = m_selectedIndex;

		// Cleared while the index still points at the card being discarded, so its highlight is
		// popped before the segment list shrinks.
		SelectedIndex = -1;

		// EndAction runs from the discard callback, not at the end of this method.
		Card.Discard(card, (Card c, CardContainer cc) => { EndAction(); });

		segments.RemoveAt(discardedIndex);

		if (card is ChanceCard chanceCard)
		{
			wheel.CreatedChanceCards.Remove(chanceCard);
		}

		WheelSpinLayout avoidanceSpinLayout = wheel.SpinContainer.Layout as WheelSpinLayout;

		// Layout capacity follows the new segment count before the cards are repositioned, e.g. 6
		// segments become 5.
		avoidanceSpinLayout.CardCapacity = segments.Count;
		wheel.SpinContainer.RepositionCards();

		UISelectableGroup selectableGroup = wheel.SelectableGroup;

		selectableGroup.DefaultSelectable = m_oldDefaultSelectable;
		m_oldDefaultSelectable = null;
		UISelection.BlockSelection(selectableGroup);
	}
	private void OnCancelled(UISelectable a_selectable)
	{
		SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
		navBar.ClearF3Button();

		SelectedIndex = -1;

		WheelOfFortune wheel = Wheel;

		UISelectableGroup selectableGroup = wheel.SelectableGroup;

		selectableGroup.DefaultSelectable = m_oldDefaultSelectable;
		m_oldDefaultSelectable = null;
		UISelection.BlockSelection(selectableGroup);

		EndAction();
	}
	private void OnSelectableNavigate(InputButton a_inputButton)
	{
		int selectedIndex = m_selectedIndex;

		switch (a_inputButton)
		{
			// Left raises the index and Right lowers it.
			case InputButton.Left: ++selectedIndex; break;
			case InputButton.Right: --selectedIndex; break;
		}

		// Any other button leaves the index unchanged and is ignored.
		if (selectedIndex != m_selectedIndex)
		{
			WheelOfFortune wheel = Wheel;

			int segmentCount = wheel.Segments.Count;
			// C# % keeps the dividend's sign, so -1 % 5 is -1, which the check below maps to 4;
			// stepping left from 4 with 5 segments gives 5 % 5 = 0.
			selectedIndex %= segmentCount;

			if (selectedIndex < 0)
			{
				selectedIndex = segmentCount + selectedIndex;
			}

			SelectedIndex = selectedIndex;
		}
	}
}
