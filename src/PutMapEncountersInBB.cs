/*
 * Gathers encounter cards from the current map into a blackboard list. OnExecute walks every slot
 * of the map layout and skips empty slots, the last selected slot unless m_includeCurrentSlot is
 * set, and slots that fail the optional condition. For each remaining slot whose top card is an
 * encounter, it adds a CardLink. The condition also serves as the node's editable subtask: it is
 * assigned through task, exposed through Tasks, summarised in info and searched for keywords.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Put Map encounters into the Blackboard list.</summary>
[Name("Put Encounters In BB")]
[Category("✫ Blackboard/Map")]
public class PutMapEncountersInBB : ActionTask, IKeywordOwner, ITaskAssignable<ConditionTask>, ITaskHolder
{
    #region Serialized

    [SerializeField, HideInInspector] public ConditionTask m_condition;
    [SerializeField, HideInInspector] public bool m_includeCurrentSlot;
    /// <summary>
    /// Results are appended and the list is never cleared here, so repeated runs add up links.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<List<CardLink>> m_bbEncounterCards = new BBParameter<List<CardLink>>();

    #endregion

    #region Protected

    protected override string info { get { return "Put Map Encounters into the BB" + ( m_condition != null ? "\n<i>" + GetConditionInfo(m_condition) + "</i>" : "" ); } }

    protected override void OnExecute()
    {
        var map = Map.Instance;

        // With no map instance nothing is added, and the task just ends.
        if( map != null )
        {
            List<MapLayoutSlot> slots = map.MapLayout.Slots;

            for( int i = 0; i < slots.Count; i++ )
            {
                MapLayoutSlot slot = slots[i];

                // Skip empty slots
                if( slot.Cards.Count == 0 )
                    continue;

                if( slot == map.LastSelectedSlot && !m_includeCurrentSlot )
                    continue;

                // The condition is evaluated with the slot itself wrapped as the agent.
                if( m_condition != null && !m_condition.CheckCondition( Agent.Make( slot ), blackboard, nestedBlackboards ) )
                    continue;

                // Only the top card is checked, so a slot topped by a non-encounter card adds
                // nothing.
                var encounter = slot.TopCard as EncounterCard;
                if( encounter != null && m_bbEncounterCards != null && m_bbEncounterCards.value != null )
                {
                    m_bbEncounterCards.value.Add( new CardLink( encounter ) );
                }
            }
        }

        EndAction();
    }

    /// <summary>
    /// Builds a summary joined by line breaks. A ConditionList adds its members' summaries
    /// recursively, and a ConditionTaskMapLayoutSlot adds its summaryInfo when that is not empty.
    /// For a list of two slot conditions with summaries A and B, the result is A, a line break,
    /// then B.
    /// </summary>
    private string GetConditionInfo( ConditionTask a_condition )
    {
        string str = string.Empty;

        if( a_condition != null )
        {
            // List
            var list = a_condition as ConditionList;
            if( list != null )
            {
                foreach( ConditionTask condition in list.conditions )
                {
                    if( string.IsNullOrEmpty( str ) )
                        str = GetConditionInfo( condition );
                    else
                        str += "\n" + GetConditionInfo( condition );
                }
            }

            // Status
            var status = a_condition as ConditionTaskMapLayoutSlot;
            if( status != null )
            {
                var gameObjectInfo = status.summaryInfo;

                if( !string.IsNullOrEmpty( gameObjectInfo ) )
                {
                    if( string.IsNullOrEmpty( str ) )
                        str = gameObjectInfo;
                    else
                        str += "\n" + gameObjectInfo;
                }
            }
        }

        // An empty nested summary still adds a line break, which can leave doubled breaks; this
        // collapses them.
        return str.Replace( "\n\n", "\n" );
    }

    #endregion

    #region IKeywordOwner

    /// <summary>
    /// Always yields MapReveal first. It then yields the keywords of a single condition that
    /// implements IKeywordOwner, or of each direct member of a condition list that does.
    /// </summary>
    public IEnumerable<Keyword> Keywords
    {
        get
        {
            yield return Keyword.MapReveal;
            if (m_condition != null)
            {
                var list = m_condition as ConditionList;
                if (list != null)
                {
                    foreach (ConditionTask condition in list.conditions)
                    {
                        var iKey = condition as IKeywordOwner;
                        if (iKey != null)
                        {
                            foreach (Keyword keyword in iKey.Keywords)
                                yield return keyword;
                        }
                    }
                }
                else
                {
                    var iKey = m_condition as IKeywordOwner;
                    if (iKey != null)
                    {
                        foreach (Keyword keyword in iKey.Keywords)
                            yield return keyword;
                    }
                }
            }
        }
    }

    #endregion

    #region ITaskAssignable<ConditionTask>

    public Task task
    {
        get { return m_condition; }
        // Assigning a task that is not a ConditionTask throws InvalidCastException, while null
        // clears the condition.
        set { m_condition = (ConditionTask)value; }
    }

    #endregion

    #region ITaskHolder

    public IEnumerable<Task> Tasks
    {
        get
        {
            if (m_condition != null)
            {
                yield return m_condition;
                foreach ( Task t in Task.GetTasks( m_condition ) )
                    yield return t;
            }
        }
    }

    #endregion
}
