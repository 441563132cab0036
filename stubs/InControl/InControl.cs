// Stand-in for InControl (Gallant Games' input library): devices, controls, player actions and their
// bindings. Written from the game's calls. No device is attached unless one is given: the active device is
// InputDevice.Null, whose controls read zero, so with no device nothing is pressed. A test may attach
// a device (InputManager.AttachDevice) and set its controls' values: the last attached one is the active device. Bindings are kept,
// compared by what they bind, listed as set, and saved to and loaded from a string. InControlManager's Update
// does the listening for a binding of the action sets' listening actions.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public enum InputDeviceClass { Unknown, Controller, Keyboard, Mouse }

    public enum InputDeviceStyle { Unknown }

    public enum InputControlType
    {
        None, LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton, RightStickX, RightStickY,
        DPadUp, DPadDown, DPadLeft, DPadRight, Action1, Action2, Action3, Action4,
        LeftBumper, RightBumper, LeftTrigger, RightTrigger, Back, Start, Menu, Options, View, Plus, Minus,
        TouchPadButton, LeftSL, LeftSR, RightSL, RightSR
    }

    public enum Key
    {
        None, A, D, E, F, I, J, K, L, Q, R, S, W, F1, F2, F3, Space, Return, Tab, Escape, Equals, Minus,
        LeftBracket, RightBracket, LeftShift, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public enum Mouse { None, LeftButton, RightButton, MiddleButton, NegativeScrollWheel, PositiveScrollWheel }

    public enum BindingSourceType { None, DeviceBindingSource, KeyBindingSource, MouseBindingSource }

    public enum BindingSourceRejectionType { None, DuplicateBindingOnAction, DuplicateBindingOnActionSet }

    // One control of a device: a button, trigger or stick direction, reading the value the device holds.
    public class InputControl
    {
        public float Value { get; set; }
        public bool IsPressed { get { return Value != 0f; } }

        public static implicit operator bool(InputControl a_control) { return a_control.IsPressed; }
        public static implicit operator float(InputControl a_control) { return a_control.Value; }
    }

    public class TwoAxisInputControl
    {
        private readonly InputControl m_x;
        private readonly InputControl m_y;

        internal TwoAxisInputControl(InputControl a_x, InputControl a_y) { m_x = a_x; m_y = a_y; }

        public float Y { get { return m_y.Value; } }
    }

    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice("None", InputDeviceClass.Unknown, InputDeviceStyle.Unknown);

        private readonly Dictionary<InputControlType, InputControl> m_controls = new Dictionary<InputControlType, InputControl>();

        public InputDevice(string a_name) : this(a_name, InputDeviceClass.Controller, InputDeviceStyle.Unknown) { }

        private InputDevice(string a_name, InputDeviceClass a_class, InputDeviceStyle a_style)
        {
            Name = a_name;
            DeviceClass = a_class;
            DeviceStyle = a_style;
        }

        public string Name { get; private set; }
        public InputDeviceClass DeviceClass { get; private set; }
        public InputDeviceStyle DeviceStyle { get; private set; }

        public InputControl GetControl(InputControlType a_type)
        {
            InputControl control;
            if (!m_controls.TryGetValue(a_type, out control))
            {
                control = new InputControl();
                m_controls.Add(a_type, control);
            }
            return control;
        }

        public InputControl RightStickButton { get { return GetControl(InputControlType.RightStickButton); } }
        public InputControl RightStickX { get { return GetControl(InputControlType.RightStickX); } }
        public InputControl RightStickY { get { return GetControl(InputControlType.RightStickY); } }
        public TwoAxisInputControl RightStick { get { return new TwoAxisInputControl(RightStickX, RightStickY); } }

        // Motors: nothing to drive.
        public void Vibrate(float a_intensity) { }
        public void StopVibration() { }

        // The controls that read non-zero, in the order first asked for.
        internal List<InputControlType> PressedControls()
        {
            List<InputControlType> pressed = new List<InputControlType>();
            foreach (KeyValuePair<InputControlType, InputControl> control in m_controls)
                if (control.Value.IsPressed) pressed.Add(control.Key);
            return pressed;
        }

        public override string ToString() { return Name; }
    }

    // The device list: empty until a test attaches a device; the last attached one is active.
    public static class InputManager
    {
        private static readonly List<InputDevice> s_attached = new List<InputDevice>();
        private static readonly ReadOnlyCollection<InputDevice> s_devices = s_attached.AsReadOnly();

        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;
#pragma warning disable CS0067 // kept for the game's handlers; the active device changes only by attaching
        public static event Action<InputDevice> OnActiveDeviceChanged;
#pragma warning restore CS0067

        public static ReadOnlyCollection<InputDevice> Devices { get { return s_devices; } }

        public static InputDevice ActiveDevice { get { return s_attached.Count > 0 ? s_attached[s_attached.Count - 1] : InputDevice.Null; } }

        public static void AttachDevice(InputDevice a_device)
        {
            s_attached.Add(a_device);
            OnDeviceAttached?.Invoke(a_device);
        }

        public static void DetachDevice(InputDevice a_device)
        {
            if (s_attached.Remove(a_device)) OnDeviceDetached?.Invoke(a_device);
        }
    }

    // The scene component that runs InControl; the game waits for it to be up. Each frame it listens for the
    // action sets' listening actions; closed, it leaves them.
    public class InControlManager : MonoBehaviour
    {
        public static InControlManager Instance { get; private set; }

        void Awake() { Instance = this; }

        void Update()
        {
            foreach (PlayerActionSet set in PlayerActionSet.s_listening.ToArray())
            {
                set.UpdateListening();
                if (set.listenWithAction == null) PlayerActionSet.s_listening.Remove(set);
            }
        }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
            PlayerActionSet.s_listening.Clear();
        }
    }
}
