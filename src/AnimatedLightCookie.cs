/*
 * Cycles a light's cookie texture through an array at a fixed frame rate, wrapping to the first
 * after the last. Start shows the first cookie and sets the timer, and Update counts it down and
 * advances.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class AnimatedLightCookie : MonoBehaviour
{
    [SerializeField]
    private int m_fps = 15;
    [SerializeField]
    private Texture2D[] m_cookies;
    private Light m_light;
    private float m_secondsUntilChange;
    private int m_currentCookieIndex;

    private void Start()
    {
        m_light = GetComponent<Light>();
        if (m_light == null)
        {
            enabled = false;
            return;
        }

        m_secondsUntilChange = (m_fps != 0f) ? (1f / m_fps) : 0f;

        if (m_cookies.Length > 0)
        {
            m_currentCookieIndex = 0;
            m_light.cookie = m_cookies[m_currentCookieIndex];
        }
    }

    private void Update()
    {
        // A negative frame rate is clamped to 0, which pauses the animation.
        m_fps = Mathf.Clamp(m_fps, 0, int.MaxValue);
        if (m_fps == 0 || m_cookies.Length == 0)
        {
            return;
        }

        m_secondsUntilChange -= Time.deltaTime;
        // The loop catches up when one frame spans several intervals, e.g. at 15 fps a 0.2 s hitch
        // advances about three cookies.
        while (m_secondsUntilChange <= 0f)
        {
            m_secondsUntilChange += 1f / m_fps;
            ++m_currentCookieIndex;
            if (m_currentCookieIndex >= m_cookies.Length)
            {
                m_currentCookieIndex = 0;
            }
            m_light.cookie = m_cookies[m_currentCookieIndex];
        }
    }
}
