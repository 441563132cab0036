/*
 * Keeps at most one input hint on screen, reached through static methods that do nothing when no
 * instance exists. ShowHint decides whether a request may replace the current hint, using
 * inspector priorities, type rules, the tutorial setting and a list of timed indicators. It then
 * activates the matching button and records its end time and targets. Update hides the hint when
 * its time runs out or StopHint has flagged it; otherwise it keeps a target-following button
 * placed over its targets. Device class changes are passed to the active button so its icons
 * switch.
 */
using System;
using System.Collections.Generic;
using Fentera;
using InControl;
using UnityEngine;
using InputManager = Fentera.InputManager;

public class InputHintsUI : MonoBehaviour
{
	[SerializeField]
	private InputHintButton m_proneFinisher;

	[SerializeField]
	private InputHintButton m_armorBreak;

	[SerializeField]
	private InputHintButton m_evade;

	[SerializeField]
	private InputHintButton m_defend;

	[SerializeField]
	private InputHintButton m_weaponAbility;

	[SerializeField]
	private InputHintButton m_artifactThrow;

	[SerializeField]
	private InputHintButton m_companionRevive;

	[SerializeField]
	private InputHintButton m_companionSpecialAbility;

	[SerializeField]
	private InputHintButton m_struggle;

	[SerializeField]
	private InputHintsUI.HintPriority[] m_priorities;

	public static InputHintsUI Instance;

	private InputHintsUI.HintType m_activeHintType;

	private InputHintButton m_activeHint;

	private bool m_stopHint;

	private bool m_showHint;

	private float m_hintEndTime;

	private Transform m_hintTargetParry;

	private Transform m_hintTargetHead;

	private bool m_hideTutorialHints;

	private List<Transform> m_activeTransforms = new List<Transform>(8);

	private List<InputHintsUI.HintTime> m_activeIndicators = new List<InputHintsUI.HintTime>(8);

	private Camera UICamera
	{
		get
		{
			return UI2D.Instance.UICamera.cachedCamera;
		}
	}

	/// <summary>
	/// Sets the singleton and starts with every hint button hidden. The device-change subscription
	/// made here is removed in OnDestroy.
	/// </summary>
	private void Awake()
	{
		InputHintsUI.Instance = this;
		this.m_proneFinisher.gameObject.SetActive(false);
		this.m_armorBreak.gameObject.SetActive(false);
		this.m_evade.gameObject.SetActive(false);
		this.m_defend.gameObject.SetActive(false);
		this.m_weaponAbility.gameObject.SetActive(false);
		this.m_artifactThrow.gameObject.SetActive(false);
		this.m_companionRevive.gameObject.SetActive(false);
		this.m_companionSpecialAbility.gameObject.SetActive(false);
		this.m_struggle.gameObject.SetActive(false);
		InputManager.OnInputDeviceClassChanged = (InputManager.InputDeviceClassDelegate)Delegate.Combine(InputManager.OnInputDeviceClassChanged, new InputManager.InputDeviceClassDelegate(this.OnInputChanged));
	}

	private void OnDestroy()
	{
		InputHintsUI.Instance = null;
		// Delegate.Remove matches by target and method, so this new delegate removes the one added
		// in Awake.
		InputManager.OnInputDeviceClassChanged = (InputManager.InputDeviceClassDelegate)Delegate.Remove(InputManager.OnInputDeviceClassChanged, new InputManager.InputDeviceClassDelegate(this.OnInputChanged));
	}

	public static void Hint(InputHintsUI.HintType a_hintType, Transform a_parry, Transform a_head, float a_duration = 3f)
	{
		if (InputHintsUI.Instance == null)
		{
			return;
		}
		InputHintsUI.Instance.ShowHint(a_hintType, a_parry, a_head, a_duration);
	}

	public static void StartIndicating(InputHintsUI.HintType a_hintType)
	{
		if (InputHintsUI.Instance == null)
		{
			return;
		}
		InputHintsUI.Instance.AddIndicator(a_hintType);
	}

	public static void StopIndicating(InputHintsUI.HintType a_hintType)
	{
		if (InputHintsUI.Instance == null)
		{
			return;
		}
		InputHintsUI.Instance.RemoveIndicator(a_hintType);
	}

	public void AddIndicator(InputHintsUI.HintType a_hintType)
	{
		// Each indicator lives 5 seconds unless removed, and expired entries are pruned only
		// inside ShowHint. Duplicate types are allowed, and RemoveIndicator drops one entry per
		// call.
		this.m_activeIndicators.Add(new InputHintsUI.HintTime
		{
			type = a_hintType,
			time = Time.time + 5f
		});
		// These are the hint types that ShowHint refuses while indicators exist, so a visible one
		// is hidden at once.
		switch (this.m_activeHintType)
		{
		case InputHintsUI.HintType.ArmorBreak:
		case InputHintsUI.HintType.ProneFinisher:
		case InputHintsUI.HintType.WeaponAbility:
		case InputHintsUI.HintType.CompanionRevive:
		case InputHintsUI.HintType.CompanionSpecialAbility:
			this.HideActiveHint();
			break;
		}
	}

