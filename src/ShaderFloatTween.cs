/*
 * Tweens one float shader property between two values on the materials of a model's named renderer
 * groups. Play stops any running tween, collects the materials once, and starts a coroutine. The
 * one-shot coroutine ends on the curve's final value, while the looping one runs until stopped.
 * IsActive reports whether a coroutine is held, and Snap writes the value for a given curve time
 * without animating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShaderFloatTween : ShaderProperty
{
    [SerializeField] float m_duration = 1f;
    [SerializeField] AnimationCurve m_curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    [SerializeField] string m_variable;
    /// <summary>
    /// x is the output at curve value 0 and y at curve value 1. A curve output c maps to x + c·(y −
    /// x), so with (2, 5) a curve value of 0.5 gives 3.5.
    /// </summary>
    [SerializeField] Vector2 m_value;
    [SerializeField] bool m_loop;
    [SerializeField] string[] m_multiNodes;

    private Coroutine m_process;


    public override bool IsActive { get { return (m_process != null); } }

    public Vector2 Value { get { return m_value; } set { m_value = value; } }

    void OnDestroy()
    {
        CleanUp();
    }

    void OnDisable()
    {
        CleanUp();
    }

    void CleanUp()
    {
        if(m_process != null)
        {
            StopCoroutine(m_process);
            m_process = null;
        }
    }

    public override void Play(Model a_model)
    {
        CleanUp();

        List<Material> mats = ShaderProperty.GetTargetMats(a_model, m_multiNodes);

        if (m_loop)
        {
            m_process = StartCoroutine(ProcessLoop(mats));
        }
        else
        {
            m_process = StartCoroutine(Process(mats));
        }
    }

    private IEnumerator ProcessLoop(List<Material> a_mats)
    {
        float time = Time.time;
        float val = 0f;
        while(true)
        {
            // Elapsed Time.time is measured in durations, and t % 1 wraps the curve, so 1.5
            // durations samples 0.5.
            float t = (Time.time - time) / m_duration;
            val = m_curve.Evaluate(t % 1f) * (m_value.y - m_value.x) + m_value.x;
            foreach (Material m in a_mats)
            {
                m.SetFloat(m_variable, val);
            }
            yield return null;
        }
    }

    private IEnumerator Process(List<Material> a_mats)
    {
        float time = Time.time;
        float val = 0f;
        // The last frame inside the loop may fall short of the end. The value for curve time 1 is
        // therefore written afterwards, before m_process is cleared and IsActive turns false.
        while (Time.time - time < m_duration)
        {
            float t = (Time.time - time) / m_duration;
            val = m_curve.Evaluate(t) * (m_value.y - m_value.x) + m_value.x;
            foreach(Material m in a_mats)
            {
                m.SetFloat(m_variable, val);
            }
            yield return null;
        }

        val = m_curve.Evaluate(1f) * (m_value.y - m_value.x) + m_value.x;
        foreach (Material m in a_mats)
        {
            m.SetFloat(m_variable, val);
        }

        m_process = null;
    }

    public override void Stop()
    {
        base.Stop();

        if (m_process != null)
        {
            StopCoroutine(m_process);
            m_process = null;
        }
    }

    public void Snap(Model a_model, float a_time)
    {
        // Cancels a running tween first so the snapped value is not overwritten on the next frame.
        CleanUp();
        float val = m_curve.Evaluate(a_time) * (m_value.y - m_value.x) + m_value.x;
        List<Material> mats = ShaderProperty.GetTargetMats(a_model, m_multiNodes);
        foreach (Material m in mats)
        {
            m.SetFloat(m_variable, val);
        }
    }
}
