using UnityEngine;

/// <summary>	A pause menu controller. </summary>
public abstract class PauseMenuController : MonoBehaviour
{
	/// <summary> The button set. </summary>
	[SerializeField]
	protected PauseMenuButtonSet m_buttonSet;

	#region Properties

	/// <summary> Gets the button set. </summary>
	public PauseMenuButtonSet ButtonSet { get { return m_buttonSet; } }

	/// <summary> Gets the selectable group. </summary>
	public abstract UISelectableGroup SelectableGroup { get; }

	/// <summary> Gets the on pause menu item selected. </summary>
	public abstract System.Action<UISelectable, bool> OnPauseMenuItemSelected { get; set; }

	/// <summary> Gets the on control item selected. </summary>
	public abstract System.Action<UISelectable, bool> OnControlItemSelected { get; set; }

	#endregion
}
