/*
 * Reads InControl action sets once per frame and turns them into clamped axis values, a
 * camera-relative move vector and per-button timers that other code polls by InputButton. Start
 * waits for InControl and then creates the combat and UI action sets; until that has happened,
 * Update returns early. Each frame, Update decides which buttons are live from whether the game is
 * in the level-play state, feeds each action through UpdateButtonHistory, and stamps m_time last
 * so the next frame's elapsed time is measured from it. Input that changes a value goes through
 * OnInputBy, which tracks the active device class and stops controller vibration. Action names are
 * parsed into InputButton values, so every action name must match an enum member.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using InControl;

using Fentera;
using Fentera.Settings;

namespace Fentera
{
public class InputManager : MonoBehaviour, IGlobalSingleton
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; each Awake overwrites it, so Instance returns the
    /// most recently woken InputManager.
    /// </summary>
    private static InputManager m_instance;

	public delegate void InputDeviceClassDelegate(InputDeviceClass a_deviceClass);
	public delegate void OnControllerStateChangedHandler(InputDevice a_device);

	/// <summary>
	/// Static, and changed only by OnInputBy, which raises OnInputDeviceClassChanged on each
	/// change.
	/// </summary>
	private static InputDeviceClass m_activeDeviceClass;

    private CombatActionSet m_combatActionSet;
    private UIActionSet m_uiActionSet;
    private string m_savedCombatBindings;
    private string m_savedUIBindings;

	/// <summary>
	/// Array sizes for the tables below, which are indexed by InputAxis, InputFloat and
	/// InputButton; an enum value at or above its count would index past the end of its array.
	/// </summary>
	private const int INPUT_AXIS_COUNT = 5;
	private const int INPUT_FLOAT_COUNT = 1;
	private const int INPUT_BUTTON_COUNT = 42;

	/// <summary>
	/// Caches the Enum.Parse result for each action name, so GetInputButton parses a given name
	/// only once.
	/// </summary>
	private Dictionary<string, InputButton> m_inputButtonsByActionName = new Dictionary<string, InputButton>();

	/// <summary>
	/// Current and previous-frame value of each two-axis input, indexed by InputAxis; UpdateAxis
	/// copies current into last before writing, and a difference between the two triggers
	/// OnInputBy.
	/// </summary>
	private Vector2[] m_axis = new Vector2[INPUT_AXIS_COUNT];
	private Vector2[] m_lastAxis = new Vector2[INPUT_AXIS_COUNT];
    /// <summary>
    /// Move rotated into camera space during play; zeroed in every other state.
    /// </summary>
    private Vector2[] m_relativeAxis = new Vector2[INPUT_AXIS_COUNT];

    private float[] m_floats = new float[INPUT_FLOAT_COUNT];
    private float[] m_lastFloats = new float[INPUT_FLOAT_COUNT];

    /// <summary>
    /// Seconds since each button was last seen up or down, indexed by InputButton; these advance
    /// only while the button is enabled for the current game state.
    /// </summary>
    private float[] m_timeSinceButtonUp = new float[INPUT_BUTTON_COUNT];
    private float[] m_timeSinceButtonDown = new float[INPUT_BUTTON_COUNT];

    /// <summary>
    /// The same timers, but updated every frame whatever the enable state, so a button that went
    /// down while disabled and is still held once enabled does not count as a new press.
    /// </summary>
    private float[] m_timeSinceButtonUpReference = new float[INPUT_BUTTON_COUNT];
    private float[] m_timeSinceButtonDownReference = new float[INPUT_BUTTON_COUNT];

	private const int CAMERA_HISTORY_STEPS = 4;
	/// <summary>
	/// Ring buffer of the player camera's local-to-world matrix, written once per play frame; Move
	/// is rotated by the entry written on the previous frame.
	/// </summary>
	private Matrix4x4[] m_cameraHistory = new Matrix4x4[CAMERA_HISTORY_STEPS];
	private int m_cameraHistoryStep;

    /// <summary>
    /// Real time at the end of the last Update, or at Awake; UpdateButtonHistory adds the time
    /// elapsed since then.
    /// </summary>
    private float m_time;

    /// <summary>
    /// Only one press, one release and one hold are tracked at a time: each records the most recent
    /// button to trigger it (InputButton.Count meaning none) and the time since it happened.
    /// </summary>
    private InputEvent m_buttonPressedEvent = new InputEvent();
    private InputEvent m_buttonReleasedEvent = new InputEvent();
    private InputEvent m_buttonHoldEvent = new InputEvent();
    private ButtonConsumer m_buttonConsumer = new ButtonConsumer();

    /// <summary>
    /// Lookup from InputButton index to its action, built by InitDefaultBindings; null until then.
    /// </summary>
    private PlayerAction[] m_actionsByInputButton;
    private List<PlayerAction> m_allActions = new List<PlayerAction>();
    /// <summary>
    /// Timers across every action in m_allActions: up resets to zero while none is pressed, down
    /// while any is.
    /// </summary>
    private float m_timeSinceAnyButtonUp;
    private float m_timeSinceAnyButtonDown;

    private Vector3 m_lastMousePos;

	/// <summary>
	/// Gets the global instance
	/// </summary>
	public static InputManager Instance
	{
        get { return InputManager.m_instance; }
	}

	public static InputDeviceClassDelegate OnInputDeviceClassChanged
	{
		get;
		set;
	}

    public ButtonConsumer ButtonConsumer
    {
        get { return m_buttonConsumer; }
    }

    public float TimeSinceAnyButtonUp
    {
        get { return this.m_timeSinceAnyButtonUp; }
    }

    public float TimeSinceAnyButtonDown
    {
        get { return this.m_timeSinceAnyButtonDown; }
    }

	public static InputDeviceClass ActiveDeviceClass
	{
		get { return m_activeDeviceClass; }
	}

    public CombatActionSet CombatActionSet
    {
        get { return m_combatActionSet; }
    }

    public UIActionSet UIActionSet
    {
        get { return m_uiActionSet; }
    }

    /// <summary>
    /// True while either action set is waiting to capture a new binding for an action.
    /// </summary>
    public bool IsListeningForBinding
    {
        get
        {
            return (this.m_combatActionSet != null && this.m_combatActionSet.listenWithAction != null)
                || (this.m_uiActionSet != null && m_uiActionSet.listenWithAction != null);
        }
    }

	///
	/// MonoBehaviour methods
	///

    void Awake()
	{
        // Time base for the elapsed-time calculation in the first Update.
        InputManager.m_instance = this;
        this.m_time = Time.realtimeSinceStartup;
	}

    IEnumerator Start()
    {
        // Waits for InControl's manager to exist, then one more frame, before hooking its events
        // or creating the action sets.
        while (!InControlManager.Instance)
        {
            yield return null;
        }

        yield return null;

        // Hookup device attach/detach events
        InControl.InputManager.OnDeviceAttached += this.OnDeviceAttached;
        InControl.InputManager.OnDeviceDetached += this.OnDeviceRemoved;

        // Creating the action sets here is what lets Update stop returning early.
        this.InitDefaultBindings();

        // Reset records of any input history
        for (int i = 0; i < INPUT_BUTTON_COUNT; ++i)
        {
            // Up timers start at zero and down timers at a large value, so nothing reads as just
            // pressed; UpdateButtonHistory freezes only float.MaxValue, so these values still grow
            // each frame.
            this.m_timeSinceButtonUp[i] = this.m_timeSinceButtonUpReference[i] = 0f;
            this.m_timeSinceButtonDown[i] = this.m_timeSinceButtonDownReference[i] = int.MaxValue;
        }

        // InputButton.Count marks the press, release and hold slots as empty, so the query methods
        // return their defaults.
        this.m_buttonPressedEvent.Button = InputButton.Count;
        this.m_buttonPressedEvent.TimeSince = int.MaxValue;

        this.m_buttonReleasedEvent.Button = InputButton.Count;
        this.m_buttonReleasedEvent.TimeSince = int.MaxValue;

        this.m_buttonHoldEvent.Button = InputButton.Count;
        this.m_buttonHoldEvent.TimeSince = 0f;

        this.m_timeSinceAnyButtonUp = 0f;
        this.m_timeSinceAnyButtonDown = int.MaxValue;
    }

    void OnDestroy()
	{
        InControl.InputManager.OnDeviceAttached -= this.OnDeviceAttached;
        InControl.InputManager.OnDeviceDetached -= this.OnDeviceRemoved;

        // Clearing the static callback drops every subscriber along with this instance.
        InputManager.OnInputDeviceClassChanged = null;
        InputManager.m_instance = null;
    }

	void Update()
	{
        // Both sets stay null until Start has created them.
        if (m_combatActionSet == null || m_uiActionSet == null)
        {
            return;
        }

        Vector3 mousePos = Input.mousePosition;
        // Any mouse movement counts as mouse input and can switch the active device class.
        if (mousePos != this.m_lastMousePos)
        {
            this.m_lastMousePos = mousePos;
            this.OnInputBy(InputDeviceClass.Mouse);
        }

        this.UpdateAxis(InputAxis.Orbit, this.m_combatActionSet.Orbit);

        // Raw Move value, kept separately so the UI branch can substitute the Navigate value
        // before it is clamped.
        Vector2 relativeMove = (Vector2)this.m_combatActionSet.Move;

        this.UpdateButtonHistory(this.m_uiActionSet.Pause, true);

        // Combat buttons are live only in the level-play state, UI buttons only outside it, and
        // Pause in both.
        bool gameStateIsPlay = Game.Instance != null && Game.Instance.ActiveGameState is GameState_Level_Play;

		if (gameStateIsPlay)
		{
			this.UpdateAxis(InputAxis.Move, this.m_combatActionSet.Move, relativeMove);
			// (step + 3) % 4 is the slot written last frame: with step 2 it reads slot 1. The
			// stick vector is laid on the XZ plane and rotated by that matrix.
			Vector3 rotatedVec = m_cameraHistory[(m_cameraHistoryStep + (CAMERA_HISTORY_STEPS - 1)) % CAMERA_HISTORY_STEPS].MultiplyVector(new Vector3(m_axis[(int)InputAxis.Move].x, 0, m_axis[(int)InputAxis.Move].y));
            m_relativeAxis[(int)InputAxis.Move] = new Vector2(rotatedVec.x, rotatedVec.z);
            // Normalising and then rescaling by the stick magnitude keeps the camera-relative
            // length equal to the input length, so camera pitch only changes the direction; a
            // stick value of (0, 0.5) gives a vector of length 0.5.
            m_relativeAxis[(int)InputAxis.Move].Normalize();
            m_relativeAxis[(int)InputAxis.Move] *= m_axis[(int)InputAxis.Move].magnitude;
			// Recorded after use, so the next play frame reads this frame's camera.
			m_cameraHistory[m_cameraHistoryStep] = Cameras.PlayerCamera.Instance.transform.localToWorldMatrix;
			m_cameraHistoryStep = (m_cameraHistoryStep + 1) % CAMERA_HISTORY_STEPS;
		}
		else
		{
            PlayerTwoAxisAction moveAction = this.m_combatActionSet.Move;
            Vector2 nav = (Vector2)this.m_uiActionSet.Navigate;
            // Outside play, the Navigate buttons drive Move whenever Move itself is idle; the last
            // input type and device class are copied across so both actions report the same
            // source.
            if (relativeMove.sqrMagnitude == 0 && nav.sqrMagnitude != 0)
            {
                relativeMove = nav;
                moveAction = this.m_uiActionSet.Navigate;
                this.m_combatActionSet.Move.LastInputType = moveAction.LastInputType;
                this.m_combatActionSet.Move.LastDeviceClass = moveAction.LastDeviceClass;
            }
            else
            {
                this.m_uiActionSet.Navigate.LastInputType = moveAction.LastInputType;
                this.m_uiActionSet.Navigate.LastDeviceClass = moveAction.LastDeviceClass;
            }

            this.UpdateAxis(InputAxis.Move, moveAction, relativeMove);
            // Scroll is sampled only outside play; during play it keeps its last value.
            this.UpdateAxis(InputFloat.Scroll, this.m_uiActionSet.Scroll);
            this.m_relativeAxis[(int)InputAxis.Move] = Vector2.zero;
		}

        this.UpdateButtonHistory(this.m_combatActionSet.Run, gameStateIsPlay);
        this.UpdateButtonHistory(this.m_combatActionSet.Attack, gameStateIsPlay);
        this.UpdateButtonHistory(this.m_combatActionSet.Stun, gameStateIsPlay);
        this.UpdateButtonHistory(this.m_combatActionSet.Weapon, gameStateIsPlay);
        this.UpdateButtonHistory(this.m_combatActionSet.Artifact, gameStateIsPlay);
        this.UpdateButtonHistory(this.m_combatActionSet.Counter, gameStateIsPlay);
        this.UpdateButtonHistory(this.m_combatActionSet.Dodge, gameStateIsPlay);
        this.UpdateButtonHistory(this.m_combatActionSet.ProneFinisher, gameStateIsPlay);
        this.UpdateButtonHistory(this.m_combatActionSet.Companion, gameStateIsPlay);

        this.UpdateButtonHistory(this.m_uiActionSet.Select, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.Cancel, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.F1, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.F2, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.F3, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.Inspect, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.Next, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.Prev, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.PendulumLeft, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.PendulumRight, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.Next2, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.Prev2, !gameStateIsPlay);
        this.UpdateButtonHistory(this.m_uiActionSet.Pause, true);

        // Checks every action in both sets, ignoring the game-state enable flags.
        bool anyButtonDown = false;
        int actionsCount = m_allActions.Count;
        for (int i = 0; i < actionsCount; ++i)
        {
            if (m_allActions[i].IsPressed)
            {
                anyButtonDown = true;
                break;
            }
        }
        this.m_timeSinceAnyButtonUp = this.UpdateButtonHistory(this.m_timeSinceAnyButtonUp, !anyButtonDown);
        this.m_timeSinceAnyButtonDown = this.UpdateButtonHistory(this.m_timeSinceAnyButtonDown, anyButtonDown);

        // Stamped last, so every timer update this frame used the same elapsed time.
        this.m_time = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// With apprentice mode on, Prone is redirected to Move; all other buttons pass through
    /// unchanged.
    /// </summary>
    public static InputButton RemapForEasyMode(InputButton a_button)
    {
        if (a_button == InputButton.Prone)
        {
            return SettingsManager.Instance.GeneralSettings.ApprenticeMode ? InputButton.Move : a_button;
        }

        return a_button;
    }


	/// <summary>
	/// Called for any changed axis or float, each new press or release, and mouse movement.
	/// </summary>
	private void OnInputBy(InputDeviceClass a_inputDeviceClass)
	{
		if (InputManager.ActiveDeviceClass != a_inputDeviceClass)
		{
			// Only switches between two classes that are neither keyboard nor mouse are logged.
			if (!(InputManager.ActiveDeviceClass == InputDeviceClass.Keyboard || InputManager.ActiveDeviceClass == InputDeviceClass.Mouse)
                && !(a_inputDeviceClass == InputDeviceClass.Keyboard || a_inputDeviceClass == InputDeviceClass.Mouse))
            {
				Debug.Log(string.Format("Active Input Device Class: {0}\nActive Device: {1}, Style: {2}", a_inputDeviceClass, InControl.InputManager.ActiveDevice, InControl.InputManager.ActiveDevice.DeviceStyle));
			}
		
			m_activeDeviceClass = a_inputDeviceClass;

			if (InputManager.OnInputDeviceClassChanged != null)
			{
				InputManager.OnInputDeviceClassChanged(InputManager.ActiveDeviceClass);
			}
		}

        // Cancel vibrations anytime user has input so they don't linger
        foreach (InputDevice device in InControl.InputManager.Devices)
        {
            if (device != null)
            {
                device.StopVibration();
            }
        }
	}

	private void OnDeviceAttached(InputDevice a_inputDevice)
	{
		Debug.Log(string.Format("Input Device Attached: {0} Class {1} Style {2}", a_inputDevice.Name, a_inputDevice.DeviceClass, a_inputDevice.DeviceStyle));
	}

	private void OnDeviceRemoved(InputDevice a_inputDevice)
	{
        Debug.Log(string.Format("Input Device Detached: {0} Class {1} Style {2}", a_inputDevice.Name, a_inputDevice.DeviceClass, a_inputDevice.DeviceStyle));

		// Logs which device InControl treats as active after the detach.
		InputDevice activeDevice = InControl.InputManager.ActiveDevice;
		Debug.Log(string.Format("Active Input Device is: {0} Class {1} Style {2}", activeDevice.Name, activeDevice.DeviceClass, activeDevice.DeviceStyle));
	}

    public Vector2 GetAxis(InputAxis a_axis)
    {
        return this.m_axis[(int)a_axis];
    }

    public Vector2 GetLastAxis(InputAxis a_axis)
    {
        return this.m_lastAxis[(int)a_axis];
    }

    public Vector2 GetRelativeAxis(InputAxis a_axis)
    {
        return this.m_relativeAxis[(int)a_axis];
    }

    public float GetFloat(InputFloat a_inputFloat)
    {
        return this.m_floats[(int)a_inputFloat];
    }

    public float GetTimeSinceButtonUp(InputButton a_button)
    {
        return this.m_timeSinceButtonUp[(int)a_button];
    }

    public float GetTimeSinceButtonDown(InputButton a_button)
    {
        return this.m_timeSinceButtonDown[(int)a_button];
    }

    /// <summary>
    /// Returns float.MaxValue unless this button made the latest press; a press of another button
    /// replaces it.
    /// </summary>
    public float GetTimeSinceButtonPressed(InputButton a_button)
    {
        if (a_button == m_buttonPressedEvent.Button)
        {
            return m_buttonPressedEvent.TimeSince;
        }

        return float.MaxValue;
    }

    public float GetTimeSinceButtonReleased(InputButton a_button)
    {
        if (a_button == m_buttonReleasedEvent.Button)
        {
            return m_buttonReleasedEvent.TimeSince;
        }

        return float.MaxValue;
    }

    /// <summary>
    /// Returns 0 for any button that is not the tracked hold, which includes a button after its
    /// release has cleared the hold.
    /// </summary>
    public float GetHeldTime(InputButton a_button)
    {
        if (a_button == m_buttonHoldEvent.Button)
        {
            return m_buttonHoldEvent.TimeSince;
        }

        return 0;
    }

    public void ClearAxis(InputAxis a_axis)
    {
        this.m_axis[(int)a_axis] = Vector2.zero;
    }

    /// <summary>
    /// Clears the tracked press whichever button it belongs to; ClearButtonPressed clears it only
    /// for a given button.
    /// </summary>
    public void ClearCurrentButtonPress()
    {
        if (this.m_buttonPressedEvent != null)
        {
            this.m_buttonPressedEvent.Button = InputButton.Count;
            this.m_buttonPressedEvent.TimeSince = float.MaxValue;
        }
    }

    public void ClearButtonPressed(InputButton a_button)
    {
        // Clear button pressed if it was for this one
        if (a_button == m_buttonPressedEvent.Button)
        {
            m_buttonPressedEvent.Button = InputButton.Count;
            m_buttonPressedEvent.TimeSince = float.MaxValue;
        }
    }

    public void ClearButtonReleased(InputButton a_button)
    {
        // Clear button released if it was for this one
        if (a_button == m_buttonReleasedEvent.Button)
        {
            m_buttonReleasedEvent.Button = InputButton.Count;
            m_buttonReleasedEvent.TimeSince = float.MaxValue;
        }
    }

    /// <summary>
    /// Called on release; the slot goes back to Count with a frozen float.MaxValue time.
    /// </summary>
    private void ClearButtonHold(InputButton a_button)
    {
        // Clear button hold if it was for this one
        if (a_button == m_buttonHoldEvent.Button)
        {
            m_buttonHoldEvent.Button = InputButton.Count;
            m_buttonHoldEvent.TimeSince = float.MaxValue;
        }
    }

    /// <summary>
    /// Restarts the hold time from zero and keeps the same button.
    /// </summary>
    public void ResetHold(InputButton a_button)
    {
        // Reset button hold time if it was for this one
        if (a_button == m_buttonHoldEvent.Button)
        {
            m_buttonHoldEvent.TimeSince = 0f;
        }
    }

	/// <summary>
	/// Enum.Parse throws if an action name is not an InputButton member, so every action must be
	/// named after one.
	/// </summary>
	private InputButton GetInputButton(PlayerAction a_action)
	{
		string actionName = a_action.Name;
        InputButton inputButton;

        if (!m_inputButtonsByActionName.TryGetValue(actionName, out inputButton))
        {
			inputButton = (InputButton)Enum.Parse(typeof(InputButton), actionName);
			
			m_inputButtonsByActionName.Add(actionName, inputButton);
		}

		return inputButton;
	}

    private void UpdateAxis(InputFloat a_inputFloat, PlayerOneAxisAction a_action)
    {
        int index = (int)a_inputFloat;
        this.m_lastFloats[index] = this.m_floats[index];
        // Clamped to [-1, 1]; any change from last frame reports the action's device class.
        this.m_floats[index] = Mathf.Clamp((float)a_action, -1f, 1f);

        if (m_floats[index] != m_lastFloats[index])
        {
            this.OnInputBy(a_action.LastDeviceClass);
        }
    }

    private void UpdateAxis(InputAxis a_axis, PlayerTwoAxisAction a_action)
    {
        // Uses the action's own value as the input.
        this.UpdateAxis(a_axis, a_action, a_action);
    }

    private void UpdateAxis(InputAxis a_axis, PlayerTwoAxisAction a_action, Vector2 a_value)
    {
        int index = (int)a_axis;
        this.m_lastAxis[index] = this.m_axis[index];
        // Clamps the length to 1: (1, 1), of length 1.414, becomes about (0.707, 0.707).
        this.m_axis[index] = Vector2.ClampMagnitude(a_value, 1f);

        if (m_axis[index] != m_lastAxis[index])
        {
            this.OnInputBy(a_action.LastDeviceClass);
        }
    }

    private void UpdateButtonHistory(PlayerAction a_action, bool a_enabled)
    {
        InputButton inputButton = this.GetInputButton(a_action);
        int index = (int)inputButton;

        bool buttonUp = !a_action.IsPressed;
        bool buttonDown = a_action.IsPressed;
        // A press is a down frame following one where both down timers were non-zero, that is,
        // where the button was up. If the button was held through a disabled period, its reference
        // down time is 0, so enabling it mid-hold fires nothing.
        bool buttonPressed = buttonDown && (this.m_timeSinceButtonDown[index] != 0) && (this.m_timeSinceButtonDownReference[index] != 0);
        bool buttonJoyReleased = buttonUp && (this.m_timeSinceButtonUp[index] != 0) && (this.m_timeSinceButtonUpReference[index] != 0);

        // Reference, to always register, even if disabled
        this.m_timeSinceButtonUpReference[index] = this.UpdateButtonHistory(this.m_timeSinceButtonUpReference[index], buttonUp);
        this.m_timeSinceButtonDownReference[index] = this.UpdateButtonHistory(this.m_timeSinceButtonDownReference[index], buttonDown);

        if (a_enabled)
        {
            this.m_timeSinceButtonUp[index] = this.UpdateButtonHistory(this.m_timeSinceButtonUp[index], buttonUp);
            this.m_timeSinceButtonDown[index] = this.UpdateButtonHistory(this.m_timeSinceButtonDown[index], buttonDown);

            // A new press starts both the press and hold timers on this button, replacing
            // whichever button they tracked before.
            if (buttonPressed)
            {
                this.OnInputBy(a_action.LastDeviceClass);
                    
                this.m_buttonPressedEvent.Button = inputButton;
                this.m_buttonPressedEvent.TimeSince = 0;

                this.m_buttonHoldEvent.Button = inputButton;
                this.m_buttonHoldEvent.TimeSince = 0;
            }
            else
            {
                // Otherwise, only the timers that belong to this button advance.
                if (m_buttonPressedEvent.Button == inputButton)
                {
                    this.m_buttonPressedEvent.TimeSince = this.UpdateButtonHistory(this.m_buttonPressedEvent.TimeSince, false);
                }

                if (this.m_buttonHoldEvent.Button == inputButton)
                {
                    this.m_buttonHoldEvent.TimeSince = this.UpdateButtonHistory(this.m_buttonHoldEvent.TimeSince, false);
                }
            }

            // A release also ends the hold, so GetHeldTime returns 0 afterwards.
            if (buttonJoyReleased)
            {
                this.OnInputBy(a_action.LastDeviceClass);

                this.m_buttonReleasedEvent.Button = inputButton;
                this.m_buttonReleasedEvent.TimeSince = 0;
                this.ClearButtonHold(inputButton);
            }
            else if (this.m_buttonReleasedEvent.Button == inputButton)
            {
                this.m_buttonReleasedEvent.TimeSince = this.UpdateButtonHistory(this.m_buttonReleasedEvent.TimeSince, false);
            }
        }
    }

    /// <summary>
    /// Returns 0 while a_value is true; otherwise it adds the real time since the last Update, so
    /// 0.5 with m_time 10.0 and a current time of 10.016 gives 0.516. float.MaxValue is returned
    /// unchanged, so a cleared timer never grows.
    /// </summary>
    private float UpdateButtonHistory(float a_history, bool a_value)
    {
        if (a_value)
        {
            return 0f;
        }

        if (a_history != float.MaxValue)
        {
            float dt = Time.realtimeSinceStartup - this.m_time;
            return a_history + dt;
        }

        return a_history;
    }

    /// <summary>
    /// Replaces both action sets with fresh default ones, discarding any loaded bindings, then
    /// rebuilds the action list and the button lookup; a later action with the same InputButton
    /// overwrites an earlier one.
    /// </summary>
    public void InitDefaultBindings()
    {
        this.m_combatActionSet = CombatActionSet.CreateWithDefaultBindings();
        this.m_uiActionSet = UIActionSet.CreateWithDefaultBindings();


        this.m_allActions.Clear();

        this.m_allActions.AddRange(this.m_combatActionSet.Actions);
        this.m_allActions.AddRange(this.m_uiActionSet.Actions);

        this.m_actionsByInputButton = new PlayerAction[INPUT_BUTTON_COUNT];
        int actionsCount = this.m_allActions.Count;
        for (int i = 0; i < actionsCount; ++i)
        {
            var action = this.m_allActions[i];
            InputButton inputButton = this.GetInputButton(action);
            this.m_actionsByInputButton[(int)inputButton] = action;
        }
    }

    /// <summary>
    /// Only combat bindings are saved, under the CombatBindings key in the player profile.
    /// </summary>
    public void SaveBindings()
    {
        this.m_savedCombatBindings = this.m_combatActionSet.Save();
        SettingsUtils.SetString("CombatBindings", this.m_savedCombatBindings, SettingStorageMethod.PlayerProfile);
    }

    /// <summary>
    /// Leaves the current bindings untouched when nothing is stored; it needs the combat set to
    /// exist, so it must run after InitDefaultBindings.
    /// </summary>
    public void LoadBindings()
    {
        string combatBindings = SettingsUtils.GetString("CombatBindings", string.Empty, SettingStorageMethod.PlayerProfile);
        if (!string.IsNullOrEmpty(combatBindings))
        {
            this.m_savedCombatBindings = combatBindings;
            this.m_combatActionSet.Load(this.m_savedCombatBindings);
        }
    }

    public PlayerAction GetPlayerAction(InputButton a_inputButton)
    {
        // Returns null before InitDefaultBindings has run.
        return this.m_actionsByInputButton != null ? this.m_actionsByInputButton[(int)a_inputButton] : null;
    }

    /// <summary>
    /// Reports whether Instance is set.
    /// </summary>
    bool IGlobalSingleton.HasInstance
    {
        get
        {
            return InputManager.Instance != null;
        }
    }
}
}
