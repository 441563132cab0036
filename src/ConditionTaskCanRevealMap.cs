/*
 * Returns true when at least one map slot has an unrevealed encounter card on top that could be
 * revealed. Two optional filters apply: an actionable path from the last selected slot, and a
 * nested condition evaluated with that slot as its agent. The info text and the Keywords
 * enumeration both look into the nested condition and open up a ConditionList so its children are
 * reported. The task and Tasks members expose the nested condition to the graph framework so it
 * can be assigned and traversed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name( "Can Reveal Map" )]
public class ConditionTaskCanRevealMap : ConditionTask, IKeywordOwner, ITaskAssignable<ConditionTask>, ITaskHolder, ITaskAssignable
{
	#region Variables

	/// <summary>
	/// Check for connected path
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_checkPath;

	/// <summary>
	/// Condition the revealed slots need to match
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public ConditionTask m_condition;

	#endregion // Variables

	#region Methods

	/// <summary>
	/// Walks the layout slots in order and returns on the first one that passes every filter, so
	/// later slots are not examined once a match is found.
	/// </summary>
	protected override bool OnCheck()
	{
		Map map = Map.Instance;
		// Read once and used as the start point for every path query below.
		MapLayoutSlot slot = map.LastSelectedSlot;

		foreach ( MapLayoutSlot s in map.MapLayout.Slots )
		{
			// TopCard is read only for slots that hold at least one card.
			if ( s.Cards.Count > 0 )
			{
				// The 'as' cast gives null for a top card that is not an EncounterCard, so those
				// slots are skipped, along with already revealed cards and the selected slot
				// itself.
				EncounterCard card = s.TopCard as EncounterCard;
				if ( card != null && !card.Revealed && s != map.LastSelectedSlot )
				{
					// check if we should check for a path to reveal
					if ( m_checkPath.value )
					{
						// An unsuccessful path from the selected slot to this candidate rules out
						// only this slot, and the loop moves on.
						if ( !map.FindActionablePath( slot.SimplePathNode, s.SimplePathNode ).Successful )
						{
							continue;
						}
					}

					// check the revealable card against the criteria
					if ( m_condition != null )
					{
						// The candidate slot is wrapped as the nested condition's agent while this
						// task's blackboards are shared, so slot-level checks judge each candidate
						// in turn.
						if ( !m_condition.CheckCondition( agent: Agent.Make( s ), blackboard: blackboard, nestedBlackboards: nestedBlackboards ) )
						{
							continue;
						}
					}

					return true; // found one
				}
			}
		}

		// Reached when no slot passed, including a layout with no slots.
		return false;
	}

	#endregion // Methods

	#region Properties

	protected override string info
	{
		get
		{
			string s = "Can Reveal Map";
			if ( m_condition != null )
			{
				s += "\n<i>" + GetConditionInfo( m_condition ) + "</i>";
			}

			return s;
		}
	}

	/// <summary>
	/// Lists are walked recursively, and children that are neither lists nor
	/// ConditionTaskMapLayoutSlot add nothing. An empty result inside a list can leave a doubled
	/// newline; for example, summaries A, empty, B build "A\n\nB", which the final Replace turns
	/// into "A\nB".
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
				ConditionTaskMapLayoutSlot taskMapLayoutSlot = a_condition as ConditionTaskMapLayoutSlot;
				if ( taskMapLayoutSlot != null )
				{
					string taskInfo = taskMapLayoutSlot.summaryInfo;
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
	/// MapReveal is always yielded first. For a ConditionList, only its direct children that
	/// implement IKeywordOwner are asked for keywords.
	/// </summary>
	public IEnumerable<Keyword> Keywords
	{
		get
		{
			yield return Keyword.MapReveal;

			// there might be keywords in our sub conditions
			if ( m_condition != null )
			{
				ConditionList list = m_condition as ConditionList;
				if (list != null)
				{
					foreach ( ConditionTask task in list.conditions )
					{
						IKeywordOwner taskWithKeywords = task as IKeywordOwner;
						if ( taskWithKeywords != null )
						{
							foreach ( Keyword keyword in taskWithKeywords.Keywords )
							{
								yield return keyword;
							}
						}
					}
				}
				else
				{
					IKeywordOwner taskWithKeywords = m_condition as IKeywordOwner;
					if ( taskWithKeywords != null )
					{
						foreach ( Keyword keyword in taskWithKeywords.Keywords )
						{
							yield return keyword;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// The setter casts to ConditionTask, so assigning any other Task type throws
	/// InvalidCastException.
	/// </summary>
	public Task task { get { return m_condition; } set { m_condition = (ConditionTask)value; } }
	/// <summary>
	/// Yields the nested condition followed by whatever Task.GetTasks returns for it, and nothing
	/// when no condition is set.
	/// </summary>
	public IEnumerable<Task> Tasks { get { if (m_condition != null) { yield return m_condition; foreach (Task task in Task.GetTasks(m_condition)) { yield return task; } } } }
	#endregion // Properties
}
