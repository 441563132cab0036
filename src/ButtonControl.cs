/*
 * A pause menu row that holds no value. Init localises the button caption before the shared
 * labels, and selecting the row runs TriggerChange, which may ask for confirmation before it
 * notifies OnControlChanged.
 */
using UnityEngine;

public class ButtonControl : PauseMenuControl
{
	[SerializeField]
	private UILocalize m_buttonLabel;
	private VariableString m_buttonVariable;

	public void Init(string a_buttonLabel, string a_fieldLabel, string a_descriptionLabel, string a_confirmationLabel)
	{
		LocaliseFromKey(m_buttonLabel, a_buttonLabel, ref m_buttonVariable);
		Init(a_fieldLabel, a_descriptionLabel, a_confirmationLabel);
	}

	public override void RefreshAction()
	{
		base.Selectable.SelectAction = OnSelectAction;
		base.RefreshAction();
	}

	private void OnSelectAction(UISelectable a_selectable)
	{
		TriggerChange();
	}
}
