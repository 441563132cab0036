// Stand-in for InControl's player actions, action sets and binding sources. Written from the game's calls.
// An action is pressed while one of its bindings reads non-zero: a device binding reads the active device
// (InputDevice.Null, so nothing, when no device is attached); keys and mouse buttons read nothing, as no
// keyboard or mouse is wired to this stand-in. Bindings are kept and listed as set, compare by what they
// bind, and an action set saves them to a string and loads them back. An action listening for a binding is
// offered, each frame (InControlManager's Update), a control of the active device pressed and then released.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using UnityEngine;

namespace InControl
{
    public abstract class BindingSource : IEquatable<BindingSource>
    {
        public abstract BindingSourceType BindingSourceType { get; }
        public abstract string Name { get; }
        internal abstract int Code { get; }

        internal virtual float GetValue(InputDevice a_device) { return 0f; }

        public bool Equals(BindingSource a_other)
        {
            return !ReferenceEquals(a_other, null) && a_other.BindingSourceType == BindingSourceType && a_other.Code == Code;
        }

        public override bool Equals(object a_other) { return Equals(a_other as BindingSource); }
        public override int GetHashCode() { return ((int)BindingSourceType << 16) ^ Code; }

        public static bool operator ==(BindingSource a_a, BindingSource a_b)
        {
            return ReferenceEquals(a_a, null) ? ReferenceEquals(a_b, null) : a_a.Equals(a_b);
        }

        public static bool operator !=(BindingSource a_a, BindingSource a_b) { return !(a_a == a_b); }

        // "Kind:Name", as written by PlayerActionSet.Save.
        internal static BindingSource Parse(string a_text)
        {
            string[] parts = a_text.Split(':');
            switch ((BindingSourceType)Enum.Parse(typeof(BindingSourceType), parts[0]))
            {
                case BindingSourceType.DeviceBindingSource: return new DeviceBindingSource((InputControlType)Enum.Parse(typeof(InputControlType), parts[1]));
                case BindingSourceType.KeyBindingSource: return new KeyBindingSource((Key)Enum.Parse(typeof(Key), parts[1]));
                case BindingSourceType.MouseBindingSource: return new MouseBindingSource((Mouse)Enum.Parse(typeof(Mouse), parts[1]));
            }
            throw new FormatException("Unknown binding: " + a_text);
        }
    }

    public class DeviceBindingSource : BindingSource
    {
        public DeviceBindingSource(InputControlType a_control) { Control = a_control; }

        private InputControlType Control { get; set; }
        public override BindingSourceType BindingSourceType { get { return BindingSourceType.DeviceBindingSource; } }
        public override string Name { get { return Control.ToString(); } }
        internal override int Code { get { return (int)Control; } }
        internal override float GetValue(InputDevice a_device) { return a_device.GetControl(Control).Value; }
    }

    /// <summary>
    /// Keys never read as pressed in this stub, since GetValue stays at 0, whereas InControl reads
    /// the keyboard for them.
    /// </summary>
    public class KeyBindingSource : BindingSource
    {
        public KeyBindingSource(Key a_key) { Control = a_key; }

        private Key Control { get; set; }
        public override BindingSourceType BindingSourceType { get { return BindingSourceType.KeyBindingSource; } }
        public override string Name { get { return Control.ToString(); } }
        internal override int Code { get { return (int)Control; } }
    }

    /// <summary>
    /// Mouse buttons likewise read 0 here, whereas InControl reads the mouse.
    /// </summary>
    public class MouseBindingSource : BindingSource
    {
        public MouseBindingSource(Mouse a_button) { Control = a_button; }

        private Mouse Control { get; set; }
        public override BindingSourceType BindingSourceType { get { return BindingSourceType.MouseBindingSource; } }
        public override string Name { get { return Control.ToString(); } }
        internal override int Code { get { return (int)Control; } }
    }

    public class BindingListenOptions
    {
        public bool IncludeControllers = true;
        public bool IncludeUnknownControllers;
        public bool IncludeKeys = true;
        public bool IncludeMouseButtons = true;
        public int MaxAllowedBindingsPerType;
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
        public Action<PlayerAction, BindingSource> OnBindingAdded;
        public Action<PlayerAction, BindingSource, BindingSourceRejectionType> OnBindingRejected;
    }

    public class PlayerAction
    {
        private readonly List<BindingSource> m_bindings = new List<BindingSource>();

