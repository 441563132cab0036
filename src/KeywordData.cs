using UnityEngine;

/// <summary>
/// Detailed data about a keyword: the keyword itself, the keyword it belongs under, and its icon in the editor.
/// </summary>
public class KeywordData
{
	public Keyword Keyword;
	public KeywordData Parent;
	public string EditorIcon;
	/// <summary>
	/// Defaults to white, so the editor icon is drawn untinted unless a colour is set.
	/// </summary>
	public Color EditorIconColour = Color.white;
}
