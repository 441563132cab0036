using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;

// The sprites and labels the UI shows for the controls that actions are bound to: one entry per controller
// control, and one per key or mouse button (looked up by the control's name).
public class UIInputBinding : MonoBehaviour
{
	[Serializable]
	public class BindingData
	{
		// the name of the key or mouse button this shows (unused for controller controls)
		public string ControlName;
		public string SpriteName;
		public string ButtonString;
	}

	[Serializable]
	public class Binding
	{
		public InputControlType InputControlType;
		public BindingData Data;
	}

	[SerializeField] private List<Binding> m_controllerBindings = new List<Binding>();
	[SerializeField] private List<BindingData> m_keyMouseBindings = new List<BindingData>();

	public Binding GetBinding(BindingSource a_source)
	{
		if (a_source is DeviceBindingSource)
		{
			// Controller entries match when the control type's enum name equals the source name,
			// and the first match wins. Key and mouse sources get null here.
			return m_controllerBindings.Find(b => b.InputControlType.ToString() == a_source.Name);
		}
		return null;
	}

	public BindingData GetBindingData(BindingSource a_source)
	{
		if (a_source is DeviceBindingSource)
		{
			Binding binding = GetBinding(a_source);
			return binding != null ? binding.Data : null;
		}
		// Key and mouse sources are matched by control name; this gives null when no entry has
		// that name.
		return m_keyMouseBindings.Find(d => d.ControlName == a_source.Name);
	}
}
