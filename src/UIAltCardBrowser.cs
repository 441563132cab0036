using UnityEngine;

// The arrows of a card browser: shown while a browser is attached, which scrolls when they are selected.
public class UIAltCardBrowser : MonoBehaviour
{
	[SerializeField]
	private UISelectable m_left;

	[SerializeField]
	private UISelectable m_right;

	public UISelectable Left
	{
		get { return m_left; }
	}

	public UISelectable Right
	{
		get { return m_right; }
	}

	public void Set(AltCardBrowser a_browser)
	{
		// The browser is not stored. It only decides visibility, and null hides the arrows.
		gameObject.SetActive(a_browser != null);
	}
}
