/*
 * Colours a target widget by the state of the required UISelectable. It uses the selected colour
 * while hovered and the unselected colour otherwise. The disabled colour applies whenever the
 * selectable is not enabled, even if it is hovered. Hover and enable changes tween the colour over
 * m_duration with the chosen easing, first destroying any running tween. A duration of zero or
 * less snaps to the colour instead.
 */
using UnityEngine;




/// <summary>
/// A simple script that changes target widget's colour over a period of time
/// </summary>
[RequireComponent(typeof(UISelectable))]
public class SelectionWidgetColor : MonoBehaviour
{
	[SerializeField] private UIWidget m_target;
	[SerializeField] private float m_duration = 0.1f;
	[SerializeField] private Color m_selected;
	[SerializeField] private Color m_unselected;
	[SerializeField] private Color m_disabled;
	[SerializeField] private GoEaseType m_easeType = GoEaseType.SineInOut;

	private GoTween m_colorTween;



	private void Awake()
	{
		UISelectable selectable = GetComponent<UISelectable>();
		selectable.OnEnableEvent += OnEnabled;
		selectable.OnHoverEvent += OnSelected;

		Snap( false );
	}


	private void OnEnabled( UISelectable a_selectable, bool a_enabled )
	{
		// Enable events carry no hover flag, so hover is read from the selectable's selection.
		// With no selection, the selectable counts as not hovered.
		UISelection selection = a_selectable.Selection;
		bool selected = ( selection != null )
			&& ( selection.HoveredObject == a_selectable );
		if ( m_duration > 0 )
		{
			if ( m_colorTween != null ) m_colorTween.destroy();
			Color goalColor = GetColor( selected );
			m_colorTween = Go.to( m_target, m_duration, new GoTweenConfig()
				.colorProp( "color", goalColor )
					.setEaseType( m_easeType )
			);
		}
		else Snap( selected );
	}

	private void OnSelected( UISelectable a_selectable, bool a_selected )
	{
		if ( m_duration > 0 )
		{
			if ( m_colorTween != null ) m_colorTween.destroy();
			Color goalColor = GetColor( a_selected );
			m_colorTween = Go.to( m_target, m_duration, new GoTweenConfig()
				.colorProp( "color", goalColor )
					.setEaseType( m_easeType )
			);
		}
		else Snap( a_selected );
	}

	private void Snap( bool a_selected )
	{
		m_target.color = GetColor( a_selected );
	}

	private Color GetColor( bool a_selected )
	{
		var s = GetComponent<UISelectable>();
		if ( s.IsEnabled ) return ( a_selected ) ? m_selected : m_unselected;
		else return m_disabled;
	}
}
