/*
 * Specialises SimpleBrowser for children that carry a UICompanionDeckSlot. Each child's card
 * container supplies the selectable group the browser navigates, and its hover, scroll and
 * navigate events are routed to the browser's handlers. ShowCompanion scrolls to the first slot
 * whose type equals the card's companion mask.
 */
using UnityEngine;

public class CompanionBrowser : SimpleBrowser
{
	protected override void SetupChild(Transform a_child)
	{
		UICompanionDeckSlot slot = a_child.GetComponent<UICompanionDeckSlot>();
		// Removing before adding keeps a single subscription if the same child is set up more than
		// once.
		slot.Container.SelectableGroup.OnChildHoveredEvent -= HandleOnChildHover;
		slot.Container.SelectableGroup.OnChildHoveredEvent += HandleOnChildHover;

		slot.Container.SelectableGroup.ScrollAction = HandleOnScrolled;
		foreach (UISelectable selectable in slot.Container.SelectableGroup.Selectables)
		{
			selectable.OnNavigateEvent -= HandleOnNavigate;
			selectable.OnNavigateEvent += HandleOnNavigate;
		}		
	}

	protected override UISelectableGroup GetChildSelectableGroup(Transform a_child)
	{
		UICompanionDeckSlot slot = a_child.GetComponent<UICompanionDeckSlot>();
		return slot.Container.SelectableGroup;
	}

	public void ShowCompanion( CompanionCard a_card )
	{
		for ( int i = 0; i < m_children.Count; ++i )
		{
			UICompanionDeckSlot companionDeckSlot = m_children[ i ].GetComponent<UICompanionDeckSlot>();
			// This is equality, not a bit test; if no slot matches, nothing scrolls.
			if ( companionDeckSlot.CompanionType == a_card.CompanionTypeMask )
			{
				ScrollToItem( i );
				return;
			}
		}
	}
}
