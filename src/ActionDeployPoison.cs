/*
 * Runs a vanish, teleport and deploy sequence for an AI actor, leaving a spawned emitter behind.
 * Begin hooks exit callbacks for the in, deploy and out states, saves the NavMeshAgent settings,
 * turns off avoidance, targeting and hits, and fires the in trigger. When in exits, the actor
 * hides for a set time, teleports near its target and plays deploy with a new emitter attached.
 * When deploy exits, it hides again, teleports to the reappear range and plays out, whose exit
 * calls Complete to undo Begin's changes. The shared timer is reset on Begin and on every Process
 * tick.
 */
using Fentera.Cameras;
using System.Collections;
using UnityEngine;

public class ActionDeployPoison : Fentera.Action {
    /// Animation tag.
    [SerializeField] private string m_animationTag = null;
    /// In animation.
    [SerializeField] private string m_animationIn = null;
    /// Deploy animation.
    [SerializeField] private string m_animationDeploy = null;
    /// Out animation.
    [SerializeField] private string m_animationOut = null;

    /// Invisible time when moving in.
    [SerializeField] private float m_invisibleTimeIn = 1.0f;
    /// Invisible time when moving out.
    [SerializeField] private float m_invisibleTimeOut = 1.0f;

    /// Distance when deploying.
    [SerializeField] private Vector2 m_deployDistance = Vector2.zero;
    /// Distance when reappearing.
    [SerializeField] private Vector2 m_reappearDistance = Vector2.zero;

    /// Emitter.
    [SerializeField] private Destroyable m_emitterPrefab = null;
    /// <summary>
    /// Parented to the actor when spawned; detached by the "emitter_detach" event or by Complete,
    /// after which this reference is cleared.
    /// </summary>
    private Destroyable m_emitter;
    public Destroyable Emitter { get { return m_emitter; } }

    /// Timer id.
    [SerializeField] private string m_timerId = "poison_deploy";

    /// <summary>
    /// Agent settings captured in Begin; SetInvisible restores priority and offset from these, and
    /// Complete restores the avoidance type.
    /// </summary>
    private UnityEngine.AI.ObstacleAvoidanceType m_navAvoidanceType;
    private int m_navAvoidancePriority;
    private float m_navBaseOffset;

    /// Whether is currently invisible.
    private bool m_invisible;

    private AIController Controller { get { return Actor.GetComponent<AIController>(); } }
    private Targetable Targetable { get { return Actor.GetComponent<Targetable>(); } }
    private UnityEngine.AI.NavMeshAgent NavMeshAgent { get { return Actor.GetComponent<UnityEngine.AI.NavMeshAgent>(); } }
    private AnimatorProxy Animator { get { return Controller.Animator; } }

    protected override void Start() {
        base.Start();

        // Set initial timer.
        if (!string.IsNullOrEmpty(m_timerId)) {
            // Registered once at Start with the current time; Begin and Process reset it while the
            // action runs.
            CombatManager.Instance.AddTimer(m_timerId, Time.time);
        }
    }
    #region Implementation

