/*
 * Counts requests to show one transition. Only the first show and the last matching hide drive the
 * transition and return its value; all other calls return 0. Two shows followed by one hide leave
 * it shown.
 */
using UnityEngine;

public class TransitionCounter : MonoBehaviour
{
    [SerializeField]
    private Transition m_transition;

    private int m_referenceCount;

    public float SetMenuShow()
    {
        return m_transition.SetMenuShow();
    }

    public float Show(bool a_tf)
    {
        float timer = 0;

        if (a_tf)
        {
            if (m_referenceCount++ == 0)
            {
                timer = m_transition.SetAutoShow();
            }
        }
        else
        {
            if (--m_referenceCount == 0)
            {
                timer = m_transition.SetAutoHide(false);
            }
        }

        return timer;
    }
}
