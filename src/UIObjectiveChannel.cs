/*
 * Shows at most one UIObjective for an objective channel. When the channel's objective changes,
 * the current entry transitions out and is detached, and a new entry is created that transitions
 * in after the old tween's duration, so the two do not overlap.
 */
using UnityEngine;

public class UIObjectiveChannel : MonoBehaviour
{
    [SerializeField]
    private UIObjective m_uiObjectivePrefab = null;

    private UIObjective m_uiObjective = null;

    private UIObjective m_lastUIObjective = null;

    private StringLibrary m_stringLibrary = null;

    public void SetChannel(ObjectiveChannel a_channel, StringLibrary a_stringLibrary)
    {
        m_stringLibrary = a_stringLibrary;

        OnObjectiveSet(a_channel, a_channel.CurrentObjective, null);
    }

    public void OnObjectiveSet(ObjectiveChannel a_channel, ObjectiveChannel.Objective a_objective, EventDelegate.Callback a_reposition)
    {
        // Destroy existing objective
        float delay = 0f;

        if (m_uiObjective != null)
        {
            // The entry is detached right after its reverse tween starts, so it stops following
            // the objective while it animates away.
            delay = m_uiObjective.TransitionOut(a_reposition);
            m_uiObjective.DetachObjective();
            m_uiObjective = null;
        }

        // Create new objective
        if (a_objective != null)
        {
            m_uiObjective = ObjectUtils.Instantiate(m_uiObjectivePrefab, transform);
            m_uiObjective.SetObjective(a_objective, a_channel.VariableBehaviour, m_stringLibrary);
            m_uiObjective.TransitionIn(delay);

            if (a_reposition != null)
            {
                a_reposition();
            }
        }
    }
}
