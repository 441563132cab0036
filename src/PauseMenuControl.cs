/*
 * Base for pause menu rows. The untyped class handles the labels, the selectable and the change
 * pipeline. TriggerChange either commits at once or, when a confirmation key is set and
 * DisplayConfirmationPrompt agrees, opens the generic confirmation dialogue. Committing plays the
 * optional effect, notifies OnControlChanged and redraws. The generic subclass keeps the current
 * and previous value so that a declined change can be undone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(UISelectable))]
public abstract class PauseMenuControl : MonoBehaviour
{
	[SerializeField]
	private UILocalize m_fieldLabel;
	[SerializeField]
	private UILocalize m_descriptionLabel;
	[SerializeField]
	private string m_onChangeEffect;
	private UISelectable m_selectable;
	private VariableString m_titleVariable;
	private VariableString m_descriptionVariable;
	private string m_confirmationPopupString;
	private Dialogue m_confirmationPopup;
	public Action<PauseMenuControl> OnControlChanged;
	public Action<PauseMenuControl> OnControlUpdate;

	public int Height
	{
		get
		{
			return GetComponent<UIWidget>().height;
		}
	}

	public UISelectable Selectable
	{
		get
		{
			if (m_selectable == null)
			{
				m_selectable = GetComponent<UISelectable>();
			}
			return m_selectable;
		}
	}

	public virtual IEnumerable<UISelectable> Selectables
	{
		get
		{
			yield return Selectable;
		}
	}

	/// <summary>
	/// Used for rows labelled by a StringLink. A null link empties the field label, and the
	/// description label is always emptied.
	/// </summary>
	public void Init(StringLink a_fieldLabel, StringLink a_descriptionLabel)
	{
		if (a_fieldLabel != null)
		{
			UIUtils.SetLabelText(m_fieldLabel.GetComponent<UILabel>(), a_fieldLabel, GlobalStrings.Instance.StringLibrary);
		}
		else
		{
			m_fieldLabel.GetComponent<UILabel>().text = string.Empty;
		}
		m_descriptionLabel.GetComponent<UILabel>().text = string.Empty;
		RefreshControl();
	}

	public void Init(string a_fieldLabel, string a_descriptionLabel, string a_confirmationLabel)
	{
		m_confirmationPopupString = a_confirmationLabel;
		LocaliseFromKey(m_fieldLabel, a_fieldLabel, ref m_titleVariable);
		RefreshControl();
	}

	/// <summary>
	/// Reuses the caller's VariableString, creating it on first use, so repeated calls point the
	/// same object at a new key.
	/// </summary>
	protected void LocaliseFromKey(UILocalize a_localizeComponent, string a_key, ref VariableString a_variableString)
	{
		if (a_variableString == null)
		{
			a_variableString = new VariableString();
		}
		a_variableString.SetKey(a_key, UIStrings.Instance.StringLibrary);
		a_localizeComponent.Set(a_variableString, UIStrings.Instance.StringLibrary, string.Empty);
	}

	protected virtual void RefreshControl()
	{
	}

	public virtual void RefreshAction()
	{
	}

	public void TriggerUpdate()
	{
		if (OnControlUpdate != null)
		{
			OnControlUpdate(this);
		}
	}

	public void TriggerChange()
	{
		// A confirmation key alone is not enough: subclasses decide per change through
		// DisplayConfirmationPrompt, which returns false by default.
		if (!string.IsNullOrEmpty(m_confirmationPopupString) && DisplayConfirmationPrompt())
		{
			VariableString variableString = new VariableString();
			variableString.SetKey(m_confirmationPopupString, UIStrings.Instance.StringLibrary);
			m_confirmationPopup = Dialogue.Show(MenuManager.Instance.GenericConfirmationPopup);
			m_confirmationPopup.SetText(variableString);
			// Option 0 accepts the change and option 1 declines it; both handlers close the
			// dialogue.
			m_confirmationPopup.SetOptionAction(0, CommitChange);
			m_confirmationPopup.SetOptionAction(1, RevertChange);
		}
		else
		{
			CommitChange();
		}
	}

	protected virtual bool DisplayConfirmationPrompt()
	{
		return false;
	}

	private void CommitChange()
	{
		Debug.Log("[COMMIT]");
		if (m_confirmationPopup != null)
		{
			m_confirmationPopup.Close();
		}
		if (!string.IsNullOrEmpty(m_onChangeEffect))
		{
			UIManager.Instance.TriggerEffect(m_onChangeEffect);
		}
		if (OnControlChanged != null)
		{
			OnControlChanged(this);
		}
		RefreshControl();
	}

	protected virtual void RevertChange()
	{
		if (m_confirmationPopup != null)
		{
			m_confirmationPopup.Close();
		}
	}
}
public abstract class PauseMenuControl<T> : PauseMenuControl
{
	protected T m_currentValue;
	protected T m_previousValue;

	public virtual T CurrentValue
	{
		get
		{
			return m_currentValue;
		}
		set
		{
			// The old value is kept before the write so that RevertChange can restore it if the
			// confirmation is declined.
			m_previousValue = m_currentValue;
			m_currentValue = value;
			if (!m_previousValue.Equals(m_currentValue))
			{
				TriggerChange();
			}
		}
	}

	public T GetValue()
	{
		return m_currentValue;
	}

	/// <summary>
	/// Sets both fields to the same value, so no change is pending and none is triggered; only a
	/// redraw happens.
	/// </summary>
	public void SetValue(T a_value)
	{
		m_currentValue = a_value;
		m_previousValue = a_value;
		RefreshControl();
	}

	protected override void RevertChange()
	{
		base.RevertChange();
		if (RevertToPreviousValue())
		{
			RefreshControl();
		}
	}

	private bool RevertToPreviousValue()
	{
		// After a revert, the previous value resets to default. For example, a bool row that goes
		// from false to true and is then declined ends with both fields false.
		if (!m_previousValue.Equals(m_currentValue))
		{
			m_currentValue = m_previousValue;
			m_previousValue = default(T);
			return true;
		}
		return false;
	}
}
