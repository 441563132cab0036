using Fentera;
using UnityEngine;

/// <summary>
/// Hands the UI its input each frame, from the input manager: the UI buttons pressed (and, held, repeated),
/// the navigation directions (with repeat while held) and the scroll.
/// </summary>
public class UIInputManager : MonoBehaviour
{
	public delegate void InputButtonDelegate(InputButton a_inputButton);
	public delegate void ScrollDelegate(float a_delta);

	// The buttons of the UI's action set
	private static readonly InputButton[] s_uiButtons =
	{
		InputButton.Select, InputButton.Cancel, InputButton.Inspect, InputButton.Pause,
		InputButton.Next, InputButton.Prev, InputButton.Next2, InputButton.Prev2,
		InputButton.PendulumLeft, InputButton.PendulumRight, InputButton.F1, InputButton.F2, InputButton.F3,
	};

	private static UIInputManager m_instance = null;

	[SerializeField] private float m_repeatDelay = 0.5f;        // Held this long, a button or direction repeats
	[SerializeField] private float m_repeatInterval = 0.15f;    // and then again after each interval
	[SerializeField] private float m_navigateThreshold = 0.5f;  // The stick past this points in a direction

	private float m_nextHoldTime;
	private float[] m_timeSincePressed;                         // Each button's time since its press, as last seen
	private InputButton m_navigateButton = InputButton.Count;
	private float m_nextNavigateTime;

	public static event InputButtonDelegate OnInputButton;
	public static event InputButtonDelegate OnInputHold;
	public static event InputButtonDelegate OnNavigate;
	public static event ScrollDelegate OnScroll;

	// The UI's cursor is off (set around transitions and combat)
	public static bool DisableCursor { get; set; }

	public static UIInputManager Instance { get { return m_instance; } }

	private void Awake()
	{
		m_instance = this;
		m_timeSincePressed = new float[(int)InputButton.Count];
		for (int i = 0; i < m_timeSincePressed.Length; i++)
		{
			// Seeded at the maximum, so the first reading below it counts as a press.
			m_timeSincePressed[i] = float.MaxValue;
		}
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	private void Update()
	{
		Fentera.InputManager input = Fentera.InputManager.Instance;
		if (input == null)
		{
			return;
		}

		foreach (InputButton button in s_uiButtons)
		{
			// A press starts its time again: raised once, the frame it is seen (the input manager may have moved it on)
			float timeSincePressed = input.GetTimeSinceButtonPressed(button);
			// A newer press restarts the time since press, so the value drops below the one stored
			// last frame.
			bool pressed = timeSincePressed < m_timeSincePressed[(int)button];
			m_timeSincePressed[(int)button] = timeSincePressed;
			if (pressed)
			{
				// The hold timer is shared by all UI buttons, and a press of any button restarts
				// it. With a delay of 0.5 and an interval of 0.15, holds fire at 0.5, 0.65 and 0.8
				// seconds.
				m_nextHoldTime = m_repeatDelay;
				if (OnInputButton != null)
				{
					OnInputButton(button);
				}
			}
			else if (input.GetHeldTime(button) >= m_nextHoldTime && input.GetTimeSinceButtonDown(button) == 0f)
			{
				m_nextHoldTime += m_repeatInterval;
				if (OnInputHold != null)
				{
					OnInputHold(button);
				}
			}
		}

		UpdateNavigate();

		float scroll = input.GetFloat(InputFloat.Scroll);
		if (scroll != 0f && OnScroll != null)
		{
			OnScroll(scroll);
		}
	}

	// The navigation direction: the UI's move axis, each part -1, 0 or 1 past the threshold when snapped
	public Vector2 GetDirection(bool a_snapped)
	{
		Vector2 direction = Fentera.InputManager.Instance != null ? Fentera.InputManager.Instance.GetAxis(InputAxis.Move) : Vector2.zero;
		if (a_snapped)
		{
			// Anything under the threshold snaps to 0. With a threshold of 0.5, 0.7 gives 1, -0.3
			// gives 0 and -0.9 gives -1.
			direction.x = Mathf.Abs(direction.x) < m_navigateThreshold ? 0f : Mathf.Sign(direction.x);
			direction.y = Mathf.Abs(direction.y) < m_navigateThreshold ? 0f : Mathf.Sign(direction.y);
		}
		return direction;
	}

	// A new direction navigates at once; one held navigates again after the repeat delay, then each interval
	private void UpdateNavigate()
	{
		Vector2 direction = GetDirection(true);
		InputButton button = InputButton.Count;
		// On a diagonal, vertical wins over horizontal. Count means no direction.
		if (direction.y > 0f) button = InputButton.Up;
		else if (direction.y < 0f) button = InputButton.Down;
		else if (direction.x < 0f) button = InputButton.Left;
		else if (direction.x > 0f) button = InputButton.Right;

		// Any change of direction, including letting go, restarts the repeat delay. Unscaled time
		// keeps the repeat going while the time scale is zero.
		if (button != m_navigateButton)
		{
			m_navigateButton = button;
			m_nextNavigateTime = Time.unscaledTime + m_repeatDelay;
		}
		else if (button == InputButton.Count || Time.unscaledTime < m_nextNavigateTime)
		{
			return;
		}
		else
		{
			m_nextNavigateTime = Time.unscaledTime + m_repeatInterval;
		}

		if (button != InputButton.Count && OnNavigate != null)
		{
			OnNavigate(button);
		}
	}
}
