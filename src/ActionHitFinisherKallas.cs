/*
 * Plays a hit reaction for a boss actor during its boss fight. Begin reads the hit direction from
 * the active StimulusHit, halts the NavMeshAgent, hooks root motion, animation events and state
 * exit, and triggers the animation. Process turns the actor to face against the hit direction plus
 * a yaw offset taken from a curve over time. Stage transitions reach m_bossFightAction through a
 * "stage_transition" event and on state exit. On the boss's last finisher, rotation is skipped and
 * the action does not complete itself.
 */
using UnityEngine;
using Fentera;

public class ActionHitFinisherKallas : Action
{
  [SerializeField]
  private float m_duration = 0.5f;
  [SerializeField]
  private string m_animation = "Hit";
  [SerializeField]
  private AnimationCurve m_rotationCurve;
  [SerializeField]
  private ActionKallasBossFight m_bossFightAction;

  private Controller m_controller;
  private UnityEngine.AI.NavMeshAgent m_navMeshAgent;
  private Vector3 m_direction;
  private float m_time;
  protected Targetable m_targetable;
  private bool m_isLastFinisher;

  private AnimatorProxy Animator => m_controller.Animator;

  protected override void Start()
  {
    base.Start();
    m_controller = Actor.GetComponent<Controller>();
    m_navMeshAgent = Actor.GetComponent<UnityEngine.AI.NavMeshAgent>();
    m_targetable = Actor.GetComponent<Targetable>();
  }

  void OnDrawGizmosSelected()
  {
    if (IsRunning)
    {
      Gizmos.matrix = Matrix4x4.identity;
      Gizmos.color = Color.yellow;
      Gizmos.DrawLine(ActorTransform.position, m_navMeshAgent.destination);
    }
  }

  public override bool Begin()
  {
    if (!base.Begin())
      return false;
    m_time = Time.time;
    StimulusHit activeStimulus = Actor.ActiveStimulus as StimulusHit;
    if (activeStimulus == null)
      Debug.LogError((object)("ActionHit->Begin() - stimulus is null on (" + DebugUtils.GetGameObjectPathAndName(gameObject) + ") @" + (object)GetInstanceID()));
    m_isLastFinisher = BossBattleManager.Instance.IsLastFinisher();
    AnimatorProxy animator = Animator;
    animator.Animator.GetComponent<AnimatorMove>().OnMove += new AnimatorMove.MoveDelegate(OnDeltaMove);
    Transform transform = ActorTransform;
    // Flattened to the horizontal plane and normalized, so LookRotation below gets a level
    // direction.
    m_direction = activeStimulus.Direction;
    m_direction.y = 0.0f;
    m_direction.Normalize();
    if (m_navMeshAgent.enabled)
    {
      // Setting the destination to the current position before stopping leaves no path to resume.
      m_navMeshAgent.SetDestination(transform.position);
      m_navMeshAgent.isStopped = true;
    }
    animator.Trigger(m_animation);
    animator.SetStateExitedDelegate(m_animation, new AnimatorProxy.AnimationExitedDelegate(OnAnimationExit));
    AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
    animatorEvents.OnAnimationEvent += new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent);
    return true;
  }

  public override bool Process()
  {
    if (!base.Process())
      return false;
    if (!m_isLastFinisher)
    {
      // Normalized time: with m_duration 0.5, 0.25 seconds in gives 0.5; values past 1 are passed
      // to the curve unchanged.
      float progress = (Time.time - m_time) / m_duration;
      AnimatorProxy animator = Animator;
      Transform transform = ActorTransform;
      float y = m_rotationCurve.Evaluate(progress);
      Quaternion quaternion = transform.rotation;
      // Faces opposite the hit direction, then adds the curve value as yaw in degrees.
      Quaternion rotation = Quaternion.LookRotation(-m_direction) * Quaternion.Euler(0.0f, y, 0.0f);
      if (quaternion != rotation)
        transform.rotation = rotation;
    }
    return true;
  }

  public override void Complete()
  {
    AnimatorProxy animator = Animator;
    animator.Animator.GetComponent<AnimatorMove>().OnMove -= new AnimatorMove.MoveDelegate(OnDeltaMove);
    animator.SetStateExitedDelegate(m_animation, (AnimatorProxy.AnimationExitedDelegate) null);
    animator.ResetTrigger(m_animation);
    AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
    animatorEvents.OnAnimationEvent -= new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent);
    StopAllCoroutines();
    base.Complete();
  }

  private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
  {
    if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
      return;
    
    if (a_animationEvent.stringParameter == "stage_transition")
        m_bossFightAction.OnStageTransition();
  }

  private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
  {
    // Ignores the exit callback while layer 0 is still in, or transitioning into, the same state.
    if (a_stateInfo.HasValue)
    {
      Animator animator = Animator.Animator;
      if ((animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0)).IsName(m_animation))
        return;
    }
    
    // Notified even on the last finisher, which then stays running instead of completing.
    m_bossFightAction.OnStageTransition();

    if(m_isLastFinisher)
        return;

    Complete();
  }

  private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
  {
    Transform transform = ActorTransform;
    // Applies the animator's root-motion deltas directly to the actor transform.
    transform.SetPositionAndRotation(transform.position + a_deltaPosition, transform.rotation * a_deltaRotation);
  }
}