    public override bool Begin() {
        if (!base.Begin())
            return false;

        CombatManager.Instance.ResetTimer(m_timerId);

        // Setup in animation.
        var animator = Animator;
        animator.SetStateExitedDelegate(m_animationIn, OnAnimationInExit);
        animator.SetStateExitedDelegate(m_animationDeploy, OnAnimationDeployExit);
        animator.SetStateExitedDelegate(m_animationOut, OnAnimationOutExit);

        animator.Trigger(m_animationIn);

        var move = animator.Animator.GetComponent<AnimatorMove>();
        move.OnMove += OnDeltaMove;

        var animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent += OnAnimationEvent;

        // Disable navigation.
        var navMeshAgent = NavMeshAgent;
        m_navAvoidanceType = navMeshAgent.obstacleAvoidanceType;
        m_navAvoidancePriority = navMeshAgent.avoidancePriority;
        m_navBaseOffset = navMeshAgent.baseOffset;
        // Only the avoidance type changes here; priority and offset change later, when
        // SetInvisible runs.
        navMeshAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;

        // Disable targeting and kicking.
        Targetable.IgnoreTargeting = true;
        // Incremented rather than set so it nests with other users of IgnoreHits; the single
        // decrement in Complete balances it.
        Controller.IgnoreHits++;

        return true;
    }
    public override bool Process() {
        if (!base.Process())
            return false;

        CombatManager.Instance.ResetTimer(m_timerId);

        return true;
    }
	public override void Complete() {
        // Clean up components.
        if (m_invisible) {
            // Puts the agent offset, priority and indicators back if Complete arrives while the
            // actor is hidden.
            SetInvisible(false);
        }

        // Detaching before m_emitter is cleared leaves the emitter in the world, unparented, after
        // the action ends.
        OnEmitterDetach();

        var animator = Animator;
        animator.SetStateExitedDelegate(m_animationIn, null);
        animator.SetStateExitedDelegate(m_animationDeploy, null);
        animator.SetStateExitedDelegate(m_animationOut, null);

        var move = animator.Animator.GetComponent<AnimatorMove>();
        move.OnMove -= OnDeltaMove;

        var animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent -= OnAnimationEvent;

        // Enable navigation.
        var navMeshAgent = NavMeshAgent;
        navMeshAgent.obstacleAvoidanceType = m_navAvoidanceType;

        // Enable targeting and kicking.
        Targetable.IgnoreTargeting = false;
        Controller.IgnoreHits--;

        m_emitter = null;

        base.Complete();
    }
    public void SpawnEmitter(Transform a_transform) {
        // Instantiating under a_transform parents the copy to it, so the emitter follows the actor
        // until it is detached.
        m_emitter = Instantiate(m_emitterPrefab, a_transform);
    }
    /// <summary>
    /// Each exit handler starts the next phase: a hidden wait, then OnInvisibleIn teleports and
    /// triggers deploy.
    /// </summary>
    private void OnAnimationInExit(AnimatorStateInfo? a_stateInfo) {
        // Go invisible.
        StartCoroutine(Invisible(m_invisibleTimeIn, OnInvisibleIn));
    }
    private void OnAnimationDeployExit(AnimatorStateInfo? a_stateInfo) {
        // Go invisible.
        StartCoroutine(Invisible(m_invisibleTimeOut, OnInvisibleOut));
    }
    private void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo) {
        Complete();
    }
    private void OnInvisibleIn() {
        // Teleport.
        Teleport(m_deployDistance);

        // Reappear.
        Animator.Trigger(m_animationDeploy);

        // Spawn emmiter.
        SpawnEmitter(ActorTransform);
    }
    private void OnInvisibleOut() {
        // Teleport.
        Teleport(m_reappearDistance);

        // Reappear.
        Animator.Trigger(m_animationOut);
    }
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation) {
        var actorTransform = ActorTransform;
        actorTransform.SetPositionAndRotation(actorTransform.position + a_deltaPosition, actorTransform.rotation * a_deltaRotation);
    }
    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent) {
        if (!a_animatorEvents.IsEventFromState(m_animationTag, a_animationEvent)) {
            return;
        }

        switch (a_animationEvent.stringParameter) {
        case "emitter_detach": {
            OnEmitterDetach();
        } break;
        }
    }
    private void OnEmitterDetach() {
        if (m_emitter == null)
            return;

        // Unparent emitter from Kallas.
        m_emitter.transform.parent = null;
    }
    /// <summary>
    /// Centres the search on the controller's target, or on the actor if it has none, and gathers
    /// nav points within a_teleportDistance of it. Points inside the player camera frustum are
    /// preferred, then any point in range, then the actor's own position. For example, with five
    /// points in range and two of them on screen, one of those two is picked at random.
    /// </summary>
    private void Teleport(Vector2 a_teleportDistance) {
        var actorTransform = ActorTransform;
        var controller = Controller;
        var playerPosition = actorTransform.position;
        if (controller.Target != null) {
            playerPosition = controller.Target.transform.position;
        }

        // Pick nav point.
        var navPoints = LevelManager.Instance.CurrentLevel.GetNavPointsInRange(playerPosition, a_teleportDistance);
        var visibleNavPoints = new System.Collections.Generic.List<Vector3>();
        for (int i = 0; i < navPoints.Count; i++) {
            var navPoint = navPoints[i];
            // A zero-size bounds turns the frustum test into a point test.
            var bounds = new Bounds(navPoint, Vector3.zero);
            if (PlayerCamera.Instance.IsWithinFrustum(bounds))
                visibleNavPoints.Add(navPoint);
        }
        Vector3 point;
        if (visibleNavPoints.Count > 0) {
            // The integer Random.Range excludes its upper bound, so the index is always within the
            // list.
            point = visibleNavPoints[UnityEngine.Random.Range(0, visibleNavPoints.Count)];
        } else if (navPoints.Count > 0) {
            point = navPoints[UnityEngine.Random.Range(0, navPoints.Count)];
        } else {
            point = ActorTransform.position;
        }

        // Look at player.
        var lookDirection = (playerPosition - point);
        lookDirection.y = 0.0f;
        lookDirection.Normalize();
        // If the point matches the target horizontally, Normalize leaves a zero vector, so the
        // actor keeps its current facing instead.
        if (lookDirection.sqrMagnitude < 0.1f) {
            lookDirection = actorTransform.forward;
        }

        // Teleport.
        controller.Teleport(null, point, Quaternion.LookRotation(lookDirection));
    }
    /// <summary>
    /// Hides the actor, waits a_invisibleTime seconds of scaled time and shows it again before
    /// running the callback, so the teleport and the next trigger happen as it becomes visible.
    /// </summary>
    private IEnumerator Invisible(float a_invisibleTime, System.Action a_callback) {
        SetInvisible(true);

        yield return new WaitForSeconds(a_invisibleTime);

        SetInvisible(false);

        if (a_callback != null)
            a_callback();
    }
    private void SetInvisible(bool a_invisible) {
        m_invisible = a_invisible;
        Controller.SetIndicatorsVisible(!a_invisible);

        var navMeshAgent = NavMeshAgent;
        if (a_invisible) {
            navMeshAgent.avoidancePriority = 99;
            // Sinking the agent 1000 units below its saved base offset takes the model out of view
            // while the agent stays on the navmesh; priority 99 lets every other agent take
            // precedence in avoidance.
            navMeshAgent.baseOffset = m_navBaseOffset - 1000.0f;
        } else {
            navMeshAgent.avoidancePriority = m_navAvoidancePriority;
            navMeshAgent.baseOffset = m_navBaseOffset;
        }
    }

    #endregion // Implementation
}
