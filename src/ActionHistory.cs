using System;
using System.Collections.Generic;
using System.Linq;
using Fentera;
using UnityEngine;
using Action = Fentera.Action;

/// <summary>
/// Tracks a list of completed actions (In reverse order)
/// </summary>
public class ActionHistory : Action
{
    public enum AttachToEvent
    {
        Begin,
        Complete
    }
    
    #region Member Variables   
    
    /// <summary>
    /// Upper bound on History length; once exceeded, the oldest entries are dropped. Zero or less
    /// leaves History empty after each Record.
    /// </summary>
    [SerializeField]
    private int                  m_size                  = 1;            ///< The maximum number of actions to remember

    [SerializeField]
    private List<Action>         m_trackActions          = new List<Action>();   ///< The list of actions to track, empty for all

    [SerializeField]
    private AttachToEvent        m_attachToEvent         = AttachToEvent.Complete;   ///< The delegate to attach to

    private List<Action>         m_allActions            = new List<Action>();   ///< All the actions from the action
    private List<Action>         m_history               = new List<Action>();   ///< The history list

    #endregion
    #region Properties

    /// <summary>
    /// Gets the action history
    /// </summary>
    public List<Action> History
    {
        get { return m_history; }
    }

    #endregion
    #region Methods

    /// <summary>
    /// Called when the action starts
    /// </summary>
    public override bool Begin()
    {
        // History is not cleared here, so entries from earlier runs carry over.
        if (!base.Begin())
            return false;
        
        // Add to all actions
        m_allActions = new List<Action>(Actor.AllActions);

        // Attach to all actions
        foreach (Action action in m_allActions)
        {
            switch (m_attachToEvent)
            {
                case AttachToEvent.Begin: action.OnBegin += Record; break;
                case AttachToEvent.Complete: action.OnComplete += Record; break;
                default: throw new ArgumentOutOfRangeException();
            }
        }

        return true;
    }

    /// <summary>
    /// Called the action completes
    /// </summary>
    public override void Complete()
    {
        // Detach from all actions
        foreach (Action action in m_allActions)
        {
            // Must match the event chosen in Begin; changing m_attachToEvent while running leaves
            // the Begin handlers attached.
            switch (m_attachToEvent)
            {
                case AttachToEvent.Begin: action.OnBegin -= Record; break;
                case AttachToEvent.Complete: action.OnComplete -= Record; break;
                default: throw new ArgumentOutOfRangeException();
            }
        }

        base.Complete();
    }

    /// <summary>
    /// Records an action
    /// </summary>
    private void Record(Action a_action)
    {
        if (!CanTrack(a_action))
            return;
        
        // Appended at the end, so index 0 is the oldest entry. With size 2, recording A, B, C
        // leaves B, C.
        m_history.Add(a_action);

        while (m_history.Count > m_size)
        {
            m_history.RemoveAt(0);
        }
    }

    /// <summary>
    /// Checks to see if we can track the given action
    /// </summary>
    private bool CanTrack(Action a_action)
    {
        if (m_trackActions.Count == 0)
            return true;

        return m_trackActions.Contains(a_action);
    }

    #endregion
}
