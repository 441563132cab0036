/*
 * Plays a temporary emitter's intro animation while a showcase spawn action runs on the actor,
 * then hands that emitter to a deploy-poison action when it completes. Begin subscribes to
 * animation events, turns off the agent's obstacle avoidance and resets a combat timer. Process
 * creates the emitter under the actor once the active game state allows spawning, and it resets
 * the timer on every tick. Complete restores avoidance, passes the temporary emitter to
 * m_deployAction.SpawnEmitter and destroys the temporary copy.
 */
using UnityEngine;
using UnityEngine.AI;

public class ActionSpawnThievesPoisonShowcase : Fentera.Action, IActionCondition
{
  private AIController Controller => Actor.GetComponent<AIController>();
  private AnimatorProxy Animator => Controller.Animator;
  private NavMeshAgent NavMeshAgent => Actor.GetComponent<NavMeshAgent>();
  /// <summary>
  /// Process and OnAnimationEvent read ShowCaseAnimation from this, so both need a spawn action to
  /// be running on the actor.
  /// </summary>
  private ActionSpawnAI RunningSpawnAction => Actor.GetRunningAction<ActionSpawnAI>();

  [SerializeField]
  private string m_timerId = "poison_deploy";

  [SerializeField]
  private ActionDeployPoison m_deployAction;

  [SerializeField]
  private Transform m_fakeEmitterPrefab;
  /// <summary>
  /// The temporary emitter is non-null only between the intro starting in Process and Complete.
  /// Complete uses it to decide whether a handover to m_deployAction is needed.
  /// </summary>
  private Transform m_fakeEmitter;

  /// <summary>
  /// Holds the agent's avoidance type from Begin so that Complete can put it back.
  /// </summary>
  private ObstacleAvoidanceType m_navAvoidanceType;
  /// <summary>
  /// Makes sure the emitter is created only once per run. Complete clears it so that a later run
  /// can start the intro again.
  /// </summary>
  private bool m_animationStarted = false;

  public override bool Begin()
  {
    if (base.Begin() == false)
      return false;

    var animatorEvents = AnimatorEvents.Get(Animator);
    animatorEvents.OnAnimationEvent += OnAnimationEvent;

    var navMeshAgent = NavMeshAgent;
    // This is saved before avoidance is turned off, because it is the value Complete restores.
    m_navAvoidanceType = navMeshAgent.obstacleAvoidanceType;
    navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

    CombatManager.Instance.ResetTimer(m_timerId);
    return true;
  }

  public override bool Process()
  {
    if (base.Process() == false)
      return false;

    // The poison spawn is triggered immediately, but we want the intro to play in sync with the spawning of the thieves
    if (m_animationStarted == false)
    {
      var spawnDelay = Game.Instance.ActiveGameState as ISpawnDelay;
      // A game state that is not an ISpawnDelay has no spawn gating, so the intro starts on the
      // first tick. Otherwise it waits until either spawn flag is set.
      if (spawnDelay == null || spawnDelay.StartSpawn || spawnDelay.StartShowCaseSpawn)
      {
        m_animationStarted = true;
        var transform = ActorTransform;
        // The emitter is parented to the actor, so it follows the actor until the "emitter_detach"
        // event unparents it.
        m_fakeEmitter = Instantiate(m_fakeEmitterPrefab, transform);
        var animator = m_fakeEmitter.GetComponentInChildren<Animator>();
        animator.SetTrigger(RunningSpawnAction.ShowCaseAnimation);
      }
    }

    CombatManager.Instance.ResetTimer(m_timerId); // keep the timer alive
    return true;
  }

  public override void Complete()
  {
    var animatorEvents = AnimatorEvents.Get(Animator);
    animatorEvents.OnAnimationEvent -= OnAnimationEvent;

    var navMeshAgent = NavMeshAgent;
    navMeshAgent.obstacleAvoidanceType = m_navAvoidanceType;

    if (m_fakeEmitter != null)
    {
      // This is skipped if the intro never started, so no emitter is spawned for a run that ended
      // early.
      m_deployAction.SpawnEmitter(m_fakeEmitter);
      m_deployAction.Emitter.transform.parent = null;

      var animator = m_deployAction.Emitter.GetComponentInChildren<Animator>();
      // SkipIntro is set on the spawned emitter's child Animator. The temporary emitter that
      // played the intro is destroyed just after.
      animator.SetTrigger("SkipIntro");

      // Clean up the temporary emitter
      Destroy(m_fakeEmitter.gameObject);
      m_fakeEmitter = null;
    }

    m_animationStarted = false;

    base.Complete();
  }

  private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
  {
    // Events from any other animator state are ignored.
    if (a_animatorEvents.IsEventFromState(RunningSpawnAction.ShowCaseAnimation, a_animationEvent) == false)
      return;

    var functionName = a_animationEvent.stringParameter;
    switch (functionName)
    {
      case "emitter_detach": OnEmitterDetach(); break;
    }
  }

  private void OnEmitterDetach()
  {
    // Unparenting leaves the emitter at its current world position while the actor keeps moving.
    m_fakeEmitter.transform.parent = null;
  }

  public int CheckCost => 1;

  /// <summary>
  /// This returns true only when a spawn action is running on the actor and that action is flagged
  /// IsShowCase.
  /// </summary>
  public bool Check()
  {
    var runningAction = RunningSpawnAction;
    if (ReferenceEquals(runningAction, null))
      return false;

    if (runningAction.IsShowCase == false)
      return false;

    return true;
  }
}
