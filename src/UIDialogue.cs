/*
 * Builds a dialogue view by placing one option button under each configured parent, chained for
 * left and right navigation, with the first one as the group default. Setup then fills the body
 * text and gives each option from the data a label and the default close action. Dialogue and its
 * subclasses then address the buttons by index through the Set methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDialogue : MonoBehaviour
{
	//============================================================
	//	MEMBERS
	//============================================================
	[SerializeField] private UILabel m_body = null;
	[SerializeField] private UIDialogueButton m_buttonPrefab = null;
	[SerializeField] private Transform[] m_buttonParents = null;
	[SerializeField] private UISelectableGroup m_selectableGroup = null;
	private List<UIDialogueButton> m_buttons = new List<UIDialogueButton>();
	
	//============================================================
	//	GET / SET
	//============================================================
	public List<UIDialogueButton> Buttons		{ get { return m_buttons; } }
	public UISelectableGroup SelectableGroup	{ get { return m_selectableGroup; } }
	
	//============================================================
	//	CREATE
	//============================================================
	/// <summary>
	/// Setup the UI
	/// </summary>
	public void Setup(Dialogue a_dialogue, IStringLibraryReader a_body, params Dialogue.OptionData[] a_optionData)
	{
		// The number of buttons is the number of parents, whatever the number of options.
		for (int i = 0; i < m_buttonParents.Length; ++i)
		{
			UIDialogueButton button = ObjectUtils.Instantiate(m_buttonPrefab, m_buttonParents[i], true);
			m_buttons.Add(button);
			
			SelectableGroup.Add(button.Selectable);
			// Linking each button to the previous one gives a left-right chain. With three
			// buttons, the middle one reaches both neighbours.
			if (i > 0)
			{
				UIDialogueButton prev = m_buttons[i - 1];
				button.Selectable.selectOnLeft = prev.Selectable;
				prev.Selectable.selectOnRight = button.Selectable;
			}
			else if(i == 0)
			{
				SelectableGroup.DefaultSelectable = button.Selectable;
			}
		}
		
		SetText(a_body);
		
		// Option data longer than the button list throws an index error. Buttons beyond the data
		// keep no label and no action.
		for (int i = 0; i < a_optionData.Length; ++i)
		{
			Dialogue.OptionData data = a_optionData[i];
			SetOptionLabel(i, data.Text);
			// A null action makes the button close the dialogue until a caller replaces it.
			SetOptionAction(i, a_dialogue, null);
		}
	}

	//============================================================
	//	GLUE
	//============================================================
	public void SetText(IStringLibraryReader a_text, params object[] a_params)
	{
		// A prefab without a body label skips setting the text.
		if (m_body)
		{
			UIUtils.SetLabelText(m_body, a_text, a_params);
		}
	}
	
	public void SetOptionAction(int a_optionIndex, Dialogue a_dialogue, System.Action a_action)
	{
		m_buttons[a_optionIndex].SetAction(a_action, a_dialogue);
	}
	
	public void SetOptionLabel(int a_optionIndex, IStringLibraryReader a_reader, params object[] a_params)
	{
		m_buttons[a_optionIndex].SetLabel(a_reader, a_params);
	}
	
	public void SetOptionEnabled(int a_optionIndex, bool a_enabled)
	{
		m_buttons[a_optionIndex].SetEnabled(a_enabled);
	}
}
