/*
 * Runs an actor's snared state. Begin checks the durations, locks the controller's Snared record,
 * shows a struggle hint or a warning depending on the player's struggle input setting, resets the
 * struggle counters and turns the actor toward the camera. Each Process call turns stick movement
 * or mash-button presses into left/right wiggles and counts each change of direction as a
 * struggle. It also drives the wiggle animator float from the recent input rate and adds to the
 * accumulated struggle time. CheckDisabledConditions reports the snare active until that time
 * reaches m_minDuration, and both completion paths unlock Snared through OnSnareCompleting.
 */
using UnityEngine;
using Fentera;
using Fentera.Cameras;
using Fentera.Settings;
using Fentera.Settings.Models;

public class ActionSnared : ActionDisabled
{
	/// <summary>
	/// Hashed once so the animator calls use the integer id.
	/// </summary>
	private static int SnareWiggleDirId = UnityEngine.Animator.StringToHash("SnareWiggleDir");

	[SerializeField]
	private float						m_minDuration			= 3.0f;

	[SerializeField]
	private float						m_maxDuration			= 6.0f;

	[SerializeField]
	private float						m_inputsPerSecond		= 4.0f;

	[SerializeField]
	private float						m_minInputDelta			= 0.3f;

	[SerializeField]
	private string						m_startShakeEffect;

	[SerializeField]
	private string						m_breakFreeShakeEffect;

	[SerializeField]
	private InputButton					m_mashInputButton		= InputButton.Counter;

	[SerializeField]
	private float						m_mashStrength			= 1.0f;

	[SerializeField]
	private float						m_animWiggleSmoothTime	= 0.2f;

	private Vector2						m_inputDirection		= Vector2.zero;
	private Vector2						m_lastInputAxis			= Vector2.zero;
	private float[]						m_inputs				= null;
	private float						m_animVarWiggleDir		= 0.0f;
	private float						m_lastWiggleDirection	= 0.0f;
	private float						m_snareStartedRealTime	= 0.0f;
	private float						m_lastStruggle			= 0.0f;
	private float						m_numStruggles			= 0.0f;
	/// <summary>
	/// Begin overwrites this with 1 / m_inputsPerSecond. With 4 inputs per second, a struggle
	/// counts as recent for 0.25 s.
	/// </summary>
	private float						m_struggleDecay			= 0.4f;
	/// <summary>
	/// Set in Begin to minDuration / maxDuration. With 3 and 6 this is 0.5, so idle struggle time
	/// grows at half rate and needs 6 s to reach 3, against 3 s at the full 1.0 tier.
	/// </summary>
	private float						m_minStruggleMultiplier	= 0.0f;
	private float						m_struggleTime			= 0.0f;
	private float						m_mashDirection			= 1.0f;
	private PlayerController.WarningIndicator 
										m_snaredWarning			= new PlayerController.WarningIndicator(PlayerController.WarningIndicator.WarningLevel.Affected, 1, "warning_snared_start", "warning_snared_stop");

	private float						m_animWiggle			= 0.0f;
	private float						m_animWiggleVelocity	= 0.0f;

	private bool						m_completing			= false;

	private ControlSettings.StruggleInputMethod m_snareIndicatorMethod;

	public float					MaxWaggleProgress
	{
		get
		{
			// Seconds since the last struggle divided by the decay window, so values of 1 or more
			// mean the window has lapsed. Before any struggle, m_lastStruggle is 0, so the value
			// is large.
			return (Time.realtimeSinceStartup - m_lastStruggle) / Mathf.Max(0.001f, m_struggleDecay);
		}
	}

	public float MaxWaggleTime
	{
		get
		{
			return m_struggleDecay;
		}
	}

	public float					StruggleProgress
	{
		get
		{
			// Reaches 1 at the point where CheckDisabledConditions turns false.
			return m_struggleTime / m_minDuration;
		}
	}

