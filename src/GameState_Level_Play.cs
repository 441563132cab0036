using UnityEngine;

public class GameState_Level_Play : GameState
{
	[SerializeField] private Menu m_playMenu;

	public Menu PlayMenu
	{
		get { return m_playMenu; }
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
	}

	protected override void OnEnter()
	{
		// Re-enabled in OnExit.
		UIInputManager.DisableCursor = true;

		// Make the default menu be the play menu, because
		// we dont 'push' any other menu on top of this
		if (!Game.IsDevRun)
		{
			MenuManager.Instance.Push(m_playMenu);
		}

		// Restores time scale only if the menu manager is absent or not paused.
		if (MenuManager.Instance == null || !MenuManager.Instance.Paused)
		{
			Time.timeScale = Game.Instance.TimeScale;
		}

		CheckIfApprenticeMode();
	}

	/// <summary>
	/// Only ever turns apprentice combat on. It is not cleared here when the setting is off.
	/// </summary>
	private void CheckIfApprenticeMode()
	{
		if((Fentera.Settings.SettingsManager.Instance != null) && (Player.Instance != null))
		{
			if(Fentera.Settings.SettingsManager.Instance.GeneralSettings.ApprenticeMode)
			{
				Player.Instance.ApprenticeCombat = true;
			}
		}
	}

	protected override void OnExit()
	{
		UIInputManager.DisableCursor = false; //restore control for intro

		if (!Game.IsDevRun)
		{
			MenuManager.Instance.Pop(MenuManager.StackPriority.Primary);
		}
	}
}
