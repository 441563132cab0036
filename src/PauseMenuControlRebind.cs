/*
 * Lets a pause menu rebind player actions by driving the listen callbacks of the shared
 * CombatActionSet. AddAction registers each action with its menu control and subscribes to the
 * control's start-rebind event. When a rebind starts, the listen options are narrowed to
 * controller or keyboard-and-mouse input and the action listens for a new binding. OnBindFound
 * refuses blocked sources and resolves clashes by swapping bindings between actions, while
 * OnBindAdded and OnBindRejected report the outcome to the control. RegisterEvents must run before
 * any rebind, and DeregisterEvents undoes it and empties the action list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera;

using UnityEngine;
using InControl;

public class PauseMenuControlRebind
{
	public PauseMenuControlRebind()
	{
	}

	public Dictionary<PlayerAction, UserInputControl> Controls
	{
		get { return m_rebindableControls; }
	}

	/// <summary>
	/// The Controller method is checked against INVALID_CONTROL_ACTIONS and any other method
	/// against INVALID_KB_ACTIONS, so "Up" is refused for a controller but allowed for keyboard.
	/// </summary>
	public static bool IsAllowedAction(string a_actionName, UserInputControl.ControlMethod a_method)
	{
		if (a_method == UserInputControl.ControlMethod.Controller)
		{
			if (INVALID_CONTROL_ACTIONS.Contains<string>(a_actionName))
			{
				return false;
			}
		}
		else
		{
			if (INVALID_KB_ACTIONS.Contains<string>(a_actionName))
			{
				return false;
			}
		}

		return true;
	}

	public void SaveControls()
	{
		Fentera.InputManager.Instance.SaveBindings();
		// Nothing in this class clears this static flag once it is set.
		REQUIRES_SAVE = true;
	}


	public void RegisterEvents()
	{
		Debug.Log("Starting Rebind Listeners");
		m_isListening = true;

		// These assignments replace any callbacks already set on the shared action set, so only
		// one rebind handler is active at a time.
		Fentera.InputManager.Instance.CombatActionSet.ListenOptions.OnBindingFound = OnBindFound;
		Fentera.InputManager.Instance.CombatActionSet.ListenOptions.OnBindingAdded = OnBindAdded;
		Fentera.InputManager.Instance.CombatActionSet.ListenOptions.OnBindingRejected = OnBindRejected;
	}

	public void DeregisterEvents()
	{
		// The guard makes repeated calls, or calls without RegisterEvents, do nothing.
		if (m_isListening)
		{
			Debug.Log("Stopping Rebind Listeners");
			Fentera.InputManager.Instance.CombatActionSet.ListenOptions.OnBindingFound = null;
			Fentera.InputManager.Instance.CombatActionSet.ListenOptions.OnBindingAdded = null;
			Fentera.InputManager.Instance.CombatActionSet.ListenOptions.OnBindingRejected = null;

			ClearActionList();

			m_isListening = false;
		}
	}
	public void AddAction(PlayerAction a_action, UserInputControl a_control)
	{
		// Dictionary.Add throws if the action is already present, so each action can be added only
		// once until ClearActionList runs.
		m_rebindableControls.Add(a_action, a_control);
		a_control.OnStartRebind += HandleOnStartRebind;
	}

	public void ClearActionList()
	{
		foreach (KeyValuePair<PlayerAction, UserInputControl> pair in m_rebindableControls)
		{
			// Unsubscribing before Clear stops released controls from starting rebinds through
			// this instance.
			pair.Value.OnStartRebind -= HandleOnStartRebind;
		}

		m_rebindableControls.Clear();
	}

	public void StartBinding()
	{
	}

	public void StopBinding()
	{
		Fentera.InputManager.Instance.ClearCurrentButtonPress();
	}

	private void SetBindType(UserInputControl a_control)
	{
		bool useControllerControl = (a_control.Method == UserInputControl.ControlMethod.Controller);

		// Controller rebinds listen to controllers only, and every other method listens to keys
		// and mouse buttons only.
		Fentera.InputManager.Instance.CombatActionSet.ListenOptions.IncludeControllers = useControllerControl;
		Fentera.InputManager.Instance.CombatActionSet.ListenOptions.IncludeKeys = !useControllerControl;
		Fentera.InputManager.Instance.CombatActionSet.ListenOptions.IncludeMouseButtons = !useControllerControl;
	}

	private void HandleOnStartRebind(UserInputControl a_control)
	{
		UnityEngine.Debug.Log("Start Rebind");

		SetBindType(a_control);
		StartBinding();
		a_control.Action.ListenForBinding();
	}

	/// <summary>
	/// Returning true lets the listen continue so that OnBindAdded follows; returning false means
	/// the binding was refused or already applied here.
	/// </summary>
	private bool OnBindFound(PlayerAction a_action, BindingSource a_bindingSource)
	{
		// check for valid
		UnityEngine.Debug.Log("Bind Found");

		if (!IsAllowedSource(a_bindingSource))
		{
			UnityEngine.Debug.Log("Invalid Button");
			m_rebindableControls[a_action].RejectBind();
			StopBinding();
			return false;
		}

		// check for duplicates, and remove
		PlayerAction duplicateAction = FindDuplicate(a_action, a_bindingSource);

		if (duplicateAction != null)
		{
			UnityEngine.Debug.Log("Duplicate Button");

			UserInputControl duplicateControl = m_rebindableControls[duplicateAction];
			UserInputControl bindingControl = m_rebindableControls[a_action];

			// find the type to replace
			BindingSourceType replaceBindType = a_bindingSource.BindingSourceType;

			// remove the new one
			duplicateControl.Action.FindAndRemoveBinding(a_bindingSource);

			// find the binding to replace
			BindingSource relaceBind = bindingControl.GetSourceOfType(replaceBindType);
			// A move happens when the rebinding control already holds a binding of the same source
			// type, which then goes to the other action.
			bool doMove = relaceBind != null && relaceBind.BindingSourceType == a_bindingSource.BindingSourceType;
			// if not binding to replace - is mouse key etc, default to first
			if (relaceBind == null && !doMove && duplicateControl.Action.Bindings.Count <= 1)
			{
				doMove = true;
				relaceBind = bindingControl.BindSource;
			}
			// do move - add it to the duplicate control, remove from existing
			if (doMove)
			{
				bindingControl.Action.FindAndRemoveBinding(relaceBind);
				duplicateControl.Action.AddBinding(relaceBind);
			}

			// add the new binding
			bindingControl.Action.AddBinding(a_bindingSource);

			// do the both accept or reject
			if (doMove)
			{
				duplicateControl.AcceptBind(relaceBind);
			}
			else
			{
				duplicateControl.Refresh();
			}
			bindingControl.AcceptBind(a_bindingSource);

			// stop binding
			StopBinding();

			// Save
			SaveControls();

			// False here because the new binding was already added above.
			return false;
		}

		return true;
	}
					
	public bool IsAllowedSource(BindingSource a_source)
	{
		// Each blocked entry is compared to the source with ==.
		for (int i = 0; i < INVALID_SOURCES.Length; i++)
		{
			if (INVALID_SOURCES[i] == a_source)
			{
				return false;
			}
		}

		return true;
	}

	private void OnBindAdded(PlayerAction a_action, BindingSource a_bindingSource)
	{
		UnityEngine.Debug.Log("Bind added");
		// Throws KeyNotFoundException if the action was never added through AddAction.
		m_rebindableControls[a_action].AcceptBind(a_bindingSource);
		SaveControls();
		StopBinding();
	}

	private void OnBindRejected(PlayerAction a_action, BindingSource a_bindingSource, BindingSourceRejectionType a_rejectionReason)
	{
		UnityEngine.Debug.Log("Bind Rejected : " + a_rejectionReason.ToString());
		m_rebindableControls[a_action].RejectBind();
		StopBinding();
	}

	private PlayerAction FindDuplicate(PlayerAction a_fromAction, BindingSource a_bindingSource)
	{
		// find
		foreach (KeyValuePair<PlayerAction, UserInputControl> pair in m_rebindableControls)
		{
			// Returns the first other registered action whose control matches the source, skipping
			// the action being rebound.
			if (pair.Key!=a_fromAction && pair.Value.MatchesSource(a_bindingSource))
			{
				return pair.Key;
			}
		}

		return null;
	}

	Dictionary<PlayerAction, UserInputControl> m_rebindableControls = new Dictionary<PlayerAction, UserInputControl>();

	bool m_isListening;

	/// <summary>
	/// Escape and the listed controller menu buttons are refused as bindings for every action.
	/// </summary>
	static BindingSource[] INVALID_SOURCES = 
	{
		new KeyBindingSource(Key.Escape),
		new DeviceBindingSource (InputControlType.Start),
		new DeviceBindingSource (InputControlType.Menu),
		new DeviceBindingSource (InputControlType.Plus),
		new DeviceBindingSource (InputControlType.LeftSL),
		new DeviceBindingSource (InputControlType.LeftSR),
		new DeviceBindingSource (InputControlType.RightSL),
		new DeviceBindingSource (InputControlType.RightSR)
	};
	

	public static string[] INVALID_KB_ACTIONS =
	{
		"DPadUp",
		"DPadDown",
		"DPadLeft",
		"DPadRight"
	};

	public static string[] INVALID_CONTROL_ACTIONS =
	{
		"DPadUp",
		"DPadDown",
		"DPadLeft",
		"DPadRight",
		"Up",
		"Down",
		"Left",
		"Right",
		"OrbitUp",
		"OrbitDown",
		"OrbitLeft",
		"OrbitRight",
		"KBMRun"
	};
	
	public static bool REQUIRES_SAVE;
}
