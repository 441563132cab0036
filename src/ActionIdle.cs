/*
 * Puts an AI actor into idle. Begin halts its NavMeshAgent, switches it to low-quality obstacle
 * avoidance, and triggers the Idle animation with MoveSpeed set to 0. Complete resets that
 * trigger. A missing agent or animator is skipped, not treated as an error.
 */
using UnityEngine;
using Fentera;

public class ActionIdle : Action
{
  private Controller Controller => Actor.GetComponent<Controller>();

  private AnimatorProxy Animator => Controller.Animator;

  private UnityEngine.AI.NavMeshAgent NavMeshAgent
  {
    get
    {
      return Actor.GetComponent<UnityEngine.AI.NavMeshAgent>();
    }
  }

  public override bool Begin()
  {
    if (!base.Begin())
      return false;
    UnityEngine.AI.NavMeshAgent navMeshAgent = NavMeshAgent;
    if (navMeshAgent != (Object) null)
    {
      navMeshAgent.isStopped = true;
      navMeshAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.LowQualityObstacleAvoidance;
    }
    AnimatorProxy animator = Animator;
    if (animator != null)
    {
      animator.Trigger("Idle");
      animator.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeed"), 0.0f);
    }
    return true;
  }

  public override void Complete()
  {
    AnimatorProxy animator = Animator;
    if (animator != null)
      animator.ResetTrigger("Idle");
    base.Complete();
  }
}
