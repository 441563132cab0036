/*
 * Reports whether a running action may be left for another. With m_from set, only that action is
 * checked and it must be running and an IActionTransition. Otherwise it uses the actor's running
 * IActionTransition, failing if that is the action owning this condition. It passes when the
 * transition is open or, with m_checkPointOfNoReturn, while the point of no return is not yet
 * reached.
 */
using UnityEngine;

public class ConditionTransition : Condition {

  [SerializeField]
  private Fentera.Action m_from = null;
  [SerializeField]
  private bool m_checkPointOfNoReturn = false;

  public override bool Check() {
    if (!object.ReferenceEquals(m_from, null)) {
      if (!m_from.IsRunning) {
        return false;
      }
      IActionTransition transition = m_from as IActionTransition;
      if (transition == null) {
        return false;
      }
      return transition.CanTransition || (m_checkPointOfNoReturn && !transition.HasReachedPointOfNoReturn);
    }
    
    Fentera.Action action = BehaviourUtils.GetAction(this);
    if (object.ReferenceEquals(action, null)) {
      return false;
    }
    
    Actor actor = action.Actor;
    if (object.ReferenceEquals(actor, null)) {
      return false;
    }
    
    IActionTransition actorTransition = actor.GetRunningAction<IActionTransition>();
    if (object.ReferenceEquals(actorTransition, null)) {
      return false;
    }

    // Keeps the owning action from matching itself.
    if (object.ReferenceEquals(actorTransition, action)) {
      return false;
    }

    return actorTransition.CanTransition || (m_checkPointOfNoReturn && !actorTransition.HasReachedPointOfNoReturn);
  }
}
