/*
 * Menu button for one challenge map section: it shows the section's title, subheading and sprite,
 * toggles new-content alerts, and raises OnSelected when its UISelectable is selected. With a
 * controller, hovering counts as selecting; with other input, hovering only plays the button's
 * show transition.
 */
using System;
using Fentera;
using UnityEngine;

public class UIChallengeMapMenuButton : MonoBehaviour
{
	[SerializeField] private UILabel m_titleLabel = null;
	[SerializeField] private UILabel m_subheadingLabel = null;
	[SerializeField] private UISprite m_sprite = null;
	[SerializeField] private GameObject[] m_newContentAlerts = null;

	private UIChallengeMapSection m_section = null;
	private bool m_selected = false;

	public UIChallengeMapSection Section { get { return m_section; } }

	public bool IsSelected { get { return m_selected; } }

	/// <summary>
	/// Looked up with GetComponent on every access.
	/// </summary>
	public UISelectable Selectable { get { return GetComponent<UISelectable>(); } }

	public event Action<UIChallengeMapMenuButton> OnSelected;

	public void HasNewContent(bool a_hasNewContent)
	{
		if (m_newContentAlerts != null)
		{
			foreach (GameObject alert in m_newContentAlerts)
			{
				alert.gameObject.SetActive(a_hasNewContent);
			}
		}
	}

	public void Set(UIChallengeMapSection a_section)
	{
		m_section = a_section;
		UIUtils.SetLabelText(m_titleLabel, a_section.Title);
		UIUtils.SetLabelText(m_subheadingLabel, a_section.Subheading);
		m_sprite.spriteName = a_section.DisplaySprite;

		GetComponent<Transition>().SetAutoHide(true);
		Selectable.OnHoverEvent += OnButtonHover;
		Selectable.OnSelectEvent += OnButtonSelect;
	}

	private void OnButtonSelect(UISelectable a_selectable)
	{
		if (OnSelected != null)
		{
			OnSelected(this);
		}
	}

	private void OnButtonHover(UISelectable a_selectable, bool a_isOver)
	{
		if (InputManager.ActiveDeviceClass == InControl.InputDeviceClass.Controller)
		{
			if (a_isOver)
			{
				OnButtonSelect(a_selectable);
			}
		}
		else
		{
			Hover(a_isOver);
		}
	}

	public void Select()
	{
		m_selected = true;
		Hover(true);
		// Opening the section clears its alerts.
		HasNewContent(false);
	}

	public void Deselect()
	{
		m_selected = false;
		Hover(false);
	}

	public void Hover(bool a_hover)
	{
		if (a_hover)
		{
			GetComponent<Transition>().SetAutoShow();
		}
		else if (!m_selected)
		{
			GetComponent<Transition>().SetAutoHide(false);
		}
	}
}
