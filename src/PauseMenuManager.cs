using System.Collections;
using UnityEngine;
using Fentera;
using Fentera.Settings;

/// <summary>	Manages the pause menu. </summary>
public class PauseMenuManager : MonoBehaviour
{
	/// <summary>	A state. </summary>
	[System.Serializable]
	public class State
	{
		/// <summary> Values that represent StateName. </summary>
		public enum StateName
		{
			Pause,
			Controls_Bindings,
			Audio,
			None,
			ResetProfile,
			Graphics,
			Init,
			Credits,
			Language,

			Controls_Controller,
			Constrained_Pause,
			General,
			Controls_Console,
		}

		/// <summary> Name of the state. </summary>
		public StateName Name;

		/// <summary> The controller. </summary>
		public PauseMenuController Controller;

		/// <summary> The menu. </summary>
		public Menu Menu;

		/// <summary> The position. </summary>
		public Transform Position;

		/// <summary> The button set tween. </summary>
		private GoTween m_buttonSetTween;
		
		/// <summary> Gets the button set. </summary>
		public PauseMenuButtonSet ButtonSet { get { return Controller != null ? Controller.ButtonSet : null; } }

		/// <summary> Show or hide the button set. </summary>
		/// <param name="a_tf">			 true to tf. </param>
		/// <param name="a_duration">	 The duration. </param>
		/// <param name="a_delay">		   The delay. </param>
		public void ShowButtonSet(bool a_tf, float a_duration, float a_delay)
		{
			// Kill tween
			if (m_buttonSetTween != null)
			{
				// The previous tween is destroyed first so two tweens never drive the panel alpha
				// at once.
				m_buttonSetTween.destroy();
			}

			float alpha = a_tf ? 1.0f : 0.0f;
			// A zero or negative duration sets the alpha at once and ignores the delay.
			if (a_duration > 0.0f)
			{
				m_buttonSetTween = Go.to(
					ButtonSet.Panel,
					a_duration,
					new GoTweenConfig()
					.floatProp("alpha", alpha)
					.setDelay(a_delay)
				);
			}
			else
			{
				ButtonSet.Panel.alpha = alpha;
			}
		}
	}

	/// <summary> Values that represent states. </summary>
	public enum StateType
	{
		Closed,
		Pause,
		Settings
	}

	/// <summary> The pause menu. </summary>
	[SerializeField]
	private PauseMenu m_pauseMenu;

	/// <summary> The pause menu's state. </summary>
	private StateType m_state;

	/// <summary> True to previous disabled cursor. </summary>
	private bool m_previousDisabledCursor;

	#region Properties

	/// <summary> Gets the current state. </summary>
	public StateType CurrentState { get { return m_state; } }

	#endregion

	#region Init

	/// <summary> Start this object. </summary>
	private void Start()
	{
		UIInputManager.OnInputButton += OnInputButton;
	}

	/// <summary> Executes the 'destroy' action. </summary>
	private void OnDestroy()
	{
		UIInputManager.OnInputButton -= OnInputButton;
	}

    private void OnInputButton(InputButton a_inputButton)
    {
        // Pause presses are ignored while a binding is being captured, so the key being bound
        // neither opens nor closes the menu.
        if (InputManager.Instance.IsListeningForBinding) return;

        if (a_inputButton == InputButton.Pause)
        {
            // Opening needs a loaded profile; the cursor lock is set before the state change.
            if (m_state == StateType.Closed && ProfileManager.Instance != null && ProfileManager.Instance.IsProfileLoaded)
            {
                if (SettingsManager.Instance)
                    Cursor.lockState = SettingsManager.Instance.ControlSettings.ConfineCursorToWindow ? CursorLockMode.Confined : CursorLockMode.None;
                else
                    Cursor.lockState = CursorLockMode.None;

                SetState(StateType.Pause);
            }
            else if (m_state == StateType.Pause)
            {
                // Closing happens only while the pause menu holds priority, so a menu stacked
                // above it keeps the Pause press.
                if (MenuManager.Instance.CheckPriority((int)m_pauseMenu.Menu.Priority))
                {
                    ClosePauseMenu();
                }
            }
        }
    }

