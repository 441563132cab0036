using System;
using UnityEngine;

// Tweens the intensity of a light to an end value (or by it, when relative).
public class LightIntensityPropertyTween : AbstractTweenProperty
{
	private readonly float m_endValue;

	public LightIntensityPropertyTween(float a_endValue, bool a_isRelative = false) : base(a_isRelative)
	{
		m_endValue = a_endValue;
	}

	/// <summary>
	/// The start is read at begin. Relative ends at start plus value: 1.5 plus -0.5 ends at 1.0,
	/// and halfway is 1.25.
	/// </summary>
	public override Action<float> Begin(object a_target)
	{
		Light light = (Light)a_target;
		float startValue = light.intensity;
		float endValue = IsRelative ? startValue + m_endValue : m_endValue;
		return a_progress => light.intensity = startValue + (endValue - startValue) * a_progress;
	}
}
