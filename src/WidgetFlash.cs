/*
 * Makes a widget pulse by tweening its alpha back and forth for as long as it is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class WidgetFlash : MonoBehaviour
{
	[SerializeField]
	private float m_duration;
	[SerializeField]
	private float m_from;
	[SerializeField]
	private float m_to;

	private UIWidget m_widget;
	private GoTween m_tween;

	private void Awake()
	{
		m_widget = GetComponent<UIWidget>();
		// Alpha starts at m_from only once, in Awake. A later enable resumes from whatever alpha
		// the last tween left.
		m_widget.alpha = m_from;
	}

	private void OnEnable()
	{
		if (m_tween != null)
		{
			m_tween.destroy();
		}
		// Any earlier tween is destroyed first so two tweens never fight. An iteration count of -1
		// with PingPong repeats indefinitely.
		m_tween = Go.to(m_widget, m_duration, new GoTweenConfig()
			.floatProp("alpha", m_to, false)
			.setIterations(-1, GoLoopType.PingPong));
	}

	private void OnDisable()
	{
		if (m_tween != null)
		{
			m_tween.destroy();
		}
	}
}
