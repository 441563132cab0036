/*
 * Tweens one float shader property on this object's renderer through a MaterialPropertyBlock,
 * leaving the shared material asset unchanged. LerpToValue waits a delay, then moves the value
 * from its current level toward the target along a curve. When the tween ends it invokes an
 * optional callback and disables the component. A zero total time sets the value at once.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class ShaderPropertyTween : MonoBehaviour
{
    [SerializeField] AnimationCurve m_lerpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    [SerializeField] string m_shaderProperty;
    [SerializeField] float m_defaultValue;

    private MaterialPropertyBlock m_block;
    private Renderer m_renderer;
    private float m_startValue;
    private float m_currentValue;
    private System.Action m_callback;

    /// <summary>
    /// Setting the value writes it into the block and reapplies the block to the renderer.
    /// </summary>
    public float Value
    {
        get { return m_currentValue; }
        set
        {
            m_currentValue = value;
            m_block.SetFloat(m_shaderProperty, m_currentValue);
            m_renderer.SetPropertyBlock(m_block);
        }
    }

    void Awake()
    {
        m_renderer = GetComponent<Renderer>();
        m_block = new MaterialPropertyBlock();
        // Applies the default so the renderer carries a known value before any tween reads it as a
        // start.
        Value = m_defaultValue;
    }

    public void LerpToValue(float a_value, float a_time, float a_delay, System.Action a_callback = null)
    {
        enabled = true;
        // A new call replaces any stored callback, and stopping the running coroutine means that
        // earlier callback is never invoked.
        m_callback = a_callback;

        if (a_time + a_delay == 0.0f)
        {
            StopAllCoroutines();
            Value = a_value;
            enabled = false;
            m_callback?.Invoke();
        }
        else
        {
            StopAllCoroutines();
            StartCoroutine(ProcessLerpToValue(a_value, a_time, a_delay));
        }
    }

    IEnumerator ProcessLerpToValue(float a_value, float a_time, float a_delay)
    {
        m_startValue = Value;
        float elapsedTime = 0.0f;

        while (elapsedTime < a_delay)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        elapsedTime = 0.0f;
        while (elapsedTime < a_time)
        {
            elapsedTime += Time.deltaTime;
            // The elapsed fraction is sampled through the curve, and the lerp result is clamped to
            // 0..1, so a timed tween never writes values outside that range.
            float time = m_lerpCurve.Evaluate(elapsedTime / a_time);
            Value = Mathf.Clamp01(Mathf.Lerp(m_startValue, a_value, time));
            yield return null;
        }

        // Covers a delay with no tween time, where the lerp loop was skipped.
        if (a_time <= 0.0f)
            Value = a_value;

        m_callback?.Invoke();
        enabled = false;
    }

    [ContextMenu("Test Show")]
    void TestShow()
    {
        LerpToValue(1f, 2f, 0f);
    }

    [ContextMenu("Test Hide")]
    void TestHide()
    {
        LerpToValue(0f, 2f, 0f);
    }
}
