/*
 * Passes only when the newest entry in the referenced action history is the configured action. An
 * empty history fails.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConditionLastHistoryAction : Condition
{
    [SerializeField] private ActionHistory m_actionHistory;
    [SerializeField] private Fentera.Action m_action;

    public override bool Check()
    {
        List<Fentera.Action> history = m_actionHistory.History;

        if (history.Count == 0)
        {
            return false;
        }

        return history[history.Count - 1] == m_action;
    }
}
