/*
 * Compares the Index of an objective channel taken from a blackboard parameter with a blackboard
 * integer, using the selected CompareMethod.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

[Category( "✫ Blackboard" )]
[Name( "Check Objective Channel Index" )]
public class ConditionTaskCheckObjectiveChannelIndex : ConditionTask
{
	#region Variables

	/// <summary>
	/// The type of check we want to perform
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public CompareMethod m_checkType;

	/// <summary>
	/// The channel whose index is checked
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public BBParameter<ObjectiveChannel> m_channel = new BBParameter<ObjectiveChannel>();

	/// <summary>
	/// The index to check agains
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public BBParameter<int> m_index = new BBParameter<int>();

	#endregion // Variables

	#region Properties

	protected override string info
	{
		get
		{
			// Shows both parameters joined by the operator text that OperationTools produces for
			// the chosen method.
			return m_channel + " " + OperationTools.GetCompareString( m_checkType ) + " " + m_index;
		}
	}

	#endregion // Properties

	#region Methods

	/// <summary>
	/// Each case reads the channel's Index fresh on every check. For example, with Index 2 and
	/// m_index 2, GreaterThanOrEqualTo passes and GreaterThan fails.
	/// </summary>
	protected override bool OnCheck()
	{
		switch ( m_checkType )
		{
			// Any CompareMethod value without a case below throws, so a new member of that enum
			// needs its own case here.
			default:
			{
				throw new ArgumentOutOfRangeException();
			}
			case CompareMethod.EqualTo:
			{
				return m_channel.value.Index == m_index.value;
			}
			case CompareMethod.GreaterThan:
			{
				return m_channel.value.Index > m_index.value;
			}
			case CompareMethod.GreaterThanOrEqualTo:
			{
				return m_channel.value.Index >= m_index.value;
			}
			case CompareMethod.LessThan:
			{
				return m_channel.value.Index < m_index.value;
			}
			case CompareMethod.LessThanOrEqualTo:
			{
				return m_channel.value.Index <= m_index.value;
			}
		}
	}

	#endregion // Methods
}
