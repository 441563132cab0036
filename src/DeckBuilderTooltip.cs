/*
 * Shows or hides a label tooltip and repositions its table, both on Show and whenever the optional
 * control sprite raises OnUpdate.
 */
using UnityEngine;

public class DeckBuilderTooltip : MonoBehaviour
{
	[SerializeField]
	private UILabel m_label;

	[SerializeField]
	private UIControlSprite m_controlSprite;

	[SerializeField]
	private UITable m_table;

	void Awake()
	{
		if (m_controlSprite != null)
		{
			m_controlSprite.OnUpdate += UpdateLayout;
		}
	}

	public void Show(IStringLibraryReader a_reader, params object[] a_params)
	{
		// A null reader leaves the current label text unchanged.
		if (a_reader != null)
		{
			UIUtils.SetLabelText(m_label, a_reader, a_params);
		}
		
		gameObject.SetActive(true);
		UpdateLayout();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void UpdateLayout()
	{
		if(m_table != null)
		{
			m_table.Reposition();
		}
	}
}
