using System;

// Tweens the relative offset of an NGUI anchor point to an end value (or by it, when relative).
public class AnchorRelativeTween : AbstractTweenProperty
{
	private readonly float m_endValue;

	public AnchorRelativeTween(float a_endValue, bool a_isRelative) : base(a_isRelative)
	{
		m_endValue = a_endValue;
	}

	public override Action<float> Begin(object a_target)
	{
		UIRect.AnchorPoint anchor = (UIRect.AnchorPoint)a_target;
		float startValue = anchor.relative;
		// The start is read when the tween begins, so a relative tween adds to wherever the anchor
		// is then: 0.25 by 0.5 ends at 0.75.
		float endValue = IsRelative ? startValue + m_endValue : m_endValue;
		return a_progress => anchor.relative = startValue + (endValue - startValue) * a_progress;
	}
}
