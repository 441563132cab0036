using System.Collections;
using UnityEngine;

// The challenge map: the player picks a challenge there (ChallengeMap) and goes on to the deck builder.
// Its camera is removed on leaving, unless the state that follows keeps it (DeckBuilderState_StartGame
// goes straight on into the challenge's setup).
public class GameState_ChallengeMap : GameState
{
	public static bool RemoveCameraOnExit = true;

	[SerializeField] private Menu m_challengeMapMenu;

	protected override void OnEnter()
	{
		RemoveCameraOnExit = true;

		StartCoroutine(Startup());
	}

	protected override void OnExit()
	{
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
	}
}
