using System;
using UnityEngine;

// The UI's named text colours ("#PTS", "#DIFF", …), looked up by the colour scheme keys of strings and widgets.
public class UIColourScheme : MonoBehaviour
{
	[Serializable]
	public class ColourScheme
	{
		public string Key;
		public Color Value = Color.white;
	}

	[SerializeField] private ColourScheme[] m_textColours = new ColourScheme[0];
	[SerializeField] private ColourScheme m_defaultTextColour = new ColourScheme();

	// The colour of the key, else the default text colour
	public ColourScheme GetTextColour(string a_key)
	{
		for (int i = 0; i < m_textColours.Length; i++)
		{
			// The first entry with the key wins, and later duplicates are never used. A key with
			// no entry, null included, gets the default colour rather than null.
			if (m_textColours[i].Key == a_key)
			{
				return m_textColours[i];
			}
		}
		return m_defaultTextColour;
	}

	// The scheme's hue at the saturation, brightness and alpha of the base colour
	public static Color ApplyColourScheme(HSBColor a_base, ColourScheme a_scheme)
	{
		HSBColor scheme = new HSBColor(a_scheme.Value);
		a_base.h = scheme.h;
		return a_base.ToColor();
	}
}
