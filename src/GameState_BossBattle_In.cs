// The way into a boss challenge from the challenge map (ChallengeMap, once the boss loadout is confirmed):
// the challenge is set up as any other (its card table scene, its deal, its intro); its battle comes in
// with the level (GameState_Level_In starts the BossBattleManager).
public class GameState_BossBattle_In : GameState
{
	protected override void OnEnter()
	{
		// A boss challenge has no setup of its own, so this hands straight on to the common
		// challenge setup.
		Game.Instance.SetActiveGameState<GameState_ChallengeSetup>();
	}

	protected override void OnExit()
	{
	}
}
