/*
 * One page of the pause menu, shown and hidden by activating its GameObject. InitialiseSelection
 * empties its selectable group, makes the group's cancel action raise OnBack, and then calls the
 * AddSelection hook that subclasses fill.
 */
using System;
using UnityEngine;

public class PauseMenuContents : MonoBehaviour
{
	[SerializeField]
	private UISelectableGroup m_selectableGroup;

	public event Action OnBack;

	public UISelectableGroup SelectableGroup
	{
		get
		{
			return m_selectableGroup;
		}
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void Back(UISelectable a_selectable)
	{
		if (this.OnBack != null)
		{
			this.OnBack();
		}
	}

	public void InitialiseSelection()
	{
		ClearSelection();
		m_selectableGroup.CancelAction = Back;
		AddSelection();
	}

	public void SetFocus()
	{
		UISelection.TrySetGroup(SelectableGroup, false);
	}

	protected virtual void AddSelection()
	{
	}

	protected virtual void ClearSelection()
	{
		m_selectableGroup.Clear(false);
	}

	public virtual void ClearContent()
	{
		ClearSelection();
	}
}
