using UnityEngine;

/// <summary>	A pause menu button. </summary>
public class PauseMenuButton : MonoBehaviour
{
	/// <summary> Name of the target state. </summary>
	[SerializeField]
	private PauseMenuManager.State.StateName m_targetStateName;

	/// <summary> The override click action. </summary>
	private System.Action<PauseMenuButton> m_overrideClickAction;

	#region Properties

	/// <summary> Gets the selectable. </summary>
	public UISelectable Selectable { get { return GetComponent<UISelectable>(); } }

	/// <summary> Gets the target name of the state. </summary>
	public PauseMenuManager.State.StateName TargetStateName { get { return m_targetStateName; } }

	/// <summary> Gets or sets the on cancel. </summary>
	public System.Action<PauseMenuButton> OnCancel
	{
		set
		{
			// Each assignment replaces the previous cancel action rather than adding to it.
			Selectable.CancelAction = (UISelectable s) => { value(this); };
		}
	}

	/// <summary> Gets or sets the on click. </summary>
	public System.Action<PauseMenuButton> OnClick
	{
		set
		{
			// Once an override has been set, later OnClick assignments are ignored, so the
			// override wins whichever is set first.
			if (m_overrideClickAction == null) Selectable.SelectAction = (UISelectable s) => { value(this); };
		}
	}

	/// <summary> Gets or sets the override on click. </summary>
	/// <value> The override on click. </value>
	public System.Action<PauseMenuButton> OverrideOnClick
	{
		set
		{
			m_overrideClickAction = value;
			// The field is read when clicked, so setting the override again changes the click
			// target.
			Selectable.SelectAction = (UISelectable s) => { m_overrideClickAction(this); };
		}
	}
	#endregion
}
