/*
 * Animates material floats over time: each ShaderFloatCurve maps elapsed time through its curve
 * into a scaled range and writes it to the material of the linked decal. OnEnable optionally
 * levels the rotation, caches that material once and restarts the blend coroutine, which reports
 * visible until every curve has finished. Simulate writes the same values for a given time without
 * the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DecalBlended : Decal
{
    [Serializable]
    public class ShaderFloatCurve
    {
        [SerializeField]
        private string m_shaderFloat;
        [SerializeField]
        private float m_time = 2f;
        [SerializeField]
        private Vector2 m_scale = new Vector2(0f, 1f);
        [SerializeField]
        private AnimationCurve m_curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        public bool Update(Material a_material, float a_startTime, float a_timeNow)
        {
            // Normalised elapsed time, e.g. 0.5 s into a 2 s curve gives t 0.25; a curve value of
            // 0.25 with scale (0.2, 0.8) writes 0.25 * 0.6 + 0.2 = 0.35.
            float t = Mathf.Clamp01((a_timeNow - a_startTime) / m_time);
            float value = m_curve.Evaluate(t);
            a_material.SetFloat(m_shaderFloat, value * (m_scale.y - m_scale.x) + m_scale.x);

            // True once the curve reaches its end, so the caller can drop it; the last value
            // written stays on the material.
            return (t >= 1f);
        }
    }

    public enum Orientation
    {
        Default,
        WorldUp
    }

    [SerializeField]
    private Decal m_decal;
    [SerializeField]
    private Orientation m_orientation;
    [SerializeField]
    private ShaderFloatCurve[] m_curves;

    private bool m_isVisible;
    private List<ShaderFloatCurve> m_activeCurves;
    private Material m_material;
    private Coroutine m_blend;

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
                // Keeps only the yaw so the decal is level with world up whatever pitch or roll it
                // was spawned with.
                transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
                break;
            }
            default:
            {
                throw new NotSupportedException();
            }
        }

        if (m_material == null)
        {
            m_material = m_decal.Material;
        }

        // Stops any earlier run so two blends never write the same material.
        if (m_blend != null)
        {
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
        // When never enabled, runs OnEnable to orient and fetch the material, then stops its
        // coroutine so only a_time drives the curves.
        if (m_material == null)
        {
            OnEnable();
            if (m_blend != null)
            {
                StopCoroutine(m_blend);
                m_blend = null;
            }
        }

        for (int i = 0; i < m_curves.Length; ++i)
        {
            // A start time of 0 makes a_time the elapsed time.
            m_curves[i].Update(m_material, 0f, a_time);
        }
    }

    private IEnumerator DoBlend()
    {
        m_isVisible = true;

        float startTime = Time.time;
        // Works on a copy so finished curves can be removed without changing m_curves.
        m_activeCurves = m_curves.ToList();

        while (m_activeCurves.Count > 0)
        {
            float timeNow = Time.time;

            for (int i = 0; i < m_activeCurves.Count; ++i)
            {
                if (m_activeCurves[i].Update(m_material, startTime, timeNow))
                {
                    m_activeCurves.RemoveAt(i);
                    // Steps back so the element shifted into slot i is not skipped.
                    --i;
                }
            }

            yield return null;
        }

        m_isVisible = false;
    }
}
