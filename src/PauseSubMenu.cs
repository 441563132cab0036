#pragma warning disable 0649
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>	A pause sub menu. </summary>
public class PauseSubMenu : MonoBehaviour
{
	/// <summary> The grid. </summary>
	[SerializeField]
	private UIGrid m_grid;
	
	/// <summary> The button prefab. </summary>
	[SerializeField]
	private SpriteLabelButton m_buttonPrefab;
	
	/// <summary> Group of selectables. </summary>
	[SerializeField]
	private UISelectableGroup m_selectableGroup;
	
	/// <summary> Group of grid selectables. </summary>
	[SerializeField]
	private UISelectableGroup m_gridSelectableGroup;

	/// <summary> Context for the menu. </summary>
	[SerializeField]
	private PauseMenuContents m_menuContents;

	/// <summary> The subheading. </summary>
	[SerializeField]
	private StringLink m_subHeading;
	
	/// <summary> The buttons. </summary>
	protected List<SpriteLabelButton> m_buttons = new List<SpriteLabelButton>();
	
	/// <summary> True to initialised. </summary>
	private bool m_initialised;

	#region Properties

	/// <summary> Gets the group of selectables. </summary>
	public UISelectableGroup SelectableGroup { get { return m_selectableGroup; } }
	
	/// <summary> Gets the group of grid selectables. </summary>
	public UISelectableGroup GridSelectableGroup { get { return m_gridSelectableGroup; } }

	/// <summary> Gets the menu contents. </summary>
	public PauseMenuContents MenuContents { get { return m_menuContents; } }

	/// <summary> Gets the subheading. </summary>
	public StringLink Subheading { get { return m_subHeading; } }

	#endregion

	#region Events

	/// <summary> Occurs when on back. </summary>
	public event System.Action<PauseSubMenu> OnBack;
	#endregion

	#region Init
	/// <summary> Initialises this object. </summary>
	private void Init()
	{
		// Init runs once, on the first Show, so InitInternal builds the buttons a single time.
		if (!m_initialised)
		{
			if (m_menuContents != null)
			{
				m_menuContents.OnBack += HandleOnBack;
			}
			// Marked before InitInternal, so re-entering Show from a subclass cannot initialise
			// twice.
			m_initialised = true;
			InitInternal();
		}
	}

	/// <summary> Override the init for sub classes. </summary>
	protected virtual void InitInternal()
	{
	}

	/// <summary> Handles the on back. </summary>
	private void HandleOnBack()
	{
		StartCoroutine(FocusSelection());
	}

	/// <summary> Adds a button. </summary>
	/// <param name="a_title">	  The title. </param>
	/// <param name="a_description"> Information describing the a. </param>
	/// <param name="a_sprite">	   The sprite. </param>
	/// <returns>	The button that was created. </returns>
	protected SpriteLabelButton AddButton(string a_title, string a_description, string a_sprite)
	{
		SpriteLabelButton button = Instantiate(m_buttonPrefab) as SpriteLabelButton;
        // Passing false keeps the prefab's local layout under the grid instead of its world
        // position.
        button.transform.SetParent(m_grid.transform, false);
        button.SetText(a_title, a_description);
        button.IconSprite.spriteName = a_sprite;

		// The grid is repositioned after every add so the layout includes the new button.
		m_grid.Reposition();
		
		m_buttons.Add(button);
		return button;
	}

	/// <summary> Initialises the selection. </summary>
	public void InitialiseSelection()
	{
		// With no buttons there is nothing to link and the default selection is left unchanged.
		if (m_buttons.Count == 0)
		{
			return;
		}

		UISelectable prevSelectable = null;
		for (int i = 0; i < m_buttons.Count; i++)
		{
			SpriteLabelButton button = m_buttons[i];

			m_gridSelectableGroup.Add(button.Selectable);
			button.Selectable.CancelAction = Back;
			// Links each button to the one before it vertically.
			if (prevSelectable != null)
			{
				prevSelectable.selectOnDown = button.Selectable;
				button.Selectable.selectOnUp = prevSelectable;
			}
			prevSelectable = button.Selectable;
		}

		// Wraps the ends: with 3 buttons, down from 2 goes to 0 and up from 0 goes to 2. A single
		// button is not linked to itself.
		if (prevSelectable != null && m_buttons.Count > 1)
		{
			SpriteLabelButton firstButton = m_buttons[0];
			prevSelectable.selectOnDown = firstButton.Selectable;
			firstButton.Selectable.selectOnUp = prevSelectable;
		}

		if (m_buttons.Count > 0)
		{
			m_gridSelectableGroup.DefaultSelectable = m_buttons[0].Selectable;
		}
	}
	#endregion

	#region General
	/// <summary> Shows the given stage. </summary>
	/// <param name="a_show"> true to show, false to hide. </param>
	public void Show(bool a_show)
	{
		Init();

		// Activation must come before StartCoroutine, since Unity cannot start coroutines on an
		// inactive object.
		gameObject.SetActive(a_show);
		// Unlocked first so that focusing the grid or clearing the group is not blocked by a lock
		// from an earlier show.
		UISelection.UnlockGroup(m_selectableGroup);

		if (a_show)
		{
			StartCoroutine(FocusSelection());
		}
		else
		{
			MenuContents.ClearContent();
			UISelection.TryClearGroup(m_selectableGroup);
		}
		// Subclasses run their show logic after the base has activated the object and cleared or
		// focused its selection.
		OnShow(a_show);
	}

	/// <summary> Refresh selection on grid. </summary>
	public void RefreshSelection()
	{
		UISelection.UnlockGroup(m_selectableGroup);
		StartCoroutine(FocusSelection());
	}

	/// <summary> Executes the 'show' action on a show. </summary>
	/// <param name="a_show">	true to show, false to hide. </param>
	protected virtual void OnShow(bool a_show) { }

	/// <summary> Executes the on menu close action. </summary>
	/// <returns>	An IEnumerator. </returns>
	public virtual IEnumerator OnMenuClose()
	{
		yield return null;
	}

	/// <summary> Executes the 'back' operation. </summary>
	/// <param name="a_selectable"> The selectable. </param>
	public virtual void Back(UISelectable a_selectable)
	{
		MenuContents.ClearContent();
		// Listeners are notified only after the contents have been cleared.
		if (OnBack != null) OnBack(this);
	}

	/// <summary> Executes the grid selectable group 'focus' operation. </summary>
	/// <returns>	An IEnumerator. </returns>
	private IEnumerator FocusSelection()
	{
		// Subclasses can delay focusing the grid by overriding OnGridFocus.
		yield return StartCoroutine(OnGridFocus());
		
		// The outer group is locked only if the grid group was actually set.
		if(UISelection.TrySetGroup(m_gridSelectableGroup, false))
		{
			UISelection.LockGroup(m_selectableGroup, m_selectableGroup); 
		}
	}

	/// <summary> Executes the grid selectable group 'focus' operation. </summary>
	/// <returns>	An IEnumerator. </returns>
	protected virtual IEnumerator OnGridFocus()
	{
		yield return null;
	}
	#endregion
}