	public void RemoveIndicator(InputHintsUI.HintType a_hintType)
	{
		for (int i = 0; i < this.m_activeIndicators.Count; i++)
		{
			if (this.m_activeIndicators[i].type == a_hintType)
			{
				this.m_activeIndicators.RemoveAt(i);
				return;
			}
		}
	}

	/// <summary>
	/// The first matching entry wins, and a type missing from m_priorities counts as 0.
	/// </summary>
	private int GetPriority(InputHintsUI.HintType a_hintType)
	{
		foreach (InputHintsUI.HintPriority hintPriority in this.m_priorities)
		{
			if (hintPriority.type == a_hintType)
			{
				return hintPriority.priority;
			}
		}
		return 0;
	}

	private void ShowHint(InputHintsUI.HintType a_hintType, Transform a_parry, Transform a_head, float a_duration)
	{
		// A hint cannot show while this object is inactive, and any old hint is cleared.
		if (!base.gameObject.activeInHierarchy)
		{
			this.HideActiveHint();
			return;
		}
		if (this.m_activeHint != null)
		{
			int priority = this.GetPriority(this.m_activeHintType);
			int priority2 = this.GetPriority(a_hintType);
			// Only a strictly lower priority is rejected, so an equal-priority request goes on to
			// the type rules below.
			if (priority2 < priority)
			{
				return;
			}
		}
		this.m_hideTutorialHints = (CombatEncounter.Instance == null || !CombatEncounter.Instance.ShowTutorialHints);
		// Walking backwards keeps RemoveAt from skipping the entry after a removed one.
		for (int i = this.m_activeIndicators.Count - 1; i >= 0; i--)
		{
			float now = Time.time;
			InputHintsUI.HintTime hintTime = this.m_activeIndicators[i];
			if (now > hintTime.time)
			{
				this.m_activeIndicators.RemoveAt(i);
			}
		}
		bool hasActiveIndicators = this.m_activeIndicators.Count > 0;
		// Evade and Defend are dropped when there is no combat encounter or the encounter turns
		// tutorial hints off.
		if (this.m_hideTutorialHints && (a_hintType == InputHintsUI.HintType.Evade || a_hintType == InputHintsUI.HintType.Defend))
		{
			return;
		}
		if (this.m_activeHintType != InputHintsUI.HintType.None)
		{
			if (a_hintType == this.m_activeHintType)
			{
				// Repeating the active type only extends and retargets it. At time 8 with an end
				// time of 10, a 3 second request gives max(10, 11) = 11.
				this.m_hintEndTime = Mathf.Max(this.m_hintEndTime, Time.time + a_duration);
				this.m_hintTargetParry = a_parry;
				this.m_hintTargetHead = a_head;
				return;
			}
			// Only a WeaponAbility, ProneFinisher, CompanionSpecialAbility or CompanionRevive hint
			// can be replaced by another type, and never by WeaponAbility or ProneFinisher.
			if (this.m_activeHintType != InputHintsUI.HintType.WeaponAbility && this.m_activeHintType != InputHintsUI.HintType.ProneFinisher && this.m_activeHintType != InputHintsUI.HintType.CompanionSpecialAbility && this.m_activeHintType != InputHintsUI.HintType.CompanionRevive)
			{
				return;
			}
			if (a_hintType == InputHintsUI.HintType.WeaponAbility || a_hintType == InputHintsUI.HintType.ProneFinisher)
			{
				return;
			}
		}
		// The old hint is hidden before the switch. A request rejected below for active
		// indicators, or one of an unlisted type such as Counterable, therefore still clears the
		// current hint.
		this.HideActiveHint();
		InputHintButton activeHint = null;
		switch (a_hintType)
		{
		case InputHintsUI.HintType.ArmorBreak:
			if (hasActiveIndicators)
			{
				return;
			}
			activeHint = this.m_armorBreak;
			break;
		case InputHintsUI.HintType.ProneFinisher:
			if (hasActiveIndicators)
			{
				return;
			}
			activeHint = this.m_proneFinisher;
			break;
		case InputHintsUI.HintType.Evade:
			activeHint = this.m_evade;
			break;
		case InputHintsUI.HintType.Defend:
			activeHint = this.m_defend;
			break;
		case InputHintsUI.HintType.WeaponAbility:
			if (hasActiveIndicators)
			{
				return;
			}
			activeHint = this.m_weaponAbility;
			break;
		case InputHintsUI.HintType.ArtifactThrow:
			activeHint = this.m_artifactThrow;
			break;
		case InputHintsUI.HintType.CompanionRevive:
			if (hasActiveIndicators)
			{
				return;
			}
			activeHint = this.m_companionRevive;
			break;
		case InputHintsUI.HintType.CompanionSpecialAbility:
			if (hasActiveIndicators)
			{
				return;
			}
			activeHint = this.m_companionSpecialAbility;
			break;
		case InputHintsUI.HintType.Struggle:
			activeHint = this.m_struggle;
			break;
		default:
			return;
		}
		this.m_hintTargetParry = a_parry;
		this.m_hintTargetHead = a_head;
		this.m_activeHint = activeHint;
		this.m_activeHintType = a_hintType;
		activeHint.UpdateDisplay(InputManager.ActiveDeviceClass);
		// HideActiveHint has just cleared the list, so this becomes its only entry.
		this.m_activeTransforms.Add(this.m_activeHint.transform);
		this.m_stopHint = false;
		this.m_hintEndTime = Time.time + a_duration;
		this.m_showHint = true;
		for (int j = 0; j < this.m_activeTransforms.Count; j++)
		{
			this.m_activeTransforms[j].gameObject.SetActive(true);
		}
		// Placed at once rather than waiting for the next Update.
		if (this.m_activeHint.FollowTarget)
		{
			this.UpdateHintTargetIndicator(this.m_activeHint);
		}
	}

