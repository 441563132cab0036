/*
 * Compares the context controller's WraithDrain with m_value, inclusive in both modes; a missing
 * controller fails.
 */
using UnityEngine;

public class ConditionWraithDrain : Condition {

  public enum TimerCheckType {
    LessThanEqual,
    GreaterThanEqual,
  }

  [SerializeField]
  private BehaviourUtils.Context m_context;
  [SerializeField]
  private TimerCheckType m_timerCheckType = TimerCheckType.LessThanEqual;
  /// <summary>
  /// With 3 and LessThanEqual, drains 0 to 3 pass and 4 fails.
  /// </summary>
  [SerializeField]
  private int m_value = 0;

  public override bool Check() {
    Controller controller = BehaviourUtils.GetContextController(this, m_context);
    if (object.ReferenceEquals(controller, null)) {
      return false;
    }
    
    switch (m_timerCheckType) {
    case TimerCheckType.LessThanEqual:
      return controller.WraithDrain <= m_value;
    case TimerCheckType.GreaterThanEqual:
      return controller.WraithDrain >= m_value;
    default:
      throw new System.NotSupportedException();
    }
  }
}
