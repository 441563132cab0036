using UnityEngine;

/// <summary>	A pause menu button set. </summary>
public class PauseMenuButtonSet : MonoBehaviour
{
	/// <summary> The buttons. </summary>
	[SerializeField]
	private PauseMenuButton[] m_buttons;

	#region Properties

	/// <summary> Gets the buttons. </summary>
	public PauseMenuButton[] Buttons { get { return m_buttons; } }

	/// <summary> Gets the panel. </summary>
	public UIPanel Panel { get { return GetComponent<UIPanel>(); } }
	#endregion
}
