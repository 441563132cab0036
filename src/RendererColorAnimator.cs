/*
 * Drives colour properties on one renderer's material from gradients over a fixed time. Enabling
 * the component restarts a coroutine that samples each gradient every frame at the elapsed
 * fraction of the duration and writes the colour under that gradient's property name. Disabling
 * the component stops the coroutine. SetGradient swaps gradients and takes effect on the next
 * sampled frame.
 */
using System.Collections;
using UnityEngine;

public class RendererColorAnimator : MonoBehaviour
{
    [SerializeField] Renderer m_renderer;
    [SerializeField] float m_animationTime = 1f;
    [SerializeField] MaterialColorAnimation[] m_colorAnimations;

    public float AnimationTime { get { return m_animationTime; } }

    void OnEnable()
    {
        // Nothing starts when there is no renderer or no animations, so a later enable is needed
        // to animate.
        if ((m_renderer == null) || (m_colorAnimations.Length == 0))
        {
            return;
        }

        this.StopAllCoroutines();
        this.StartCoroutine(AnimateColors());
    }

    void OnDisable()
    {
        this.StopAllCoroutines();
    }

    public void SetGradient(string a_property, Gradient a_gradient)
    {
        for (int i = 0; i < m_colorAnimations.Length; i++)
        {
            if (m_colorAnimations[i].PropertyName == a_property)
            {
                m_colorAnimations[i].Gradient = a_gradient;
            }
        }
    }

    IEnumerator AnimateColors()
    {
        float elapsedTime = 0f;
        while (elapsedTime <= m_animationTime)
        {
            // Example: with a 2 s duration, 0.5 s elapsed gives alpha 0.25. The loop exits once
            // elapsed passes the duration, so the last sample is the final frame still within it.
            float alpha = Mathf.Clamp01(elapsedTime / m_animationTime);

            for (int i = 0; i < m_colorAnimations.Length; i++)
            {
                // Renderer.material gives this renderer its own material instance, so other
                // renderers sharing the asset are not recoloured.
                m_renderer.material.SetColor(m_colorAnimations[i].PropertyName, m_colorAnimations[i].Gradient.Evaluate(alpha));
            }

            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }
}