	public float StruggleTime
	{
		get
		{
			// Returns the short duration while a struggle is within the decay window, and the long
			// one otherwise.
			return (m_lastStruggle + m_struggleDecay > Time.realtimeSinceStartup) ? (m_minDuration) : m_maxDuration;
		}
	}


	public bool					SnareActive
	{
		get
		{
			return CheckDisabledConditions();
		}
	}

	public float					NumStruggles
	{
		get
		{
			return m_numStruggles;
		}
	}

	/// <summary>
	/// Receives input (only left/right used) from the player
	/// </summary>
	public Vector2					Input
	{
		get
		{
			return m_inputDirection;
		}
		set
		{
			m_inputDirection = value;
		}
	}

	public override bool Begin()
	{
		if(!base.Begin())
		{
			return false;
		}

		// Both values must be positive, because Begin divides maxDuration by minDuration and
		// StruggleProgress divides by minDuration.
		if(m_maxDuration <= 0.0f || m_minDuration <= 0.0f)
		{
			Debug.LogError("ActionSnared->Begin() on " + DebugUtils.GetGameObjectPathAndName(gameObject, this) + " - maxDuration and minDuration have to be greater than 0! m_maxDuration(" + m_maxDuration + "), m_minDuration(" + m_minDuration + ")");
			return false;
		}

		m_completing = false;

		Animator.SetGlobalSpeed(1);

		m_numStruggles						= 0;
		DoScreenShake(m_startShakeEffect);
		m_snareStartedRealTime				= Time.realtimeSinceStartup;

		Controller ctrl = Controller;
		// Only an existing Snared value is replaced, with a locked, zero-duration record.
		if(ctrl.Snared.HasValue)
		{
			ctrl.Snared = new Disabled()
			{
				Time						= Time.time,
				Duration					= 0,
				Locked						= true
			};
		}

		PlayerController playerCtrl = ctrl as PlayerController;
		if(playerCtrl != null)
		{
			m_snareIndicatorMethod = SettingsManager.Instance.ControlSettings.CombatStruggleMethod;
			// Stored so that OnSnareCompleting removes the same hint or warning that was added
			// here.
			switch(m_snareIndicatorMethod)
			{
				case ControlSettings.StruggleInputMethod.ButtonMash: 
					Transform t = playerCtrl.Model.FindAttachNode("snare");
                    InputHintsUI.Hint(InputHintsUI.HintType.Struggle, t, t, m_maxDuration); 
					break;
				case ControlSettings.StruggleInputMethod.StickWaggle: playerCtrl.AddWarningIndicator(m_snaredWarning); break;
			}
		}

		m_struggleDecay				= 1.0f / Mathf.Max(0.001f, m_inputsPerSecond);

		m_animWiggle				= 0;
		Animator.SetFloat(SnareWiggleDirId, 0.0f);
		m_lastStruggle				= 0;
		m_struggleTime				= 0;
		m_lastWiggleDirection		= 0;
		m_minStruggleMultiplier		= 1.0f / (m_maxDuration / m_minDuration);
		m_mashDirection				= 1.0f;
		// Holds the timestamps of recent struggles, newest first. With 4.0 inputs per second it
		// has 4 slots.
		m_inputs					= new float[Mathf.CeilToInt(m_inputsPerSecond)];

		// set face position
		float cameraY = PlayerCamera.Instance.transform.eulerAngles.y;
		float yDiff = Mathf.Abs(cameraY - Actor.transform.eulerAngles.y);

		Vector3 t1 = Actor.transform.eulerAngles;
		Vector3 t2 = PlayerCamera.Instance.transform.eulerAngles;

		// prevent flipping
		t2.x = 0;
		t2.z = 0;
		// If the actor and camera face within 90 degrees of each other, the camera yaw is kept.
		// Above 270 the actor yaw is shifted by 360 so the lerp takes the short way: actor 350 and
		// camera 10 give -10 and lerp to 6. Otherwise the target is flipped 180 so the actor faces
		// the camera.
		if(yDiff < 90 || yDiff > 270)
		{
			if(yDiff > 270)
			{
				t1.y += (cameraY > t1.y) ? 360 : -360;
			}
		}
		else
		{
			t2.y = (t2.y + 180) % 360;
		}

		// The actor's own pitch and roll keep 20% weight, since only the target's were zeroed.
		Actor.transform.localRotation = Quaternion.Euler(Vector3.Lerp(t1, t2, 0.8f));

		return true;
	}

