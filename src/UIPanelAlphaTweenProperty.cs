using System;

// Tweens the alpha of an NGUI panel to an end value (or by it, when relative).
public class UIPanelAlphaTweenProperty : AbstractTweenProperty
{
	private readonly float m_endValue;

	public UIPanelAlphaTweenProperty(float a_endValue, bool a_isRelative) : base(a_isRelative)
	{
		m_endValue = a_endValue;
	}

	public override Action<float> Begin(object a_target)
	{
		UIPanel panel = (UIPanel)a_target;
		// Read at Begin, not construction: relative 0.5 from a current 0.2 ends at 0.7.
		float startValue = panel.alpha;
		float endValue = IsRelative ? startValue + m_endValue : m_endValue;
		return a_progress => panel.alpha = startValue + (endValue - startValue) * a_progress;
	}
}
