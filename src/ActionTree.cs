/*
 * Holds an ordered list of actions and evaluates them each time it is asked, as one of two groups.
 * Start caches each action's stimulus mode and sorts it into a standard group, a stimulus group,
 * or both. Evaluate then walks one group in list order. While each action evaluates, the static
 * Fentera.Action.EvaluatingAction points at it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionTree : MonoBehaviour
{
    [SerializeField]
    private Fentera.Action[] m_actions = new Fentera.Action[0];

    /// <summary>
    /// Built once in Start from m_actions, so assigning Actions later doesn't change what Evaluate
    /// walks; Evaluate relies on Start having run.
    /// </summary>
    private Fentera.Action[] m_standardActions;
    private Fentera.Action[] m_stimulusActions;

    public Fentera.Action[] Actions
    {
        get
        {
            return m_actions;
        }

        set
        {
            m_actions = value;
        }
    }

    private void Start()
    {
        List<Fentera.Action> standardActions = new List<Fentera.Action>();
        List<Fentera.Action> stimulusActions = new List<Fentera.Action>();

        for (int i = 0; i < m_actions.Length; ++i)
        {
            Fentera.Action action = m_actions[i];

            // The stimulus modes must be cached before EntryConditionStimulusMode is read just
            // below.
            action.CacheConditionStimulusModes();

            switch (action.EntryConditionStimulusMode)
            {
                case Stimulus.Mode.None:
                    {
                        standardActions.Add(action);
                    }
                    break;
                case Stimulus.Mode.Exclusive:
                    {
                        stimulusActions.Add(action);
                    }
                    break;
                // Mixed actions can run with or without a stimulus, so they go in both groups.
                case Stimulus.Mode.Mixed:
                    {
                        standardActions.Add(action);
                        stimulusActions.Add(action);
                    }
                    break;
                default:
                    {
                        throw new System.NotSupportedException();
                    }
            }
        }

        m_standardActions = standardActions.ToArray();
        m_stimulusActions = stimulusActions.ToArray();
    }

    /// <summary>
    /// Priority is the action's index in the serialized array, so earlier entries get lower
    /// numbers; an action not in the array gives -1.
    /// </summary>
    public int GetPriority(Fentera.Action a_action)
    {
        return System.Array.IndexOf(m_actions, a_action);
    }

    public void Evaluate(bool a_stimulus)
    {
        if (a_stimulus)
        {
            EvaluateActions(m_stimulusActions);
        }
        else
        {
            EvaluateActions(m_standardActions);
        }
    }

    private void EvaluateActions(Fentera.Action[] a_actions)
    {
        foreach (Fentera.Action action in a_actions)
        {
            Fentera.Action.EvaluatingAction = action;

            action.Evaluate();
        }

        // Cleared after the loop so nothing sees a stale evaluating action between passes.
        Fentera.Action.EvaluatingAction = null;
    }
}
