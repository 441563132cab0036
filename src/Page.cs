using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

// The page of an encounter (PageNode): its text, shown one entry at a time, and the options the player picks from.
// An option passes when it has no condition or its condition holds; picking one calls OnExecuteOption.
[Serializable]
public class Page
{
	public enum TextVariationMode
	{
		Sequential,
		Random,
	}

	[Serializable]
	public class Option
	{
		public bool IsUnfolded;
		public ConditionTask ConditionTask;
		public VariableString Content = new VariableString();
		public VariableString UtilityText = new VariableString();
		public bool HideOnFailure;

		public Option()
		{
		}

		public Option(StringLibrary a_stringLibrary, string a_name)
		{
			// Registers Content in the library under a_name.
			a_stringLibrary.AddKey(a_name, Content);
		}

		public bool Evaluate(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
		{
			// An option with no condition always passes.
			return ConditionTask == null || ConditionTask.CheckCondition(a_agent, a_blackboard, a_nestedBlackboards);
		}
	}

	[SerializeField]
	public List<VariableString> m_contentList = new List<VariableString>();

	[SerializeField]
	public TextVariationMode m_textMode;

	[SerializeField]
	public bool m_useAllContent;

	[SerializeField]
	public List<Option> m_options = new List<Option>();

	[SerializeField]
	public bool m_canShowInventory;

	// The content entries not shown yet since the page was entered.
	private List<int> m_remainingContent = new List<int>();

	public Action<int> OnExecuteOption;

	public List<VariableString> ContentList
	{
		get { return m_contentList; }
	}

	public bool UseAllContent
	{
		get { return m_useAllContent; }
	}

	public List<Option> Options
	{
		get { return m_options; }
	}

	public bool AnyContentRemaining
	{
		get { return m_remainingContent.Count > 0; }
	}

	public string SummaryKey
	{
		// The first entry's key, whatever the text mode.
		get { return m_contentList.Count > 0 ? m_contentList[0].Key : string.Empty; }
	}

	public void OnEnter()
	{
		// Refilled in order 0..n-1, so Sequential mode takes entries from the front.
		m_remainingContent.Clear();
		for (int i = 0; i < m_contentList.Count; ++i)
		{
			m_remainingContent.Add(i);
		}
	}

	// The next entry of the content: in order, or at random; when all are shown it starts over.
	// Unless UseAllContent, one entry stands for the page and the rest are not shown.
	public VariableString GetNextText()
	{
		if (m_contentList.Count == 0)
		{
			return null;
		}

		if (m_remainingContent.Count == 0)
		{
			// Refills once every entry is shown, so reading past the end starts over.
			OnEnter();
		}

		// Random picks among entries not shown yet, so none repeats until all have been shown.
		int index = m_textMode == TextVariationMode.Random ? UnityEngine.Random.Range(0, m_remainingContent.Count) : 0;
		int contentIndex = m_remainingContent[index];

		if (m_useAllContent)
		{
			m_remainingContent.RemoveAt(index);
		}
		else
		{
			// Clearing makes the next call refill; Sequential without UseAllContent therefore
			// always gives entry 0.
			m_remainingContent.Clear();
		}

		return m_contentList[contentIndex];
	}

	public void ExecuteOption(int a_index)
	{
		// The index goes to listeners as given, without a range check.
		if (OnExecuteOption != null)
		{
			OnExecuteOption(a_index);
		}
	}
}
