/*
 * Pushes the pause menu when this state is entered and pops the primary-priority menu on exit,
 * skipping both in dev runs.
 */
using UnityEngine;

public class GameState_Level_Pause : GameState
{
	[Header("Menus")]
	[SerializeField] private Menu m_pauseMenu;

	protected override void OnEnter()
	{
		if (!Game.IsDevRun)
		{
			MenuManager.Instance.Push(m_pauseMenu);
		}
	}

	protected override void OnExit()
	{
		if (!Game.IsDevRun)
		{
			MenuManager.Instance.Pop(MenuManager.StackPriority.Primary);
		}
	}
}
