/*
 * Passes when LevelManager has a current level flagged IsTrapLevel; a missing manager or level
 * fails.
 */
using UnityEngine;

public class ConditionTrapLevel : Condition {
  public override bool Check() {
    if (LevelManager.Instance == null || LevelManager.Instance.CurrentLevel == null) {
      return false;
    }
    return LevelManager.Instance.CurrentLevel.IsTrapLevel;
  }
}
