/*
 * Passes while the assigned ActionCounter runs and either allows transition or has
 * CounterMode.None; with no counter assigned it fails.
 */
using UnityEngine;

public class ConditionTransitionCounter : Condition {

  [SerializeField]
  private ActionCounter m_from = null;

  public override bool Check() {
    if (!object.ReferenceEquals(m_from, null)) {
      if (!m_from.IsRunning) {
        return false;
      }
      return m_from.CanTransition || m_from.Mode == CounterMode.None;
    }

    return false;
  }
}