        internal PlayerAction(string a_name, PlayerActionSet a_owner)
        {
            Name = a_name;
            Owner = a_owner;
        }

        public string Name { get; private set; }
        internal PlayerActionSet Owner { get; private set; }

        // The label the game gave the action (its StringLink, a type of the game's own), kept as given.
        public object StringLink { get; internal set; }

        public ReadOnlyCollection<BindingSource> Bindings { get { return m_bindings.AsReadOnly(); } }

        public BindingSourceType LastInputType { get; set; }
        public InputDeviceClass LastDeviceClass { get; set; }

        internal float Value
        {
            get
            {
                InputDevice device = InputManager.ActiveDevice;
                float value = 0f;
                foreach (BindingSource binding in m_bindings)
                {
                    float bound = binding.GetValue(device);
                    if (Math.Abs(bound) > Math.Abs(value))
                    {
                        value = bound;
                    }
                }
                // what gives input is a device's control (keys and mouse read nothing here): the action notes its class
                if (value != 0f)
                {
                    LastInputType = BindingSourceType.DeviceBindingSource;
                    LastDeviceClass = device.DeviceClass;
                }
                return value;
            }
        }

        public bool IsPressed { get { return Value != 0f; } }

        public bool IsListeningForBinding { get { return Owner.listenWithAction == this; } }

        public void AddDefaultBinding(InputControlType a_control) { AddBinding(new DeviceBindingSource(a_control)); }
        public void AddDefaultBinding(Key a_key) { AddBinding(new KeyBindingSource(a_key)); }
        public void AddDefaultBinding(Mouse a_button) { AddBinding(new MouseBindingSource(a_button)); }

        public bool AddBinding(BindingSource a_binding)
        {
            if (a_binding == null || m_bindings.Contains(a_binding))
            {
                return false;
            }
            m_bindings.Add(a_binding);
            return true;
        }

        public bool FindAndRemoveBinding(BindingSource a_binding)
        {
            return m_bindings.Remove(a_binding);
        }

        public void RemoveFirstBindingOfType(BindingSourceType a_type)
        {
            int index = m_bindings.FindIndex(b => b.BindingSourceType == a_type);
            if (index >= 0)
            {
                m_bindings.RemoveAt(index);
            }
        }

        internal void ClearBindings() { m_bindings.Clear(); }

        // Waits for the player to press and release what should be bound: what is held as it starts is not offered.
        public void ListenForBinding()
        {
            Owner.listenWithAction = this;
            Owner.m_held = InputManager.ActiveDevice.PressedControls();
            Owner.m_pressed.Clear();
            if (!PlayerActionSet.s_listening.Contains(Owner)) PlayerActionSet.s_listening.Add(Owner);
        }

        public void StopListeningForBinding()
        {
            if (IsListeningForBinding)
            {
                Owner.listenWithAction = null;
            }
        }
    }

    public class PlayerOneAxisAction
    {
        private readonly PlayerAction m_negative;
        private readonly PlayerAction m_positive;

        internal PlayerOneAxisAction(PlayerAction a_negative, PlayerAction a_positive)
        {
            m_negative = a_negative;
            m_positive = a_positive;
        }

        // The value; an axis given input notes the class of what gave it, as its directions do.
        internal float Value
        {
            get
            {
                float value = m_positive.Value - m_negative.Value;
                PlayerAction given = m_positive.IsPressed ? m_positive : m_negative.IsPressed ? m_negative : null;
                if (given != null)
                {
                    LastInputType = given.LastInputType;
                    LastDeviceClass = given.LastDeviceClass;
                }
                return value;
            }
        }
        public BindingSourceType LastInputType { get; set; }
        public InputDeviceClass LastDeviceClass { get; set; }

        public static implicit operator float(PlayerOneAxisAction a_action) { return a_action.Value; }
    }

    public class PlayerTwoAxisAction
    {
        private readonly PlayerOneAxisAction m_x;
        private readonly PlayerOneAxisAction m_y;

        internal PlayerTwoAxisAction(PlayerAction a_left, PlayerAction a_right, PlayerAction a_down, PlayerAction a_up)
        {
            m_x = new PlayerOneAxisAction(a_left, a_right);
            m_y = new PlayerOneAxisAction(a_down, a_up);
        }

