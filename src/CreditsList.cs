/*
 * Turns a CreditsData asset into a single NGUI label. Each entry adds an optional colour-tagged
 * position line and a colour-tagged name line. The title label gets localized text when its link
 * has a key, or the plain title string otherwise.
 */
using UnityEngine;

public class CreditsList : MonoBehaviour
{
	[SerializeField]
	private CreditsData m_data;

	[SerializeField]
	private Color m_positionColor;

	[SerializeField]
	private Color m_nameColor;

	[SerializeField]
	private UIAnchor m_anchor;

	[SerializeField]
	private UILabel m_label;

	[SerializeField]
	private UILabel m_title;

	public CreditsData CreditsData
	{
		get
		{
			return m_data;
		}
		set
		{
			m_data = value;
		}
	}

	public UIAnchor Anchor
	{
		get
		{
			return m_anchor;
		}
	}

	/// <summary>
	/// When a_hasGoodEnding is exactly 1, an entry's NicknameVariant replaces its Name if it has
	/// one; any other value always uses Name.
	/// </summary>
	public void Init(int a_hasGoodEnding)
	{
		string text = string.Empty;
		for (int i = 0; i < m_data.Entries.Length; i++)
		{
			CreditsData.Entry entry = m_data.Entries[i];
			if (!string.IsNullOrEmpty(entry.Position))
			{
				// A blank line separates sections but never comes before the first entry's
				// position.
				if (i > 0)
				{
					text += "\n";
				}
				text = text + "[" + NGUIText.EncodeColor(m_positionColor) + "]" + entry.Position + "\n";
			}
			if (a_hasGoodEnding == 1 && !string.IsNullOrEmpty(entry.NicknameVariant))
			{
				text = text + "[" + NGUIText.EncodeColor(m_nameColor) + "]" + entry.NicknameVariant + "\n";
			}
			else if (!string.IsNullOrEmpty(entry.Name))
			{
				text = text + "[" + NGUIText.EncodeColor(m_nameColor) + "]" + entry.Name + "\n";
			}
		}
		m_label.text = text;
		if (m_title != null)
		{
			if (m_data.Title.HasKey)
			{
				UIUtils.SetLabelText(m_title, m_data.Title, UIManager.StringLibrary);
			}
			else
			{
				m_title.text = m_data.TitleString;
			}
		}
		if (m_anchor != null)
		{
			m_anchor.Start();
		}
	}

	public void RefreshAnchors()
	{
		if (m_label != null && m_label.text != string.Empty)
		{
			string text = m_label.text;
			// Clearing and then reassigning makes the label register a change even though its text
			// ends up the same.
			m_label.text = string.Empty;
			m_label.text = text;
		}
		// An enabled anchor updates itself each frame, so only a disabled one is updated by hand
		// here.
		if (m_anchor != null && !m_anchor.enabled)
		{
			m_anchor.Update();
		}
	}

	public void UpdateVisibility(UIPanel a_clippingPanel)
	{
		bool visible = a_clippingPanel.IsVisible(m_label);
		if (m_label.enabled != visible)
		{
		}
	}
}