	private void DoScreenShake(string a_shakeEffect)
	{
		if(!string.IsNullOrEmpty(a_shakeEffect))
		{
			PlayerCamera c = PlayerCamera.Instance;
			c.EffectSet.Trigger(a_shakeEffect, c.Model);
		}
	}

	public override bool Process()
	{
		if(!base.Process())
		{
			return false;
		}

		// Once completing, pending mash presses keep being cleared and no struggles are counted.
		if(m_completing)
		{
			InputManager.Instance.ClearButtonPressed(m_mashInputButton);
			return true;
		}

		Vector2 lastInput = Input;

		Vector2 input = InputManager.Instance.GetAxis(InputAxis.Move);
		// Input is only overwritten above this dead zone, so a released stick leaves the last
		// direction in place.
		if(Mathf.Abs(input.x) > 0.02f)
		{
			Input = input;
		}

		// mash button
		float				lastMashPressed		= InputManager.Instance.GetTimeSinceButtonPressed(m_mashInputButton);
		// A press within 0.5 s adds 2 * strength * direction to the previous x, clamps to ±1 and
		// reverses at the bound. With strength 1 and x at 0, the presses go to 1 and then -1, so
		// each press alternates sides.
		if(lastMashPressed < 0.5f)
		{
			InputManager.Instance.ClearButtonPressed(m_mashInputButton);
			float					axis		= lastInput.x + (2.0f * m_mashStrength * m_mashDirection);
			if(axis >= 1.0f)
			{
				axis				= 1.0f;
				m_mashDirection		= - 1.0f;
			}
			else if(axis <= -1.0f)
			{
				axis				= -1.0f;
				m_mashDirection		= 1.0f;
			}
			Input					= new Vector2(axis, 0.0f);
		}

		input = Input; // if mashing, the input has changed
		if(Mathf.Abs(input.x) > 0.02f || Mathf.Abs(input.y) > 0.02f)
		{
			float				xDiff		= input.x - m_lastInputAxis.x;
			float				yDiff		= input.y - m_lastInputAxis.y;
			// A movement counts only if the axis has moved at least m_minInputDelta from the last
			// accepted axis.
			if(xDiff * xDiff + yDiff * yDiff >= m_minInputDelta * m_minInputDelta)
			{
				// Rightward is 1 and leftward is 0. Because m_lastWiggleDirection starts at 0, the
				// first rightward move counts and a first leftward move does not.
				float				newDirection= ((input.x - m_lastInputAxis.x) >= 0.0f) ? 1.0f : 0.0f;
				m_lastInputAxis					= input;
				if(m_lastWiggleDirection != newDirection)
				{
					m_numStruggles++;
					m_lastStruggle				= Time.realtimeSinceStartup;
					m_lastWiggleDirection		= newDirection;

					PushInput();
				}
			}
		}

		float currentInputRate					= CalculateInputRate();
		
		m_animWiggle							= Mathf.SmoothDamp(m_animWiggle, currentInputRate, ref m_animWiggleVelocity, m_animWiggleSmoothTime);

		SetAnimatorVariableSnareWiggleDir(Animator, m_animWiggle);

		// calculate struggle progress
		float				fStruggle			= m_minStruggleMultiplier;
		// Outside the decay window, struggle time grows only at the minimum multiplier.
		if(m_lastStruggle + m_struggleDecay > Time.realtimeSinceStartup)
		{
			fStruggle							= GetStruggleFromInputs();
		}

		PlayerController pc						= Controller as PlayerController;
		if(pc != null)
		{
			fStruggle				*= (float)pc.SnareStruggleStrengthMultiplier;
		}

		// Uses scaled deltaTime, while the rate and window checks use real time.
		m_struggleTime							+= fStruggle * Time.deltaTime;

		return true;
	}


