/*
 * Evaluates a nested card condition against whatever a CardAgent agent provides, and passes when
 * no nested condition is set. The info text lists the nested condition's summaries, opening up
 * ConditionLists. The task and Tasks members let the graph framework assign and traverse the
 * nested condition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name( "Card Agent" )]
[Category( "Modifiers" )]
public class ConditionTaskCardAgent : ConditionTask<CardAgent>, ITaskAssignable<ConditionTask>, ITaskHolder, ITaskAssignable
{
	#region Variables

	/// <summary>
	/// The condition that needs to be checked
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public ConditionTaskCard m_condition;

	#endregion // Variables

	#region Properties

	protected override string info
	{
		get
		{
			string s = "CardAgent's Card";
			if ( m_condition != null )
			{
				s += "\n<i>" + GetConditionInfo( m_condition ) + "</i>";
			}

			return s;
		}
	}

	#endregion // Properties

	#region Methods

	protected override bool OnCheck()
	{
		if ( m_condition == null )
		{
			return true;
		}

		// The value from agentObject.Get() becomes the agent of the nested check, which shares
		// this task's blackboards.
		return m_condition.CheckCondition( Agent.Make( agentObject.Get() ), blackboard, nestedBlackboards );
	}

	/// <summary>
	/// Only ConditionTaskCard children contribute summaries, and empty summaries are skipped.
	/// Nested lists are flattened recursively, and a doubled newline is collapsed at the end.
	/// </summary>
	private string GetConditionInfo( ConditionTask a_condition )
	{
		string info = string.Empty;

		if ( a_condition != null )
		{
			ConditionList list = a_condition as ConditionList;
			if (list != null)
			{
				foreach (ConditionTask task in list.conditions)
				{
					if ( string.IsNullOrEmpty( info ) )
					{
						info = GetConditionInfo( task );
					}
					else
					{
						info = info + "\n" + GetConditionInfo(task);
					}
				}
			}
			else
			{
				ConditionTaskCard taskCardData = a_condition as ConditionTaskCard;
				if ( taskCardData != null )
				{
					string taskInfo = taskCardData.summaryInfo;
					if ( !string.IsNullOrEmpty( taskInfo ) )
					{
						if ( string.IsNullOrEmpty( info ) )
						{
							info = taskInfo;
						}
						else
						{
							info = info + "\n" + taskInfo;
						}
					}
				}
			}
		}

		return info.Replace( "\n\n", "\n" );
	}

	/// <summary>
	/// The setter casts to ConditionTaskCard, so assigning a task of any other type throws
	/// InvalidCastException.
	/// </summary>
	public Task task { get { return m_condition; } set { m_condition = (ConditionTaskCard)value; } }
	public IEnumerable<Task> Tasks { get { if (m_condition != null) { yield return m_condition; foreach (Task task in Task.GetTasks(m_condition)) { yield return task; } } } }
	#endregion // Methods
}
