/*
 * A rebinding row for one InControl PlayerAction, showing its keyboard/mouse or controller binding
 * in one or two BindingDisplay slots. Selecting the row shows a press-key prompt and raises
 * OnStartRebind. The listener ends the wait with AcceptBind or RejectBind, which stop any binding
 * listen on the action and redraw. RefreshControl fills the slots from UIManager binding data, and
 * AlignBinds centres them on m_centreX.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;

public class UserInputControl : PauseMenuControl<PlayerAction>
{
	public enum ControlMethod
	{
		KBMouse = 0,
		Controller = 1
	}

	/// <summary>
	/// One binding slot holding a controller sprite/label pair and a keyboard/mouse sprite/label
	/// pair; SetControlType shows the pair for the current method.
	/// </summary>
	[Serializable]
	public struct BindingDisplay
	{
		public GameObject Container;
		public UISprite ControllerButtonSprite;
		public UILabel ControllerButtonLabel;
		public UISprite KMButtonSprite;
		public UILabel KMButtonLabel;

		public float Width
		{
			get
			{
				// Returns the key sprite width while the keyboard label is active and the label
				// width otherwise, refreshing anchors first so the width is current.
				if (KMButtonLabel.isActiveAndEnabled)
				{
					KMButtonSprite.ResetAndUpdateAnchors();
					return KMButtonSprite.width;
				}
				KMButtonLabel.ResetAndUpdateAnchors();
				return KMButtonLabel.width;
			}
		}

		public void SetControlType(ControlMethod a_controlType)
		{
			switch (a_controlType)
			{
			case ControlMethod.KBMouse:
				ControllerButtonSprite.gameObject.SetActive(false);
				KMButtonSprite.gameObject.SetActive(true);
				KMButtonLabel.gameObject.SetActive(true);
				break;
			case ControlMethod.Controller:
				ControllerButtonSprite.gameObject.SetActive(true);
				KMButtonSprite.gameObject.SetActive(false);
				KMButtonLabel.gameObject.SetActive(false);
				break;
			}
		}

		public void RefreshControllerBinding(UIInputBinding.BindingData a_binding, BindingSource a_bindingSource)
		{
			// Binding data wins and shows as a sprite. With only a source, its name shows as text.
			// With neither, the slot is left unchanged.
			if (a_binding != null)
			{
				ControllerButtonLabel.gameObject.SetActive(false);
				ControllerButtonSprite.gameObject.SetActive(true);
				ControllerButtonSprite.spriteName = a_binding.SpriteName;
			}
			else if (a_bindingSource != null)
			{
				ControllerButtonLabel.gameObject.SetActive(true);
				ControllerButtonSprite.gameObject.SetActive(false);
				ControllerButtonLabel.text = a_bindingSource.Name;
			}
		}

		public void RefreshKMBinding(UIInputBinding.BindingData a_binding, BindingSource a_bindingSource)
		{
			if (a_binding != null)
			{
				KMButtonSprite.gameObject.SetActive(true);
				// Button text is laid over the generic key sprite only; any other sprite stands
				// alone with an empty label.
				KMButtonLabel.text = ((!(a_binding.SpriteName == UIManager.KeySpriteName)) ? string.Empty : a_binding.ButtonString);
				KMButtonSprite.spriteName = a_binding.SpriteName;
				KMButtonLabel.ResetAndUpdateAnchors();
				KMButtonSprite.ResetAndUpdateAnchors();
			}
			else if (a_bindingSource != null)
			{
				KMButtonSprite.gameObject.SetActive(false);
				KMButtonLabel.text = a_bindingSource.Name;
				KMButtonLabel.ResetAndUpdateAnchors();
			}
		}
	}

	[SerializeField]
	private BindingDisplay m_primaryBindingDisplay;
	[SerializeField]
	private BindingDisplay m_secondaryBindingDisplay;
	[Header("Visibility")]
	[SerializeField]
	private GameObject m_pressKeyPrompt;
	[SerializeField]
	private GameObject m_pressKeyPromptXbox;
	[SerializeField]
	private GameObject m_duplicateHighlight;
	[SerializeField]
	private float m_centreX;
	/// <summary>
	/// True from selection until AcceptBind or RejectBind, which blocks a second rebind from
	/// starting.
	/// </summary>
	private bool mWaitingForInput;
	private ControlMethod m_ControlType;
	/// <summary>
	/// The last source passed to AcceptBind, used as the controller slot's text when UIManager
	/// returns no binding data.
	/// </summary>
	private BindingSource m_bindingSource;
	private bool mHasSecondary;

	public ControlMethod Method
	{
		get
		{
			return m_ControlType;
		}
	}

	public PlayerAction Action
	{
		get
		{
			return m_currentValue;
		}
	}

	public bool IsDuplicate
	{
		set
		{
			m_duplicateHighlight.gameObject.SetActive(value);
		}
	}

	public BindingSource BindSource
	{
		get
		{
			// Controller rows use the first device binding. Keyboard/mouse rows prefer the first
			// mouse binding, fall back to the first key binding, and give null when neither
			// exists.
			if (m_ControlType == ControlMethod.Controller)
			{
				return m_currentValue.Bindings.OfType<DeviceBindingSource>().FirstOrDefault();
			}
			MouseBindingSource mouseBindingSource = m_currentValue.Bindings.OfType<MouseBindingSource>().FirstOrDefault();
			if (mouseBindingSource != null)
			{
				return mouseBindingSource;
			}
			return m_currentValue.Bindings.OfType<KeyBindingSource>().FirstOrDefault();
		}
	}

	public event Action<UserInputControl> OnStartRebind;

	public void Init(PlayerAction a_playerAction, ControlMethod a_controlType, StringLink a_fieldLabel)
	{
		SetControlType(a_controlType);
		m_currentValue = a_playerAction;
		// SetControlType runs first so the slots are set up before the base Init redraws through
		// RefreshControl.
		Init(a_fieldLabel, null);
	}

	private void SetControlType(ControlMethod a_controlType)
	{
		m_ControlType = a_controlType;
		m_primaryBindingDisplay.SetControlType(m_ControlType);
		// Controller rows never show a second slot; for keyboard/mouse, RefreshControl decides
		// whether it is visible.
		if (a_controlType == ControlMethod.Controller)
		{
			mHasSecondary = false;
			m_secondaryBindingDisplay.Container.gameObject.SetActive(false);
		}
		else
		{
			m_secondaryBindingDisplay.SetControlType(m_ControlType);
		}
		AlignBinds();
	}

	private void ShowButton(bool a_visible)
	{
		m_primaryBindingDisplay.Container.SetActive(a_visible);
		if (mHasSecondary)
		{
			m_secondaryBindingDisplay.Container.SetActive(a_visible);
		}
	}

	private void OnSelectAction(UISelectable a_selectable)
	{
		if (!mWaitingForInput)
		{
			mWaitingForInput = true;
			// The slots stay hidden behind the prompt until RefreshControl shows them again.
			m_pressKeyPrompt.SetActive(true);
			ShowButton(false);
			WaitForBinding();
		}
	}

	protected override void RefreshControl()
	{
		m_pressKeyPrompt.SetActive(false);
		m_pressKeyPromptXbox.SetActive(false);
		ShowButton(true);
		if (m_ControlType == ControlMethod.Controller)
		{
			UIInputBinding.BindingData controllerBindingData = UIManager.Instance.GetControllerBindingData(m_currentValue);
			m_primaryBindingDisplay.RefreshControllerBinding(controllerBindingData, m_bindingSource);
		}
		else if (m_ControlType == ControlMethod.KBMouse)
		{
			BindingSource bindSource = BindSource;
			IEnumerable<UIInputBinding.BindingData> allKMBinding = UIManager.Instance.GetAllKMBinding(m_currentValue);
			int bindingCount = allKMBinding.Count();
			// With two or more keyboard/mouse bindings, the first two fill the primary and
			// secondary slots and any others are skipped; both slots get the same fallback source.
			if (bindingCount >= 2)
			{
				int shown = 0;
				foreach (UIInputBinding.BindingData item in allKMBinding)
				{
					if (shown >= 2)
					{
						continue;
					}
					if (shown == 0)
					{
						m_primaryBindingDisplay.RefreshKMBinding(item, bindSource);
					}
					else
					{
						m_secondaryBindingDisplay.RefreshKMBinding(item, bindSource);
					}
					shown++;
				}
				mHasSecondary = true;
				m_secondaryBindingDisplay.Container.SetActive(true);
			}
			else
			{
				// With fewer than two bindings, the single binding from GetKMBinding goes in the
				// primary slot and the secondary slot is hidden.
				UIInputBinding.BindingData kMBinding = UIManager.Instance.GetKMBinding(m_currentValue);
				m_primaryBindingDisplay.RefreshKMBinding(kMBinding, bindSource);
				mHasSecondary = false;
				m_secondaryBindingDisplay.Container.SetActive(false);
			}
		}
		// Runs after the secondary container's visibility is settled, since AlignBinds branches on
		// activeSelf.
		AlignBinds();
		base.RefreshControl();
	}

	private void AlignBinds()
	{
		if (m_secondaryBindingDisplay.Container.activeSelf)
		{
			// Places the pair side by side with a 10-unit gap, centred on m_centreX. With primary
			// width 40, secondary 60 and centre 0, the total is 110 and the left edge is -55. The
			// primary sits at -35 and the secondary at -35 + 20 + 10 + 30 = 25. Only x changes.
			int gap = 10;
			float primaryWidth = m_primaryBindingDisplay.Width;
			float secondaryWidth = m_secondaryBindingDisplay.Width;
			float totalWidth = primaryWidth + secondaryWidth + (float)gap;
			float left = m_centreX - totalWidth / 2f;
			Vector3 localPosition = m_primaryBindingDisplay.Container.transform.localPosition;
			localPosition.x = left + primaryWidth / 2f;
			m_primaryBindingDisplay.Container.transform.localPosition = localPosition;
			localPosition.x += primaryWidth / 2f + (float)gap + secondaryWidth / 2f;
			m_secondaryBindingDisplay.Container.transform.localPosition = localPosition;
		}
		else
		{
			Vector3 localPosition2 = m_primaryBindingDisplay.Container.transform.localPosition;
			localPosition2.x = m_centreX;
			m_primaryBindingDisplay.Container.transform.localPosition = localPosition2;
		}
	}

	public override void RefreshAction()
	{
		base.Selectable.SelectAction = OnSelectAction;
		base.RefreshAction();
	}

	public void Refresh()
	{
		RefreshControl();
	}

	public BindingSource GetSourceOfType(BindingSourceType a_bindingSource)
	{
		if (m_ControlType == ControlMethod.Controller)
		{
			return BindSource;
		}
		// Controller rows ignore the requested type and return BindSource.
		if (a_bindingSource == BindingSourceType.MouseBindingSource)
		{
			return m_currentValue.Bindings.OfType<MouseBindingSource>().FirstOrDefault();
		}
		return m_currentValue.Bindings.OfType<KeyBindingSource>().FirstOrDefault();
	}

	public bool MatchesSource(BindingSource a_bindingSource)
	{
		if (m_ControlType == ControlMethod.Controller)
		{
			return BindSource == a_bindingSource;
		}
		// For a mouse source when the action has no mouse binding, the comparison falls through to
		// the first key binding.
		if (a_bindingSource.BindingSourceType == BindingSourceType.MouseBindingSource)
		{
			MouseBindingSource mouseBindingSource = m_currentValue.Bindings.OfType<MouseBindingSource>().FirstOrDefault();
			if (mouseBindingSource != null)
			{
				return mouseBindingSource == a_bindingSource;
			}
		}
		return m_currentValue.Bindings.OfType<KeyBindingSource>().FirstOrDefault() == a_bindingSource;
	}

	private void WaitForBinding()
	{
		if (this.OnStartRebind != null)
		{
			this.OnStartRebind(this);
		}
	}

	public void AcceptBind(BindingSource a_bindingSource)
	{
		m_bindingSource = a_bindingSource;
		mWaitingForInput = false;
		// Stops listening only if the action still listens, then RefreshControl hides both prompts
		// and shows the slots again.
		if (m_currentValue.IsListeningForBinding)
		{
			m_currentValue.StopListeningForBinding();
		}
		RefreshControl();
	}

	public void RejectBind()
	{
		mWaitingForInput = false;
		if (m_currentValue.IsListeningForBinding)
		{
			m_currentValue.StopListeningForBinding();
		}
		RefreshControl();
	}
}
