/*
 * A checkbox row. Selecting it flips the bool, the tick sprite shows when the value is true, and a
 * given confirmation key is used only when switching on.
 */
using UnityEngine;

public class ToggleControl : PauseMenuControl<bool>
{
	[SerializeField]
	private UISprite m_checkBoxSprite;

	public void Init(bool a_originalValue, string a_fieldLabel, string a_descriptionLabel, string a_confirmationLabel)
	{
		m_currentValue = a_originalValue;
		Init(a_fieldLabel, a_descriptionLabel, a_confirmationLabel);
	}

	protected override void RefreshControl()
	{
		m_checkBoxSprite.gameObject.SetActive(m_currentValue);
		base.RefreshControl();
	}

	public override void RefreshAction()
	{
		base.Selectable.SelectAction = OnSelectAction;
		base.RefreshAction();
	}

	protected override bool DisplayConfirmationPrompt()
	{
		// The base setter has already stored the new value, so this reads the value being switched
		// to; declining restores false.
		return CurrentValue;
	}

	private void OnSelectAction(UISelectable a_selectable)
	{
		CurrentValue = !m_currentValue;
	}
}