	/// <summary> Closes the pause menu. </summary>
	private void ClosePauseMenu()
	{
		StartCoroutine(DoCloseMenu());
	}

	/// <summary> Executes the close menu operation. </summary>
	/// <returns>	An IEnumerator. </returns>
	private IEnumerator DoCloseMenu()
	{
		// Waits for the menu's own close coroutine to finish before switching to Closed, so
		// m_state reads Pause for the whole close.
		yield return StartCoroutine(m_pauseMenu.DoCloseMenu());
		SetState(StateType.Closed);
	}

	/// <summary> Save on close. </summary>
	private static void SaveOnClose()
	{
		if (PauseMenuControlRebind.REQUIRES_SAVE || PauseMenuSettingsSubMenu.REQUIRES_SAVE)
		{
            ProfileManager profileManager = ProfileManager.Instance;
            if (profileManager != null && profileManager.ProfileCollection != null)
            {
                // The flags are cleared only when a save is actually started, so a close with no
                // profile collection leaves them set and a later close retries.
                PauseMenuControlRebind.REQUIRES_SAVE = false;
                PauseMenuSettingsSubMenu.REQUIRES_SAVE = false;
                profileManager.SaveAsync(false);
            }
        }
	}

	/// <summary> Determines if we can valid game state. </summary>
	/// <param name="a_gameState"> State of the game. </param>
	/// <returns>	true if valid game state, false if not. </returns>
	private bool IsValidGameState(GameState a_gameState)
	{
		return
			!(a_gameState is GameState_Level_Out) &&
			!(a_gameState is GameState_EndCredits) &&
			!(a_gameState is GameState_Init) &&
			!(a_gameState is GameState_Profile);
	}
	#endregion

	#region General
	/// <summary> Sets the state. </summary>
	/// <param name="a_state"> The state. </param>
	public void SetState(StateType a_state)
	{
		// Redundant state
		if (a_state == m_state)
		{
			return;
		}

		// Are we in a valid game state?
		if (m_state == StateType.Closed && !IsValidGameState(Game.Instance.ActiveGameState))
		{
			return;
		}

		if ((m_state == StateType.Closed && MenuManager.Instance.IsTransitioning))
		{
			return;
		}

		if (a_state == StateType.Closed)
		{
			SaveOnClose();
			UIManager.Instance.TriggerEffect("pause_close");
			UIInputManager.DisableCursor = m_previousDisabledCursor;
			MusicManager.Instance.Pop(null);
			// Pops every menu down to the pause menu's priority, not only the pause menu.
			MenuManager.Instance.PopAll(m_pauseMenu.Menu.Priority);
		}
		else if (a_state == StateType.Pause || a_state == StateType.Settings)
		{			
			// A Settings request is stored as Pause with the menu's SkipToSettings flag set, so
			// m_state and CurrentState never hold Settings.
			bool skipToSettings = a_state == StateType.Settings;
			if (skipToSettings)
			{
				a_state = StateType.Pause;
				m_pauseMenu.SkipToSettings = true;
			}

			// If the push is refused, nothing below runs and m_state keeps its old value.
			if (!MenuManager.Instance.Push(m_pauseMenu.Menu)) return;

			UIManager.Instance.TriggerEffect("pause_open");
			// Remembers the cursor flag so closing restores exactly what was in effect before
			// opening.
			m_previousDisabledCursor = UIInputManager.DisableCursor;
			UIInputManager.DisableCursor = false;
			MusicManager.Instance.Push(null);

			// Only a running level is moved to its paused state; any other active state is left as
			// it is.
			if (Game.Instance.ActiveGameState is GameState_Level_Play)
			{
				Game.Instance.SetActiveGameState<GameState_Level_Pause>();
			}
		}

		m_state = a_state;
	}

	/// <summary> Sets the state. </summary>
	/// <param name="a_stateName"> Name of the state. </param>
	public void SetState(PauseMenuManager.State.StateName a_stateName)
	{
		// Only Pause and None are mapped; every other name does nothing.
		switch (a_stateName)
		{
			case PauseMenuManager.State.StateName.Pause:
				SetState(StateType.Pause);
				break;
			case PauseMenuManager.State.StateName.None:
				SetState(StateType.Closed);
				break;
		}
	}
	#endregion
}
