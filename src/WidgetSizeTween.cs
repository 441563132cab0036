/*
 * Animates a UIWidget's size, width or height between a shown size and a hidden size, using Go
 * tweens, or sets it at once with the snap methods. Each call first destroys the tween still
 * running, so only one tween drives the widget at a time.
 */
using UnityEngine;
using FullSerializer;




public class WidgetSizeTween : IMenuTween
{	 
	public enum Type
	{
		WidthAndHeight,
		Width,
		Height
	}
	
	
	[SerializeField] private UIWidget m_widget;
	[SerializeField] private Type m_type = Type.WidthAndHeight;
	[SerializeField] private float m_tweenTime = 0.3f;
	/// <summary>
	/// Used as both the show delay and the hide delay, so setting either property changes both.
	/// </summary>
	[SerializeField] private float m_initialDelay = 0f;
	[SerializeField] private Vector2 m_showSize;
	[SerializeField] private Vector2 m_hideSize;
	[SerializeField] private GoEaseType m_easeType;

	private GoTween m_currentTween;
	
	public override float ShowDelay
	{
		get { return m_initialDelay; }
		set { m_initialDelay = value; }
	}

	public override float HideDelay
	{
		get { return m_initialDelay; }
		set { m_initialDelay = value; }
	}

	/// <summary>
	/// Uses the assigned widget, or finds one on this object the first time it is needed.
	/// </summary>
	private UIWidget Widget
	{
		get
		{
			if (m_widget == null)
			{
				m_widget = GetComponent<UIWidget>();
			}

			return m_widget;
		}
	}
	
	/// <summary>
	/// Returns the time until the tween ends. With the defaults, a 0.3 second tween and an a_delay
	/// of 0.5 return 0.8.
	/// </summary>
	public override float Show(float a_delay)
	{
		if (m_currentTween != null)
		{
			m_currentTween.destroy();
		}
		
		float delayTime = a_delay + m_initialDelay;
		GoTweenConfig config = new GoTweenConfig().setEaseType(m_easeType).setDelay(delayTime);
		switch (m_type)
		{
			case Type.WidthAndHeight:
			{
				config.vector2Prop("size", m_showSize);
				break;
			}
			case Type.Width:
			{
				// Width and height tweens use whole numbers, so a shown size of 120.7 is cut to
				// 120.
				config.intProp("width", (int)m_showSize.x);
				break;
			}
			case Type.Height:
			{
				config.intProp("height", (int)m_showSize.y);
				break;
			}
			default:
				throw new System.ArgumentOutOfRangeException();
		}

		m_currentTween = Go.to(Widget, m_tweenTime, config);
		return m_tweenTime + delayTime;
	}
	
	/// <summary>
	/// Unlike Show, this takes no extra delay, so it returns only the tween time plus
	/// m_initialDelay.
	/// </summary>
	public override float Hide()
	{
		if (m_currentTween != null)
		{
			m_currentTween.destroy();
		}
		
		GoTweenConfig config = new GoTweenConfig().setEaseType(m_easeType).setDelay(m_initialDelay);
		switch (m_type)
		{
			case Type.WidthAndHeight:
			{
				config.vector2Prop("size", m_hideSize);
				break;
			}
			case Type.Width:
			{
				config.intProp("width", (int) m_hideSize.x);
				break;
			}
			case Type.Height:
			{
				config.intProp("height", (int) m_hideSize.y);
				break;
			}
			default:
				throw new System.ArgumentOutOfRangeException();
		}

		m_currentTween = Go.to(Widget, m_tweenTime, config);
		float tweenTime = (m_tweenTime + m_initialDelay);
		return tweenTime; 
	}
	
	/// <summary>
	/// Destroying the running tween first stops it from overwriting the snapped size on later
	/// frames.
	/// </summary>
	public override void SnapShow()
	{
		if (m_currentTween != null)
		{
			m_currentTween.destroy();
		}
		
		switch (m_type)
		{
			case Type.WidthAndHeight:
			{
				Widget.size = m_showSize;
				break;
			}
			case Type.Width:
			{
				Widget.width = (int) m_showSize.x;
				break;
			}
			case Type.Height:
			{
				Widget.height = (int) m_showSize.y;
				break;
			}
			default:
				throw new System.ArgumentOutOfRangeException();
		}
	}

	public override void SnapHide()
	{
		if (m_currentTween != null)
		{
			m_currentTween.destroy();
		}
		
		switch (m_type)
		{
			case Type.WidthAndHeight:
			{
				Widget.size = m_hideSize;
				break;
			}
			case Type.Width:
			{
				Widget.width = (int) m_hideSize.x;
				break;
			}
			case Type.Height:
			{
				Widget.height = (int) m_hideSize.y;
				break;
			}
			default:
				throw new System.ArgumentOutOfRangeException();
		}
	}
	
	public override GoTween currentTween { get { return m_currentTween; } }
}
