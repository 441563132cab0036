/*
 * A condition node that branches to an out connection chosen by its conditions, with condition i
 * kept aligned with connection i. When m_index is bound to a named blackboard variable, OnEnter
 * reads it and raises ignoreChecked while the value lies within m_minIndex..m_maxIndex, or resets
 * it to 0 when outside. After the branch is taken the counter is lowered again, clamped at zero.
 * If the base entry fails, the whole tree stops.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Serializable]
[Name("Junction")]
[Icon("Selector")]
public class JunctionNode : ConditionNode
{
	[SerializeField]
	[HideInInspector]
	public List<ConditionTask> m_conditions = new List<ConditionTask>();

	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_index = 0;
	[SerializeField]
	[HideInInspector]
	public int m_minIndex = 0;
	[SerializeField]
	[HideInInspector]
	public int m_maxIndex = 50;

	/// <summary>
	/// Holds the last index read from the blackboard; -1 before the first read.
	/// </summary>
	private int m_lastIndex = -1;

	/// <summary>
	/// Built on first use and cached in m_junctionTextStyle.
	/// </summary>
	private GUIStyle JunctionTextStyle
	{
		get
		{
			if (m_junctionTextStyle == null)
			{
				m_junctionTextStyle = new GUIStyle(GUI.skin.GetStyle("label"));
				m_junctionTextStyle.alignment = TextAnchor.UpperCenter;
				m_junctionTextStyle.wordWrap = true;
			}
			return m_junctionTextStyle;
		}
	}
	private GUIStyle m_junctionTextStyle;

	public override string DebugValidate(Encounter a_encounterPrefab)
	{
		string debugMessage = base.DebugValidate(a_encounterPrefab);

		//Check the outConnections lines up with the m_conditions list (used for encounter editor)
		for (int i = 0; i < m_conditions.Count; ++i)
		{
			if (m_conditions[i] == null && i < (m_conditions.Count - 1))
			{
				break;
			}

			if (m_conditions[i] != null && i == (m_conditions.Count - 1))
			{
				break;
			}
		}

		return debugMessage;
	}

	public override List<ConditionTask> Conditions { get { return m_conditions; } }

	public override void OnChildConnected (int a_index)
	{
		// Inserts a null placeholder so conditions stay index-aligned with out connections.
		if (m_conditions.Count < outConnections.Count)
		{
			m_conditions.Insert(a_index, null);
		}
	}

	public override void OnChildDisconnected (int a_index)
	{
		m_conditions.RemoveAt(a_index);
	}

	protected override void OnEnter (Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
	{
		// Applies only when the parameter is set, not None, and bound by name.
		if (m_index != null && !m_index.isNone && !string.IsNullOrEmpty(m_index.name))
		{
			m_lastIndex = m_index.value;
			ignoreChecked++;

			// Only stop checking if our index is inside the possible range of values, otherwise run everything
			if (m_lastIndex > m_maxIndex || m_lastIndex < m_minIndex)
			{
				// With the defaults 0..50, a value of 7 keeps the raised count while 51 or -1
				// resets it to 0.
				ignoreChecked = 0;
			}
		}

		base.OnEnter(a_agent, a_blackboard, a_nestedBlackboards);

		// base.OnEnter may have set Failure.
		if (status != Status.Failure)
		{
			int index = GetOutConnectionIndex(a_agent, a_blackboard, a_nestedBlackboards);

			OnConditionSuccess(index);

			if (m_index != null && !m_index.isNone && !string.IsNullOrEmpty(m_index.name))
			{
				if (m_lastIndex != m_index.value)
				{
					m_lastIndex = m_index.value;
				}
				// The clamp keeps the count non-negative, e.g. after a reset to 0, 0 - 1 becomes
				// 0.
				ignoreChecked = Mathf.Clamp(ignoreChecked - 1, 0, int.MaxValue);
			}
		}
		else
		{
			EncounterTree.Stop();
		}
	}
}
