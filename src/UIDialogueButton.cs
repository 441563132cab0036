/*
 * One dialogue option button that exposes its selectable, sets its label text and enabled state,
 * and binds its select action.
 */
using UnityEngine;

public class UIDialogueButton : MonoBehaviour
{
	//============================================================
	//	MEMBERS
	//============================================================
	[SerializeField] private UISelectable m_selectable = null;
	[SerializeField] private UILabel m_label = null;
	
	//============================================================
	//	GET / SET
	//============================================================
	public UISelectable Selectable { get { return m_selectable; } }
	
	public void SetLabel(IStringLibraryReader a_reader, params object[] a_params)
	{
		UIUtils.SetLabelText(m_label, a_reader, UIManager.StringLibrary, a_params);
	}
	
	public void SetAction(System.Action a_action, Dialogue a_dialogue)
	{
		// With no action given, selecting the button closes the dialogue. A given action replaces
		// that, so it does not close the dialogue by itself.
		System.Action action = a_action ?? a_dialogue.Close;
		Selectable.SelectAction = (UISelectable s) => { action(); };
	}
	
	public void SetEnabled(bool a_enabled)
	{
		m_selectable.IsEnabled = a_enabled;
	}
}
