/*
 * A graph node that shows a Page of content and options and waits for one option to run. Each
 * option pairs with an out connection, and its StringLibrary keys are renamed to P<id>.<letter>
 * whenever options are added, removed or duplicated. OnEnter subscribes OnConditionSuccess to the
 * page's OnExecuteOption and stays Running; OnConditionSuccess re-raises OnEntered while unused
 * content remains, otherwise unsubscribes and continues. Node ids come from
 * EncounterTree.LastPageNodeId when a node is duplicated or deserialized without one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Page")]
[Icon("Condition")]
public class PageNode : ConditionNode, ISerializationCallbackReceiver
{
	public delegate void PageNodeDelegate(EncounterTree a_tree, PageNode a_pageNode);

	[SerializeField]
	[HideInInspector]
	[IncludeParseVariables]
	public Page m_page = new Page();

	[SerializeField]
	[HideInInspector]
	public int m_pageNodeId = -1;

	[HideInInspector]
	public PageNodeDelegate OnEntered;

	private int m_pageContentIndex;
	private int m_pageContentStartingIndex;
	private int m_optionIndex;
	private int m_optionStartingIndex;
	private string m_pageName;
	/// <summary>
	/// Starts at -1 so GetPageName builds the name on its first call.
	/// </summary>
	private int m_pageNameNodeId = -1;

	public Page Page
	{
		get
		{
			return m_page;
		}
	}

	public int PageNodeId
	{
		get
		{
			return m_pageNodeId;
		}
		set
		{
			m_pageNodeId = value;
		}
	}

	public override List<ConditionTask> Conditions
	{
		get
		{
			// Built anew on each read from the options, so condition i always matches option i and
			// out connection i.
			return m_page.Options.Select(o => o.ConditionTask).ToList();
		}
	}

	/// <summary>
	/// -1 means no limit on out connections in NodeCanvas.
	/// </summary>
	public override int maxOutConnections { get { return -1; } }

	public override void OnChildConnected(int a_index)
	{
		if (m_page.Options.Count < outConnections.Count)
		{
			Page.Option option = new Page.Option(StringLibrary, GetOptionName(a_index));
			m_page.Options.Insert(a_index, option);
			// All options are renamed because inserting shifts the indices of those after it.
			UpdateOptionNames(StringLibrary);
		}
	}

	public override void OnChildDisconnected(int a_index)
	{
		Page.Option option = m_page.Options[a_index];
		// The option's keys leave the library before the option is dropped, then the rest are
		// renamed to close the gap.
		StringLibrary.RemoveKey(option.Content, false);
		StringLibrary.RemoveKey(option.UtilityText, false);
		m_page.Options.RemoveAt(a_index);
		UpdateOptionNames(StringLibrary);
	}

	public override void OnDuplicate(Node a_sourceNode, bool[] a_outInfo)
	{
		PageNode sourcePage = a_sourceNode as PageNode;

		// A fresh id keeps the copy's string keys from colliding with the source page's.
		m_pageNodeId = ++EncounterTree.LastPageNodeId;
		for (int i = 0; i < m_page.ContentList.Count; ++i)
		{
			VariableString content = m_page.ContentList[i];
			content.Duplicate(sourcePage.StringLibrary, StringLibrary);

			StringLibrary.Rename(content.Key, GetContentName(i));
		}
		// Walks backwards so RemoveAt(i) does not shift options not yet visited; options whose
		// a_outInfo entry is false, or all of them when it is null, are dropped with their keys.
		for (int i = m_page.Options.Count - 1; i >= 0; --i)
		{
			Page.Option option = m_page.Options[i];
			option.Content.Duplicate(sourcePage.StringLibrary, StringLibrary);
			if (option.UtilityText != null)
			{
				option.UtilityText.Duplicate(sourcePage.StringLibrary, StringLibrary);
			}

			if (a_outInfo == null || !a_outInfo[i])
			{
				StringLibrary.RemoveKey(option.Content, true);
				if (option.UtilityText != null)
				{
					StringLibrary.RemoveKey(option.UtilityText, true);
				}
				m_page.Options.RemoveAt(i);
			}
		}

		UpdateOptionNames(StringLibrary);
	}

	protected override void OnEnter(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
	{
		m_page.OnEnter();

		if (OnEntered != null)
		{
			OnEntered(EncounterTree, this);
		}
		// Removed again only in OnConditionSuccess, once an option actually ends the page.
		m_page.OnExecuteOption += OnConditionSuccess;
		status = Status.Running;
	}

	protected override void OnConditionSuccess(int a_index)
	{
		// While UseAllContent holds and content remains, an executed option re-raises OnEntered
		// and the handler stays subscribed.
		if (m_page.UseAllContent && m_page.AnyContentRemaining)
		{
			if (OnEntered != null)
			{
				OnEntered(EncounterTree, this);
			}
			return;
		}

		m_page.OnExecuteOption -= OnConditionSuccess;
		base.OnConditionSuccess(a_index);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		StringLibrary stringLibrary = StringLibrary;
		if (stringLibrary != null)
		{
			foreach (VariableString content in m_page.ContentList)
			{
				stringLibrary.RemoveKey(content, false);
			}

			foreach (Page.Option option in m_page.Options)
			{
				stringLibrary.RemoveKey(option.Content, false);
				stringLibrary.RemoveKey(option.UtilityText, false);
			}
		}
	}

	private void UpdateOptionNames(StringLibrary a_stringLibrary)
	{
		// keysParsed stops a key shared by several options from being renamed twice.
		List<string> keysParsed = new List<string>();
		List<VariableString> optionList = new List<VariableString>(m_page.Options.Select(o => o.Content));
		for (int i = 0; i < optionList.Count; ++i)
		{
			VariableString option = optionList[i];
			if (!keysParsed.Contains(option.Key))
			{
				string stringKey = GetOptionName(i);
				a_stringLibrary.Rename(optionList[i].Key, stringKey);
				keysParsed.Add(option.Key);
			}
		}
		a_stringLibrary.Refresh();
	}

	private string GetOptionName(int a_index)
	{
		// For id 7 and index 2 this gives "P007." followed by MathUtils.IntToChar(2).
		return GetPageName() + "." + MathUtils.IntToChar(a_index);
	}

	private string GetContentName(int a_index)
	{
		// For id 7 and index 3 this gives "P007.3".
		return GetPageName() + "." + a_index;
	}

	private string GetPageName()
	{
		// The name is rebuilt only when the id changes; "000" pads to three digits, so 7 becomes
		// P007 and 1234 stays P1234.
		if (m_pageNameNodeId != m_pageNodeId)
		{
			m_pageNameNodeId = m_pageNodeId;
			m_pageName = "P" + m_pageNodeId.ToString("000");
		}
		return m_pageName;
	}

	public void OnBeforeSerialize()
	{
	}

	public void OnAfterDeserialize()
	{
		// Nodes loaded without an id receive the next one from the tree's counter.
		if (m_pageNodeId < 0)
		{
			m_pageNodeId = ++EncounterTree.LastPageNodeId;
		}
	}

	public override string DebugValidate(Encounter a_encounterPrefab)
	{
		string debugMessage = base.DebugValidate(a_encounterPrefab);

		return debugMessage;
	}
}
