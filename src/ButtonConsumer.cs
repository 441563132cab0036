/*
 * Lets one object claim a button's press, release or repeat: each setter stores the claiming
 * object in a slot indexed by the InputButton value. Process then asks the input manager to clear
 * the press, release or hold state of every button the given object claimed, and empties all
 * slots.
 */
using UnityEngine;

public class ButtonConsumer
{
    private Object[] m_objectToConsumeButtonPress = new Object[42];
    private Object[] m_objectToConsumeButtonRelease = new Object[42];
    private Object[] m_objectToConsumeButtonRepeat = new Object[42];

    public void SetObjectToConsumeButtonPress(InputButton a_button, Object a_object)
    {
        m_objectToConsumeButtonPress[(int)a_button] = a_object;
    }

    public void SetObjectToConsumeButtonRelease(InputButton a_button, Object a_object)
    {
        m_objectToConsumeButtonRelease[(int)a_button] = a_object;
    }

    public void SetObjectToConsumeButtonRepeat(InputButton a_button, Object a_object)
    {
        m_objectToConsumeButtonRepeat[(int)a_button] = a_object;
    }

    /// <summary>
    /// Claims last only until the next Process call, for whichever object it runs, and a later
    /// setter call for the same button replaces the earlier claimant. ReferenceEquals compares
    /// references only, so Process(null) matches every unclaimed slot.
    /// </summary>
    public void Process(Object a_object)
    {
        for(int i = 0; i < 42; ++i)
        {
            InputButton button = (InputButton)i;

            if(ReferenceEquals(m_objectToConsumeButtonPress[i], a_object))
            {
                Fentera.InputManager.Instance.ClearButtonPressed(button);
            }

            if(ReferenceEquals(m_objectToConsumeButtonRelease[i], a_object))
            {
                Fentera.InputManager.Instance.ClearButtonReleased(button);
            }

            if(ReferenceEquals(m_objectToConsumeButtonRepeat[i], a_object))
            {
                Fentera.InputManager.Instance.ResetHold(button);
            }

            m_objectToConsumeButtonPress[i] = null;
            m_objectToConsumeButtonRelease[i] = null;
            m_objectToConsumeButtonRepeat[i] = null;
        }
    }
}
