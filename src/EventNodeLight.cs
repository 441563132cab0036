/*
 * Keeps a lighting preset on while at least one caller holds it. The first Push turns it on,
 * either at once or after a delay that Update counts down. The Pop that brings the count back to
 * zero turns it off.
 */
using UnityEngine;

public class EventNodeLight : MonoBehaviour
{
    [SerializeField]
    private LightingPreset m_lightingPreset = null;

    private int m_counter = 0;
    private float m_timer = 0;

    private void Update()
    {
        if (m_timer > 0.0f)
        {
            m_timer -= Time.deltaTime;

            if (m_timer <= 0.0f)
            {
                m_lightingPreset.TriggerOn();
            }
        }
    }

    public void Push(float a_delay)
    {
        if (m_counter == 0)
        {
            if (a_delay > 0.0f)
            {
                m_timer = a_delay;
            }
            else
            {
                m_lightingPreset.TriggerOn();
            }
        }
        ++m_counter;
    }


    public void Pop()
    {
        --m_counter;
        if (m_counter == 0)
        {
            // Clearing the timer stops a still-pending delayed TriggerOn from firing after the
            // preset is off.
            m_timer = 0.0f;
            m_lightingPreset.TriggerOff();
        }
    }
}
