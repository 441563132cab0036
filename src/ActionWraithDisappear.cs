/*
 * Makes a wraith vanish, teleport and reappear, driven by animation callbacks. Begin starts the
 * disappear animation, makes the actor invulnerable and hidden from targeting, and hooks
 * state-exit, animation-event and root-motion callbacks. When the disappear state ends, the agent
 * is moved to a random nav point, sunk by a large negative base offset and stripped of indicators.
 * Process then waits for the appear condition, plays the reappear animation and restores
 * vulnerability. The appear state's exit calls Complete, which reverses these changes and unhooks
 * the callbacks.
 */
using Fentera;
using Fentera.Cameras;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ActionWraithDisappear : Action
{
	[SerializeField] private ConditionAND m_appearCondition;
	[SerializeField] private string m_animationDisappear = "Disappear";
	[SerializeField] private string m_animationAppear = "Reappear";

	private AIController m_controller;
	protected Targetable m_targetable;
	private NavMeshAgent m_navMeshAgent;
	private Destroyable m_destroyable;
		
	private int m_lastAvoidancePriority;
	private float m_baseOffset;
	private bool m_disappeared;
	/// <summary>
	/// Guards ClearInvulnerable so that the invulnerability raised once in Begin is lowered only
	/// once, whether the wraith reappears in Process or completes early.
	/// </summary>
	private bool m_clearedInvulnerable;

	private AnimatorProxy Animator
	{
		get { return m_controller.Animator; }
	}

	protected override void Start()
	{
		base.Start();

		m_controller = Actor.GetComponent<AIController>();
		m_targetable = Actor.GetComponent<Targetable>();
		m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
		m_destroyable = Actor.GetComponent<Destroyable>();
	}

	public override bool Begin()
	{
		if ( !base.Begin() )
		{
			return false;
		}

		AnimatorProxy animator = Animator;
		if ( animator != null )
		{
			animator.Trigger( m_animationDisappear );
		
			animator.SetStateExitedDelegate( m_animationDisappear, OnAnimationDisappearExit );
			animator.SetStateExitedDelegate( m_animationAppear, OnAnimationAppearExit );

			AnimatorEvents animatorEvents = AnimatorEvents.Get( animator );
			animatorEvents.OnAnimationEvent += OnAnimationEvent;

			AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
			if ( animatorMove != null )
			{
				animatorMove.OnMove += OnDeltaMove;
			}
		}

		// Invulnerable is incremented rather than set, and is matched by a single decrement in
		// ClearInvulnerable.
		m_destroyable.Invulnerable++;
		m_controller.Targetable.Hidden = true;

		m_clearedInvulnerable = false;
		m_disappeared = false;

		// disable off screen culling
		Animator.Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

		return true;
	}

	public override bool Process()
	{
		if ( !base.Process() )
		{
			return false;
		}

		if ( m_disappeared && CheckDisappearConditions() )
		{
			m_disappeared = false;
			Animator.Trigger( m_animationAppear );

			// Cancels any pending ResetBaseOffset before a new one is scheduled, so only one
			// restore is queued.
			CancelInvoke();
			ClearInvulnerable();
			Invoke( "ResetBaseOffset", 0.05f );

			// make the Wraith face the target when it appears
			Targetable target = m_controller.Target;
			if ( target != null )
			{
				Transform t = ActorTransform;
				Vector3 dir = target.transform.position - t.position;
				dir.y = 0.0f;
				dir.Normalize();
				t.rotation = Quaternion.LookRotation( dir );
			}
		}

		return true;
	}

	private void ResetBaseOffset()
	{
		m_controller.GetComponent<NavMeshAgent>().baseOffset = m_baseOffset;
	}

	private void ClearInvulnerable()
	{
		if ( m_clearedInvulnerable )
		{
			return;
		}
		m_clearedInvulnerable = true;

		m_destroyable.Invulnerable--;
		m_controller.Targetable.Hidden = false;
	}

	public override void Complete()
	{
		CancelInvoke();
		// If Complete runs before the delayed restore, the offset is still -1000 and is restored
		// directly here.
		if ( m_navMeshAgent.baseOffset == -1000 )
		{
			ResetBaseOffset();
		}

		ClearInvulnerable();
		m_controller.SetIndicatorsVisible( true );

		// enable off screen culling
		Animator.Animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;

		// set back to last avoidance priority
		m_navMeshAgent.avoidancePriority = m_lastAvoidancePriority;

		AnimatorProxy animator = Animator;
		if ( animator != null )
		{
			animator.SetStateExitedDelegate( m_animationAppear, null );
			animator.SetStateExitedDelegate( m_animationDisappear, null );

			animator.ResetTrigger( m_animationAppear );
			animator.ResetTrigger( m_animationDisappear );

			AnimatorEvents animatorEvents = AnimatorEvents.Get( animator );
			animatorEvents.OnAnimationEvent -= OnAnimationEvent;

			AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
			if ( animatorMove != null )
			{
				animatorMove.OnMove -= OnDeltaMove;
			}
		}

		StopAllCoroutines();

		base.Complete();
	}

	private void OnAnimationDisappearExit( AnimatorStateInfo? a_stateInfo )
	{
		m_disappeared = true;
		// The priority saved here is what Complete restores; 99 is the least important
		// NavMeshAgent avoidance priority, so other agents take precedence over the hidden wraith.
		m_lastAvoidancePriority = m_navMeshAgent.avoidancePriority;
		m_navMeshAgent.avoidancePriority = 99;
		DoTeleport();
		// The original offset must be saved before it is overwritten; -1000 is also the marker
		// Complete tests for.
		m_baseOffset = m_navMeshAgent.baseOffset;
		m_navMeshAgent.baseOffset = -1000;
		m_controller.SetIndicatorsVisible( false );
	}

	private void DoTeleport()
	{
		Vector3 position = m_controller.transform.position;
		// Candidates are nav points 6 to 15 units away; a zero-size bounds turns the frustum test
		// into a point-in-view test.
		List<Vector3> navPoints = LevelManager.Instance.CurrentLevel.GetNavPointsInRange( position, new Vector2( 6.0f, 15.0f ) );
		List<Vector3> possiblePositions = new List<Vector3>();
		for ( int i = 0; i < navPoints.Count; ++i )
		{
			Vector3 point = navPoints[i];
			Bounds bounds = new Bounds( point, Vector3.zero );
			if ( PlayerCamera.Instance.IsWithinFrustum( bounds ) )
			{
				possiblePositions.Add( point );
			}
		}
		if ( possiblePositions.Count == 0 && navPoints.Count > 0 )
		{
			// if no positions found in camera default to a random position
			int index = Random.Range( 0, navPoints.Count );
			possiblePositions.Add( navPoints[index] );
		}
		// If there are no nav points at all, no teleport happens and the wraith stays where it
		// vanished.
		if ( possiblePositions.Count > 0 )
		{
			int index = Random.Range( 0, possiblePositions.Count );
			Vector3 destination = possiblePositions[index];
			// The facing runs from the destination back towards the old position, flattened to the
			// horizontal plane.
			Vector3 direction = position - destination;
			direction.y = 0.0f;
			direction.Normalize();

			// Avoidance is switched off and the priority dropped only for the teleport; afterwards
			// the type is set to low-quality avoidance whatever it was before.
			m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
			int latestAvoidancePriority = m_navMeshAgent.avoidancePriority;
			m_navMeshAgent.avoidancePriority = 99;
			m_controller.Teleport( null, destination, Quaternion.LookRotation( direction ) );
			m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
			m_navMeshAgent.avoidancePriority = latestAvoidancePriority;
		}
	}

	private void OnAnimationAppearExit( AnimatorStateInfo? a_stateInfo )
	{
		Complete();
	}

	private void OnAnimationEvent( AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent )
	{
		// Only events fired from the appear or disappear states are handled; events from other
		// states are ignored.
		if ( !a_animatorEvents.IsEventFromState( m_animationAppear, a_animationEvent ) && !a_animatorEvents.IsEventFromState( m_animationDisappear, a_animationEvent ) )
		{
			return;
		}

		switch ( a_animationEvent.stringParameter )
		{
			case "play_sound":
			{
				break;
			}
		}
	}

	protected bool CheckDisappearConditions()
	{
		// With no condition set, the wraith reappears on the first Process after the disappear
		// animation ends.
		return m_appearCondition == null || m_appearCondition.Check();
	}

	private void OnDeltaMove( Vector3 a_deltaPosition, Quaternion a_deltaRotation )
	{
		Transform t = ActorTransform;
		// Root-motion deltas from the animator are applied straight to the actor's transform.
		t.SetPositionAndRotation( t.position + a_deltaPosition, t.rotation * a_deltaRotation );
	}
}
