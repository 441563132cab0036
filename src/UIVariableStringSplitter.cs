/*
 * Lays out a VariableString as a row of labels, with plain text and resolved variables each in
 * their own label, so callers can style or inspect the variable parts through SplitLabels.
 * GetSubstrings cuts the raw text at "{key}" markers. Set then reuses existing labels by position,
 * rebuilds from the first position where plain and variable kinds differ, and trims any extras.
 * Afterwards it repositions the table and stretches m_widget from the first label to the right
 * edge of the last one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class UIVariableStringSplitter : MonoBehaviour
{
	public class SplitLabel
	{
		public UILabel Label;
		public VariableString.PairContainer PairContainer;

		public SplitLabel(UILabel a_label, VariableString.PairContainer a_pairContainer)
		{
			Label = a_label;
			PairContainer = a_pairContainer;
		}
	}

	/// <summary>
	/// One piece of the parsed string. PairContainer stays null for plain text.
	/// </summary>
	private class Substring
	{
		public string String = string.Empty;
		public VariableString.PairContainer PairContainer;
	}

	[SerializeField]
	private UITable m_table;
	[SerializeField]
	private UILabel m_labelPrefab;
	[SerializeField]
	private UILabel m_variableLabelPrefab;
	[SerializeField]
	private UIWidget m_widget;

	private VariableString m_variableString;
	private List<SplitLabel> m_splitLabels = new List<SplitLabel>();

	public List<SplitLabel> SplitLabels
	{
		get { return m_splitLabels; }
	}

	public void Set(VariableString a_variableString, StringLibrary a_stringLibrary)
	{
		// A different VariableString throws away every label, so reuse only happens when the same
		// string is set again, for example after a language change.
		if (a_variableString != m_variableString)
		{
			for (int i = m_splitLabels.Count - 1; i >= 0; i--)
			{
				// DestroyImmediate takes the children out before Reposition runs. Destroy would
				// leave them until the end of the frame.
				UnityEngine.Object.DestroyImmediate(m_splitLabels[i].Label.gameObject);
			}
			m_splitLabels.Clear();
			m_table.Reposition();
			m_variableString = a_variableString;
		}

		var substrings = GetSubstrings(m_variableString, a_stringLibrary);
		for (int i = 0; i < substrings.Count; i++)
		{
			var substring = substrings[i];

			UILabel prefab;
			UILabel label;
			// A label is only reused if its kind still matches. On the first mismatch that label
			// and all later ones are removed, and the loop below recreates them with the right
			// prefab.
			if (i < m_splitLabels.Count && (m_splitLabels[i].PairContainer == null) != (substring.PairContainer == null))
			{
				RemoveLabelsFrom(i);
			}
			if (i >= m_splitLabels.Count)
			{
				prefab = substring.PairContainer == null ? m_labelPrefab : m_variableLabelPrefab;
				label = ObjectUtils.Instantiate(prefab, m_table.transform, true);
				label.gameObject.name = substring.String;
				m_splitLabels.Add(new SplitLabel(label, substring.PairContainer));
			}

			var splitLabel = m_splitLabels[i];
			splitLabel.Label.text = substring.String;
			splitLabel.PairContainer = substring.PairContainer;
		}

		RemoveLabelsFrom(substrings.Count);

		m_table.Reposition();

		// The widget's left edge follows the first label, and its right edge follows the last
		// label offset by that label's width, so it spans the whole row. With no labels, its
		// anchors are cleared.
		if (m_splitLabels.Count > 0)
		{
			m_widget.leftAnchor = new UIRect.AnchorPoint();
			m_widget.leftAnchor.Set(m_splitLabels[0].Label.transform, 0, 0);
			m_widget.rightAnchor = new UIRect.AnchorPoint();
			var label = m_splitLabels[m_splitLabels.Count - 1].Label;
			m_widget.rightAnchor.Set(label.transform, 0, label.width);
		}
		else
		{
			m_widget.leftAnchor = null;
			m_widget.rightAnchor = null;
		}

		m_widget.ResetAndUpdateAnchors();
	}

	private void RemoveLabelsFrom(int a_index)
	{
		for (int i = m_splitLabels.Count - 1; i >= a_index; i--)
		{
			UnityEngine.Object.DestroyImmediate(m_splitLabels[i].Label.gameObject);
		}
		// This guard keeps RemoveRange from receiving an index past the end, for instance when the
		// new text has more pieces than there are labels.
		if (a_index < m_splitLabels.Count)
		{
			m_splitLabels.RemoveRange(a_index, m_splitLabels.Count - a_index);
		}
	}

	/// <summary>
	/// Splits the unprocessed text into plain and variable pieces. For "Hi {name}!" it yields "Hi
	/// ", then the value of the pair keyed "name" with its container, then "!". An empty current
	/// piece takes any character, including "{", as its first character, and a non-empty one is
	/// closed by "{" or finished by "}".
	/// </summary>
	private List<Substring> GetSubstrings(VariableString a_variableString, StringLibrary a_stringLibrary)
	{
		var substrings = new List<Substring>();

		var source = a_variableString.GetValueUnprocessed(a_stringLibrary);
		var substring = new Substring();

		for (int i = 0; i < source.Length; i++)
		{
			var c = source[i];
			if (!string.IsNullOrEmpty(substring.String))
			{
				if (c == '{')
				{
					substrings.Add(substring);
					substring = new Substring();
				}
				substring.String += c;
				if (c == '}')
				{
					// The key is the text between the braces, so the first and last characters are
					// stripped.
					var pairKey = substring.String.Substring(1, substring.String.Length - 2);
					var container = a_variableString.PairContainers.FirstOrDefault((p) => p.Pair.Key == pairKey);
					substring.String = VariableString.GetPairContainerValue(container, a_stringLibrary);
					substring.PairContainer = container;
					substrings.Add(substring);
					substring = new Substring();
				}
				continue;
			}
			substring.String += c;
		}

		// Adds the trailing text after the last variable, such as "!" in the example above.
		if (!string.IsNullOrEmpty(substring.String))
		{
			substrings.Add(substring);
		}

		return substrings;
	}
}
