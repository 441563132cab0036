/*
 * Maps the configured idle state to a test of Game's active state.
 */
using UnityEngine;

public class ConditionVoiceIdle : Condition {

  public enum State {
    Attract,
    ChallengeMap,
    DeckBuilder,
    Play,
  }

  [SerializeField]
  private State m_state = State.Attract;

  public override bool Check() {
    switch (m_state) {
    case State.Attract:
      return CheckAttract();
    case State.ChallengeMap:
      return CheckChallengeMap();
    case State.DeckBuilder:
      return CheckDeckBuilder();
    case State.Play:
      return CheckPlay();
    default:
      throw new System.NotSupportedException();
    }
  }

  private bool CheckAttract() {
    return Game.Instance.ActiveGameState is GameState_Attract;
  }

  /// <summary>
  /// ChallengeMap and DeckBuilder share GameState_ChallengeMap and split on whether DeckBuilder is
  /// active, so at most one of them passes at once.
  /// </summary>
  private bool CheckChallengeMap() {
    return Game.Instance.ActiveGameState is GameState_ChallengeMap && !CheckDeckBuilder();
  }

  private bool CheckDeckBuilder() {
    return (Game.Instance.ActiveGameState is GameState_ChallengeMap) && DeckBuilder.Instance.IsActive;
  }

  private bool CheckPlay() {
    return Game.Instance.ActiveGameState is GameState_Map;
  }
}
