/*
 * Passes when the targetable resolved from m_context belongs to m_team; with no targetable it
 * fails.
 */
using UnityEngine;

public class ConditionTeam : Condition {

  [SerializeField]
  private BehaviourUtils.Context m_context;
  [SerializeField]
  private TeamType m_team;

  public override bool Check() {
    Targetable targetable = BehaviourUtils.GetContextTargetable(this, m_context);
    if (object.ReferenceEquals(targetable, null)) {
      return false;
    }
    return targetable.Team == m_team;
  }
}
