/*
 * Passes when a targetable in CombatManager's list shares the acting AI's current target and
 * passes every CombatFilter found under the filter root. Check walks from the owning action to its
 * targetable and AI controller, then scans the list and returns on the first match.
 */
using UnityEngine;
using System.Linq;

public class ConditionTargetableExists : Condition {

  [SerializeField]
  private Transform m_filters = null;
  private CombatFilter[] m_cachedFilters = null;
  /// <summary>
  /// Built on first access from m_filters, or this transform when unset; filters added later are
  /// not picked up.
  /// </summary>
  private CombatFilter[] Filters {
    get {
      if (m_cachedFilters == null) {
        m_cachedFilters = ObjectUtils.GetChildren<CombatFilter>(m_filters != null ? m_filters : transform).ToArray();
      }
      return m_cachedFilters;
    }
  }

  public override bool Check() {
    Fentera.Action action = Owner as Fentera.Action;
    if (object.ReferenceEquals(action, null)) {
      return false;
    }

    Targetable actionTargetable = action.ActorTargetable;
    if (object.ReferenceEquals(actionTargetable, null)) {
      return false;
    }

    if (object.ReferenceEquals(actionTargetable.AIController, null)) {
      return false;
    }

    var target = actionTargetable.AIController.Target;
    var targets = CombatManager.Instance.Targets;
    // Entries with no AI controller or a different target are skipped; the acting targetable
    // itself is not excluded.
    for (int i = 0; i < targets.Count; ++i) {
      var targetable = targets[i];
      if (object.ReferenceEquals(targetable.AIController, null) ||
          !object.ReferenceEquals(target, targetable.AIController.Target)) {
        continue;
      }

      bool satisfies = true;
      // With no filters, any entry sharing the target passes.
      foreach (var combatFilter in Filters) {
        if (!combatFilter.DoCheck(actionTargetable, targetable)) {
          satisfies = false;
          break;
        }
      }

      if (!satisfies) {
        continue;
      }

      return true;
    }

    return false;
  }
}