	public static void StopHint(InputHintsUI.HintType a_hintType)
	{
		if (InputHintsUI.Instance == null)
		{
			return;
		}
		InputHintsUI.Instance.HideHint(a_hintType);
	}

	public static void StopActiveHint()
	{
		if (InputHintsUI.Instance == null)
		{
			return;
		}
		InputHintsUI.Instance.HideActiveHint();
	}

	public static bool IsActiveHint(InputHintsUI.HintType a_hintType)
	{
		return !(InputHintsUI.Instance == null) && InputHintsUI.Instance.IsActiveHintType(a_hintType);
	}

	private bool IsActiveHintType(InputHintsUI.HintType a_hintType)
	{
		return a_hintType == this.m_activeHintType;
	}

	/// <summary>
	/// Only flags the stop, and Update hides the hint on its next frame. A request for a type that
	/// is not active is ignored.
	/// </summary>
	private void HideHint(InputHintsUI.HintType a_hintType)
	{
		if (a_hintType == this.m_activeHintType)
		{
			this.m_stopHint = true;
		}
	}

	private void Update()
	{
		if (this.m_showHint)
		{
			// HideActiveHint sets m_showHint to false, so an expired or stopped hint is hidden
			// once.
			if (Time.time > this.m_hintEndTime || this.m_stopHint)
			{
				this.HideActiveHint();
			}
			else if (this.m_activeHint.FollowTarget)
			{
				this.UpdateHintTargetIndicator(this.m_activeHint);
			}
		}
	}

	private void HideActiveHint()
	{
		this.m_showHint = false;
		for (int i = 0; i < this.m_activeTransforms.Count; i++)
		{
			this.m_activeTransforms[i].gameObject.SetActive(false);
		}
		this.m_activeTransforms.Clear();
		this.m_activeHintType = InputHintsUI.HintType.None;
		this.m_activeHint = null;
		this.m_hintTargetParry = null;
		this.m_hintTargetHead = null;
	}

	private void OnInputChanged(InputDeviceClass a_deviceClass)
	{
		if (this.m_activeHint != null)
		{
			this.m_activeHint.UpdateDisplay(a_deviceClass);
		}
	}

	private void UpdateHintTargetIndicator(InputHintButton a_hintButton)
	{
		if (this.m_hintTargetHead != null && this.m_hintTargetParry != null)
		{
			// Uses the head's x and z with the parry point's height and converts that point from
			// the main camera's view into UI space. Zeroing the local z afterwards keeps the
			// button on the UI plane.
			Vector3 position = new Vector3(this.m_hintTargetHead.position.x, this.m_hintTargetParry.position.y, this.m_hintTargetHead.position.z);
			Vector3 vector = NGUIMath.WorldToLocalPoint(position, Camera.main, this.UICamera, null);
			a_hintButton.transform.position = vector;
			vector = a_hintButton.transform.localPosition;
			vector.z = 0f;
			a_hintButton.transform.localPosition = vector;
		}
		else
		{
			// Without both targets, the button sits at its parent's origin.
			a_hintButton.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// An indicator entry: its type and the Time.time after which ShowHint drops it.
	/// </summary>
	private struct HintTime
	{
		public InputHintsUI.HintType type;

		public float time;
	}

	/// <summary>
	/// Inspector entry pairing a hint type with its priority for GetPriority.
	/// </summary>
	[Serializable]
	private struct HintPriority
	{
		public InputHintsUI.HintType type;

		public int priority;
	}

	public enum HintType
	{
		None,
		ArmorBreak,
		ProneFinisher,
		Defend,
		Evade,
		WeaponAbility,
		ArtifactThrow,
		CompanionRevive,
		CompanionSpecialAbility,
		Struggle,
		Counterable,
		Uncounterable
	}
}
