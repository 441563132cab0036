/*
 * Drives an actor through a disappear-then-reappear sequence tied to the boss battle. Begin fires
 * the disappear trigger and hooks animator state-exit callbacks, animation events and root-motion
 * deltas. DoDisappear can be reached from a "disappear" animation event or from the disappear
 * state exiting; it sinks the NavMeshAgent below the floor and turns off camera tracking and
 * indicators. Process then waits until the BossBattleManager is in FightBoss with KallasLeaptDown
 * set, teleports the actor to DealerTeleportIn and triggers the appear animation. When the appear
 * state exits, Complete runs, restores the avoidance settings and unhooks every handler that Begin
 * added.
 */
using Fentera.Cameras;
using System;
using UnityEngine;
using UnityEngine.AI;

/** Action for Dealer to disappear and reappear.
  */
public class ActionDealerDisappear : Fentera.Action {
	/// Condition for reappear.
	[SerializeField] private ConditionAND m_appearCondition = null;

    // Controller.
	private AIController m_controller;
    /// Targetable.
	protected Targetable m_targetable;
    /// Target.
    private Targetable m_target;
    /// NavMeshAgent.
    private NavMeshAgent m_navMeshAgent;
    /// Offset from floor when appearing.
    private float m_baseOffset;
    /// Whether has disappeared.
    private bool m_disappeared;

    /// Whether has started appearing.
    private bool m_appearStarted;
    /// Boss battle manager.
    private BossBattleManager m_bossBattle;

    /// Saved avoidance priority.
    private int m_oldAvoidancePriority;

    /// Animation for disappear.
    [SerializeField] private string m_animationDisappear = "Disappear";
    /// Animation for appear.
    [SerializeField] private string m_animationAppear = "Reappear";

    /// <summary>
    /// Resolved through the controller on every access, so it relies on Start having cached
    /// m_controller first.
    /// </summary>
    private AnimatorProxy Animator { get { return m_controller.Animator; } }

	#region Implementation

	protected override void Start() {
        base.Start();
        m_controller = Actor.GetComponent<AIController>();
		m_targetable = Actor.GetComponent<Targetable>();
        m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
	}
    public override bool Begin() {
        if (!base.Begin())
            return false;

        // Both flags are reset on each run so a repeated action can disappear and reappear again;
        // DoDisappear guards on the first and Process on the second.
        m_disappeared = false;
        m_appearStarted = false;
        m_bossBattle = BossBattleManager.Instance;

        // Saved before DoDisappear raises the priority to 99, so Process and Complete can write
        // the original value back.
        m_oldAvoidancePriority = m_navMeshAgent.avoidancePriority;

        var animator = Animator;
        if (animator != null) {
            // Play disappear animation.
            animator.Trigger(m_animationDisappear);

            // Register for animation exit.
            animator.SetStateExitedDelegate(m_animationDisappear, OnAnimationDisappearExit);
            // The appear exit is registered here as well because the appear trigger is fired later
            // from Process, and that state's exit is what ends the action.
            animator.SetStateExitedDelegate(m_animationAppear, OnAnimationAppearExit);

            // Listen to animation events.
            var animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent += OnAnimationEvent;

            // Find animator move.
            var move = animator.Animator.GetComponent<AnimatorMove>();
            if (move != null)
                move.OnMove += OnDeltaMove;
        }
 
        return true;
    }
    /// <summary>
    /// Runs each tick; m_appearStarted lets the teleport and appear trigger happen only once, on
    /// the first tick the manager reports FightBoss with KallasLeaptDown set.
    /// </summary>
    public override bool Process() {
        if (!base.Process())
            return false;

        // Listen for quarry dropped down.
        if (!m_appearStarted && m_bossBattle.CurrentState == BossBattleManager.State.FightBoss && m_bossBattle.KallasLeaptDown) {
            // Start appear.
            m_appearStarted = true;

            // Teleport to start.
            var teleportIn = BossBattleManager.Instance.DealerTeleportIn;
            m_controller.transform.position = teleportIn.position;
            m_controller.transform.rotation = teleportIn.rotation;
            Animator.Trigger(m_animationAppear);

            // Resume walking.
            m_navMeshAgent.baseOffset = m_baseOffset;
            // Undoes the priority of 99 and the disappearance of obstacle avoidance set by
            // DoDisappear, alongside the base offset restored just above.
            m_navMeshAgent.avoidancePriority = m_oldAvoidancePriority;
            m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
            m_controller.GetComponentInChildren<CameraTarget>().enabled = true;
        }

        return true;
    }
    private bool CheckAppearConditions() {
        return m_appearCondition.Check();
    }
    public override void Complete() {
        // Restore components.
        m_controller.SetIndicatorsVisible(true);
        m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        m_navMeshAgent.avoidancePriority = m_oldAvoidancePriority;

        // Cleanup animation.
        var animator = Animator;
        if (animator != null) {
            animator.SetStateExitedDelegate(m_animationAppear, null);
            animator.SetStateExitedDelegate(m_animationDisappear, null);

            // Clearing both triggers keeps a pending Disappear or Reappear from firing after the
            // action has ended.
            animator.ResetTrigger(m_animationAppear);
            animator.ResetTrigger(m_animationDisappear);

            var animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;

            var move = animator.Animator.GetComponent<AnimatorMove>();
            if (move != null)
                move.OnMove -= OnDeltaMove;
        }

        StopAllCoroutines();
        base.Complete();
    }
    private void OnAnimationDisappearExit(AnimatorStateInfo? a_stateInfo) {
        // Disappear quickly on exit.
        DoDisappear();
    }
    /// <summary>
    /// Can be reached from the "disappear" animation event and from the disappear state exiting;
    /// m_disappeared makes whichever arrives first do the work and the other a no-op.
    /// </summary>
    private void DoDisappear() {
        // Can only disapper once
        if (m_disappeared)
            return;
        m_disappeared = true;

        // Disable NavMeshAgent movement during disappearance.
        m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        m_navMeshAgent.avoidancePriority = 99;

        // Move out of level.
        var navMeshAgent = m_controller.GetComponent<NavMeshAgent>();
        // The current offset is saved before the agent is sunk to -3, and Process writes it back
        // when the actor reappears.
        m_baseOffset = navMeshAgent.baseOffset;
        navMeshAgent.baseOffset = -3.0f;

        // Stop camera tracking.
        m_controller.GetComponentInChildren<CameraTarget>().enabled = false;

        // Clear indicators.
        m_controller.SetIndicatorsVisible(false);
    }
    private void OnAnimationAppearExit(AnimatorStateInfo? a_stateInfo) {
        // Set dealer in place.
        Complete();
    }
    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent) {
        // Only events raised from the appear or disappear states are handled; events from other
        // states on the same animator are ignored.
        if (!a_animatorEvents.IsEventFromState(m_animationAppear, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_animationDisappear, a_animationEvent)) {
            return;
        }

        switch (a_animationEvent.stringParameter) {
        case "disappear": {
            DoDisappear();
        } break;
        }
    }
    /// <summary>
    /// Applies root motion: the position delta is added and the rotation delta is composed after
    /// the current rotation.
    /// </summary>
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation) {
        var actorTransform = ActorTransform;
        actorTransform.SetPositionAndRotation(actorTransform.position + a_deltaPosition, actorTransform.rotation * a_deltaRotation);
    }

    #endregion // Implementation
}
