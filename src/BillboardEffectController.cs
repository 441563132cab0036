/*
 * Fades a renderer's material alpha up to a maximum on enable and back to zero once emission is
 * stopped, either by setting emit or by the Stop timer when a duration is set. IsDone becomes true
 * after the fade has played and alpha has reached exactly zero.
 */
using UnityEngine;

public class BillboardEffectController : EffectController
{
    [SerializeField]
    private Renderer m_renderer;
    [SerializeField]
    private float m_fadeInDuration = 0.1f;
    [SerializeField]
    private float m_fadeOutDuration = 0.1f;
    [SerializeField]
    private float m_duration;
    [SerializeField]
    private float m_maxAlpha = 1f;
    private float m_alpha;
    private bool m_hasPlayed;

    /// <summary>
    /// Any assigned value, true or false, ends the fade-in and starts the fade-out; CancelInvoke
    /// drops a pending Stop. An inactive object can't start coroutines, so alpha is zeroed
    /// directly.
    /// </summary>
    public bool emit
    {
        set
        {
            StopCoroutine("FadeIn");
            m_hasPlayed = true;
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(FadeOut());
            }
            else
            {
                Alpha = 0f;
            }
            CancelInvoke();
        }
    }

    public override bool IsDone
    {
        get { return (m_hasPlayed && m_alpha == 0f && base.IsDone); }
    }

    private float Alpha
    {
        set
        {
            m_alpha = value;
            // Renderer.material returns this renderer's own material instance, so other users of
            // the shared material keep their alpha.
            Material mat = m_renderer.material;
            Color col = mat.color;
            col.a = value;
            mat.color = col;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_hasPlayed = false;
        Alpha = 0f;
        Play();
    }

    protected override void OnDisable()
    {
        StopAllCoroutines();
        m_hasPlayed = true;
        base.OnDisable();
    }

    private void Play()
    {
        StartCoroutine(FadeIn());
        if (m_duration > 0f)
        {
            Invoke("Stop", m_duration);
        }
    }

    private void Stop()
    {
        emit = false;
    }

    private System.Collections.IEnumerator FadeIn()
    {
        float time = Time.time;
        while ((Time.time - time) < m_fadeInDuration)
        {
            float t = (Time.time - time) / m_fadeInDuration;
            Alpha = t * m_maxAlpha;
            yield return null;
        }
        Alpha = m_maxAlpha;
        m_hasPlayed = true;
    }

    private System.Collections.IEnumerator FadeOut()
    {
        // Backdates the start so the fade resumes from the current alpha: with max 1, duration 0.1
        // and alpha 0.6 the start is 0.04 s ago, giving t 0.4 and alpha 0.6.
        float time = Time.time - m_fadeOutDuration * (m_maxAlpha - m_alpha);
        while ((Time.time - time) < m_fadeOutDuration)
        {
            float t = (Time.time - time) / m_fadeOutDuration;
            Alpha = m_maxAlpha - t;
            yield return null;
        }
        // Keeps writing zero each frame until the component is disabled.
        while (true)
        {
            Alpha = 0f;
            yield return null;
        }
    }

    public override EffectChannel Channel()
    {
        return EffectChannel.Visual;
    }
}
