/*
 * Passes while the target context's controller was hit within the last m_lastHitByTimeThreshold
 * seconds; a missing controller fails.
 */
using UnityEngine;

public class ConditionTauntGoblin : Condition {

  [SerializeField]
  private float m_lastHitByTimeThreshold = 0.1f;

  public override bool Check() {
    Controller ctrlr = BehaviourUtils.GetContextController(this, BehaviourUtils.Context.Target);
    if (object.ReferenceEquals(ctrlr, null)) {
      return false;
    }
    if (Time.time - ctrlr.LastHitByTime > m_lastHitByTimeThreshold) {
      return false;
    }
    return true;
  }
}
