/// <summary>
/// Passes when the actor resolved from the context targetable through m_contextsContext runs an
/// IActionTarget action aimed at something other than that targetable. A missing targetable, actor
/// or running target action fails.
/// </summary>
public class ConditionTargeted : Condition {

  [UnityEngine.SerializeField]
  private BehaviourUtils.Context m_context;
  [UnityEngine.SerializeField]
  private BehaviourUtils.Context m_contextsContext = BehaviourUtils.Context.Target;

  public override bool Check() {
    Targetable targetable = BehaviourUtils.GetContextTargetable(this, m_context);
    if (object.ReferenceEquals(targetable, null)) {
      return false;
    }

    Actor actor = BehaviourUtils.GetContext<Actor>(targetable.gameObject, m_contextsContext);
    if (object.ReferenceEquals(actor, null)) {
      return false;
    }

    IActionTarget target = actor.GetRunningAction<IActionTarget>();
    if (target == null) {
      return false;
    }

    if (object.ReferenceEquals(target.Target, targetable)) {
      return false;
    }

    return true;
  }
}
