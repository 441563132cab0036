using System.Collections;
using UnityEngine;

// The challenge map: the player picks a section of its menu (UIChallengeMapMenu), then a challenge (ChallengeMap), and
// goes on to the deck builder.
// Its camera is removed on leaving, unless the state that follows keeps it (DeckBuilderState_StartGame
// goes straight on into the challenge's setup).
public class GameState_ChallengeMap : GameState
{
	/// <summary>
	/// This is static so the following state can clear it before this state's OnExit runs. It is
	/// set back to true on every entry.
	/// </summary>
	public static bool RemoveCameraOnExit = true;

	[SerializeField] private Menu m_challengeMapMenu;

	protected override void OnEnter()
	{
		RemoveCameraOnExit = true;
		// The handler is added on entry and removed in OnExit, so repeated visits never subscribe
		// it twice.
		ChallengeMap.Instance.OnReturnFromDeckbuilder += OnReturnFromDeckbuilder;

		StartCoroutine(Startup());
	}

	protected override void OnExit()
	{
		ChallengeMap.Instance.OnReturnFromDeckbuilder -= OnReturnFromDeckbuilder;
		MenuManager.Instance.Pop(m_challengeMapMenu.Priority);

		if (RemoveCameraOnExit)
		{
			CardCamera.Instance.RemoveAll();
		}
	}

	private IEnumerator Startup()
	{
		while (!MenuManager.Instance.Push(m_challengeMapMenu))
		{
			yield return null;
		}

		// The menu (awake once pushed) lists its sections and takes the selection from the state before (locked or
		// blocked); the section the player picks (or the one shown before a run) shows its challenges on the map, after
		// the unlocks of the run just done
		UIChallengeMapMenu menu = UIChallengeMapMenu.Instance;
		menu.Init();
		menu.SetPrevRun(ProfileManager.Instance.Profile.LastChallengeResult);
		menu.ResumeSelection();
		menu.RefreshCurrentSection();

		// With no section shown yet, the nav has no tab to hover: once the nav has started (it makes its tabs as the map
		// is updated), the sections' grid takes the selection, and a pad hovers its default (the first section)
		yield return null;
		// The grid takes the selection only if nothing holds it after that frame. An existing
		// selection is kept.
		if (menu.SelectableGroup.Selection.ControllerNavObject == null)
		{
			UISelection.TrySetGroup(menu.GridSelectableGroup);
		}
	}

	// Back from the deck builder (cancelled): the menu takes the selection again, its pins and sections answer
	private void OnReturnFromDeckbuilder()
	{
		UIChallengeMapMenu.Instance.ResumeSelection();
	}
}