        internal Vector2 Value
        {
            get
            {
                Vector2 value = new Vector2(m_x.Value, m_y.Value);
                PlayerOneAxisAction given = value.x != 0f ? m_x : value.y != 0f ? m_y : null;
                if (given != null)
                {
                    LastInputType = given.LastInputType;
                    LastDeviceClass = given.LastDeviceClass;
                }
                return value;
            }
        }
        public BindingSourceType LastInputType { get; set; }
        public InputDeviceClass LastDeviceClass { get; set; }

        public static implicit operator Vector2(PlayerTwoAxisAction a_action) { return a_action.Value; }
    }

    public abstract class PlayerActionSet
    {
        private readonly List<PlayerAction> m_actions = new List<PlayerAction>();

        public PlayerAction listenWithAction;

        public BindingListenOptions ListenOptions { get; } = new BindingListenOptions();

        // The sets whose action listens for a binding, the controls held as it started and still held, and those
        // pressed since.
        internal static readonly List<PlayerActionSet> s_listening = new List<PlayerActionSet>();
        internal List<InputControlType> m_held = new List<InputControlType>();
        internal List<InputControlType> m_pressed = new List<InputControlType>();

        // One frame of listening: a control of the active device pressed since it started and now released (keys are
        // unreadable) is offered to OnBindingFound; taken, it is rejected if the action has it, else it replaces the
        // first of its type past the allowed count, is added, and the listening ends.
        internal void UpdateListening()
        {
            PlayerAction action = listenWithAction;
            List<InputControlType> held = InputManager.ActiveDevice.PressedControls();
            List<InputControlType> released = m_pressed.Except(held).ToList();
            m_held = m_held.Intersect(held).ToList();
            m_pressed = held.Except(m_held).ToList();
            // Only IncludeControllers is consulted; IncludeKeys, IncludeMouseButtons and
            // IncludeUnknownControllers change nothing here, whereas InControl honours each of
            // them when listening.
            if (action == null || !ListenOptions.IncludeControllers || released.Count == 0) return;
            BindingSource binding = new DeviceBindingSource(released[0]);
            if (ListenOptions.OnBindingFound != null && !ListenOptions.OnBindingFound(action, binding)) return;
            if (action.Bindings.Contains(binding))
            {
                ListenOptions.OnBindingRejected?.Invoke(action, binding, BindingSourceRejectionType.DuplicateBindingOnAction);
                return;
            }
            if (ListenOptions.MaxAllowedBindingsPerType > 0 && action.Bindings.Count(b => b.BindingSourceType == binding.BindingSourceType) >= ListenOptions.MaxAllowedBindingsPerType)
            {
                action.RemoveFirstBindingOfType(binding.BindingSourceType);
            }
            action.AddBinding(binding);
            action.StopListeningForBinding();
            ListenOptions.OnBindingAdded?.Invoke(action, binding);
        }

        public ReadOnlyCollection<PlayerAction> Actions { get { return m_actions.AsReadOnly(); } }

        protected PlayerAction CreatePlayerAction(string a_name)
        {
            PlayerAction action = new PlayerAction(a_name, this);
            m_actions.Add(action);
            return action;
        }

        protected PlayerAction CreatePlayerAction(string a_name, object a_stringLink)
        {
            PlayerAction action = CreatePlayerAction(a_name);
            action.StringLink = a_stringLink;
            return action;
        }

        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction a_negative, PlayerAction a_positive)
        {
            return new PlayerOneAxisAction(a_negative, a_positive);
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction a_left, PlayerAction a_right, PlayerAction a_down, PlayerAction a_up)
        {
            return new PlayerTwoAxisAction(a_left, a_right, a_down, a_up);
        }

        // One line per action: "Name=Kind:Control,Kind:Control".
        public string Save()
        {
            // InControl's Save writes a binary, base64-encoded string instead, which is the form
            // its Load expects; the text lines written here are a format of this stub only.
            StringBuilder text = new StringBuilder();
            foreach (PlayerAction action in m_actions)
            {
                text.Append(action.Name).Append('=');
                text.Append(string.Join(",", action.Bindings.Select(b => b.BindingSourceType + ":" + b.Name)));
                text.Append('\n');
            }
            return text.ToString();
        }

        public void Load(string a_data)
        {
            foreach (string line in a_data.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int split = line.IndexOf('=');
                string name = line.Substring(0, split);
                PlayerAction action = m_actions.Find(a => a.Name == name);
                if (action == null)
                {
                    continue;
                }
                action.ClearBindings();
                foreach (string binding in line.Substring(split + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    action.AddBinding(BindingSource.Parse(binding));
                }
            }
        }
    }
}
