/*
 * Shows the renderer's material at its original color for a set duration, then fades its alpha to
 * zero over the fade time. The original color is captured on first use and reused, so a later play
 * starts from it rather than from a faded alpha. DoBlend runs this in real time from OnEnable, and
 * Simulate computes the same alpha for a given elapsed time.
 */
using System.Collections;
using UnityEngine;

public class DecalColorize : Decal
{
    public enum Orientation
    {
        Default,
        WorldUp
    }

    [SerializeField]
    private Renderer m_renderer;
    [SerializeField]
    private float m_duration = 2f;
    [SerializeField]
    private float m_fadeTime = 1f;
    [SerializeField]
    private Orientation m_orientation;

    private Coroutine m_blend;
    private bool m_isVisible;
    private Color m_origColor;
    private bool m_hasOrigColor;

    private Color GetOrigColor()
    {
        // Captured lazily on first use, so later calls keep getting that first color even after
        // fading has changed the material.
        if (!m_hasOrigColor)
        {
            m_origColor = m_renderer.material.color;
            m_hasOrigColor = true;
        }
        return m_origColor;
    }

    public override bool IsVisible
    {
        get { return m_isVisible; }
    }

    private void OnEnable()
    {
        switch (m_orientation)
        {
            case Orientation.Default:
            {
                break;
            }
            case Orientation.WorldUp:
            {
                transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
                break;
            }
            default:
            {
                throw new System.NotSupportedException();
            }
        }

        if (m_blend != null)
        {
            // Stops any earlier run so two blends never fight over the material color.
            StopCoroutine(m_blend);
        }

        m_blend = StartCoroutine(DoBlend());
    }

    private void OnDisable()
    {
        m_blend = null;
    }

    public override void Simulate(float a_time)
    {
        float alpha = 1f;
        // E.g. duration 2 and fade 1: a_time 2.5 is 0.5 into the fade, giving alpha 0.5; a_time 3
        // or more gives 0.
        if (a_time > m_duration)
        {
            a_time -= m_duration;
            alpha = Mathf.Clamp01(1f - a_time / m_fadeTime);
        }

        Material mat = m_renderer.material;
        Color col = GetOrigColor();
        mat.color = new Color(col.r, col.g, col.b, col.a * alpha);
    }

    private IEnumerator DoBlend()
    {
        Material mat = m_renderer.material;
        Color origColor = GetOrigColor();
        mat.color = origColor;

        m_isVisible = true;

        float time = Time.time;
        while ((Time.time - time) < m_duration)
        {
            yield return null;
        }

        time = Time.time;
        while ((Time.time - time) < m_fadeTime)
        {
            // t falls from 1 toward 0 over the fade.
            float t = 1f - (Time.time - time) / m_fadeTime;
            mat.color = new Color(origColor.r, origColor.g, origColor.b, origColor.a * t);
            yield return null;
        }

        // Set exactly to zero since the loop exits before a frame lands on the end.
        mat.color = new Color(origColor.r, origColor.g, origColor.b, 0f);

        m_isVisible = false;
    }
}
