/*
 * Drives an Animator's HeadX and HeadY floats from the active input device's right stick, easing
 * toward the stick each frame; the component enables itself only while an animator is assigned.
 */
using InControl;
using UnityEngine;

public class CustomisedModelHeadMover : MonoBehaviour
{
	Animator m_animator;
	Vector2 m_smoothStick = Vector2.zero;

	[SerializeField]
	private float m_deltaPercentPerSection = 5.0f;

	void Awake()
	{
		RefreshState();
	}

	void RefreshState()
	{
		// Disabling stops Update from running while no animator is set.
		enabled = ( m_animator != null );
	}

	public void SetAnimator( Animator a_animator )
	{
		m_animator = a_animator;
		RefreshState();
	}

	public void ClearHeadMovement()
	{
		m_smoothStick = Vector2.zero;

		if ( m_animator != null )
		{
			m_animator.SetFloat( "HeadX", 0.0f );
			m_animator.SetFloat( "HeadY", 0.0f );
		}

		// Done last so the zeroing above still reaches the old animator.
		SetAnimator( null );
	}

	void Update()
	{
		if ( m_animator == null )
			return;

		if ( m_animator.isActiveAndEnabled )
		{

			InputDevice inputDevice = InputManager.ActiveDevice;
			Vector2 dir = new Vector2( inputDevice.RightStickX, inputDevice.RightStickY );
			Vector2 delta = dir - m_smoothStick;

			// Each frame the value moves a share of the gap to the stick equal to deltaTime times
			// the rate, e.g. rate 5 at 60 fps closes about 8% of the remaining gap per frame.
			Vector2 smoothDelta = delta * Time.deltaTime * m_deltaPercentPerSection;

			m_smoothStick += smoothDelta;
			m_animator.SetFloat( "HeadX", m_smoothStick.x );
			m_animator.SetFloat( "HeadY", m_smoothStick.y );
		}
	}
}