	private float GetStruggleFromInputs()
	{
		// The average is taken over the whole snare, not just recent input. For example, 10
		// struggles in 2 s is 5 per second, which gives 0.85.
		float time = ( Time.realtimeSinceStartup - m_snareStartedRealTime );
		float strugglesPerSec				= m_numStruggles / time;
		
		// these magic numbers are here because earlier design was flawed- this is a fix to existing framework
		// struggle required is static, spamming has less effect earlier on
		if (strugglesPerSec <= 3.5f)
		{
			return 0.4f;
		}
		if (strugglesPerSec <= 4.9f)
		{
			return 0.6f;
		}
		if (strugglesPerSec <= 6.3f)
		{
			return 0.85f;
		}
		if (strugglesPerSec <= 9.8f)
		{
			return 0.95f;
		}


		return 1.0f;
	}

	public override void Complete()
	{
		m_completing = false;

		// OnCompleting has already run OnSnareCompleting when IsCompleting is set, so it is only
		// called here otherwise.
		if(!IsCompleting)
		{
			OnSnareCompleting();
		}
		Animator.SetGlobalSpeed(1);
		base.Complete();
	}

	protected override void OnCompleting()
	{
		base.OnCompleting();
		m_completing = true;
		DoScreenShake(m_breakFreeShakeEffect);
		OnSnareCompleting();

		Animator.SetGlobalSpeed(1);
	}

	private void OnSnareCompleting()
	{
		Controller ctrl				= Controller;
		ctrl.Snared					= new Disabled()
		{
			Time					= Time.time - 0.1f,
			Duration				= 0,
			Locked					= false
		};
		ctrl.TriggerKeyEvent("snare_break");
		PlayerController playerCtrl = ctrl as PlayerController;
		if(playerCtrl != null)
		{
			switch(m_snareIndicatorMethod)
			{
				case ControlSettings.StruggleInputMethod.ButtonMash:  InputHintsUI.StopHint(InputHintsUI.HintType.Struggle); break;
				case ControlSettings.StruggleInputMethod.StickWaggle: playerCtrl.RemoveWarningIndicator(m_snaredWarning); break;
			}
		}
	}

	private void SetAnimatorVariableSnareWiggleDir(AnimatorProxy a_animator, float a_value)
	{
		// The animator is only updated when the value changes.
		if(m_animVarWiggleDir != a_value)
		{
			m_animVarWiggleDir		= a_value;
			a_animator.SetFloat(SnareWiggleDirId, a_value);
		}
	}

	private void PushInput()
	{
		// Shifts every entry one slot older, dropping the oldest, and writes the newest at index
		// 0.
		for(int i=m_inputs.Length - 1; i > 0; i--)
		{
			m_inputs[i]			= m_inputs[i-1];
		}
		m_inputs[0]				= Time.realtimeSinceStartup;
	}

	private float CalculateInputRate()
	{
		float				lastValidInput		= Time.realtimeSinceStartup - 1.0f;
		int					inputCount			= 0;
		// Because the array is newest-first, counting stops at the first timestamp older than one
		// second. With 4 slots and 3 recent entries, the rate is 0.75.
		while(inputCount < m_inputs.Length)
		{
			if(m_inputs[inputCount] < lastValidInput)
			{
				break;
			}
			++inputCount;
		}
		return (float)inputCount / (float)m_inputs.Length;
	}

	/// <summary>
	/// Overridden from ActionDisabled: the snare stays active while the struggle time is below the min duration and the controller is still snared
	/// </summary>
	protected override bool CheckDisabledConditions()
	{
		return (m_struggleTime < m_minDuration) && Controller.IsSnared(0);
	}
}
