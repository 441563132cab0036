using System;
using UnityEngine;

// Tweens the colour of a light to an end colour (or by it, when relative).
public class LightColorTween : AbstractTweenProperty
{
	private readonly Color m_endValue;

	public LightColorTween(Color a_endValue, bool a_isRelative = false) : base(a_isRelative)
	{
		m_endValue = a_endValue;
	}

	/// <summary>
	/// The start colour is read when the tween begins. Relative adds: red 0.2 plus 0.5 ends at 0.7.
	/// </summary>
	public override Action<float> Begin(object a_target)
	{
		Light light = (Light)a_target;
		Color startValue = light.color;
		Color endValue = IsRelative ? startValue + m_endValue : m_endValue;
		return a_progress => light.color = startValue + (endValue - startValue) * a_progress;
	}
}
