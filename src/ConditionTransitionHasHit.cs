/*
 * Passes when a melee action can transition, has landed a hit, or with m_checkPointOfNoReturn has
 * not yet reached its point of no return. With m_from unset it uses the actor's running
 * ActionMelee, failing if that is the action owning this condition.
 */
using UnityEngine;

public class ConditionTransitionHasHit : Condition {

  [SerializeField]
  private ActionMelee m_from = null;
  [SerializeField]
  private bool m_checkPointOfNoReturn = false;

  public override bool Check() {
    if (m_from != null) {
      if (!m_from.IsRunning) {
        return false;
      }
      ActionMelee transition = m_from;
      if (transition == null) {
        return false;
      }
      return transition.CanTransition || (m_checkPointOfNoReturn && !transition.HasReachedPointOfNoReturn) || transition.HasHit;
    }
    
    Actor actor = BehaviourUtils.GetActor(this);
    if (actor == null) {
      return false;
    }
    
    ActionMelee actorTransition = actor.GetRunningAction<ActionMelee>();
    if (actorTransition == null) {
      return false;
    }

    Fentera.Action current = BehaviourUtils.GetAction(this);
    if (actorTransition == current) {
      return false;
    }

    return actorTransition.CanTransition || (m_checkPointOfNoReturn && !actorTransition.HasReachedPointOfNoReturn) || actorTransition.HasHit;
  }
}
