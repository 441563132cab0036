/*
 * Drives the shadow elder boss showcase together with a Thrall companion. Check requires a running
 * showcase ActionSpawnAI on the boss and an AISpawnerShadowElderBoss spawner, and stores the first
 * Thrall found among the combat targets. Begin must follow a passing Check, since it uses that
 * stored actor. It holds the boss's spawn with WaitForAnimation, moves the thrall to the spawner's
 * thrall transform, and turns the thrall's spawn into a showcase. Process releases the hold a
 * fixed time after the spawn delay allows starting.
 */
using UnityEngine;
using System;
using System.Linq;
using Fentera;

public class ActionSpawnShadowElderBossShowcase : Fentera.Action, IActionCondition
{
	#region Parameters
	/// <summary>
	/// Converted at 30 frames per second. The default 350 gives a hold of 350 / 30 ≈ 11.67 s.
	/// </summary>
	[SerializeField] int m_suppressFrames = 350;
	#endregion

	#region Private Members
	private Actor m_thrallActor;
	/// <summary>
	/// Null until starting is allowed. Set back to null once the hold is released, so the release
	/// happens once.
	/// </summary>
	private float? m_suppressTime;
	private bool m_animationStarted;
	#endregion

	#region Action Interface
	private AIController Controller
	{
		get { return this.Actor.GetComponent<AIController>(); }
	}

	private AnimatorProxy Animator
	{
		get { return Controller.Animator; }
	}

	private ActionSpawnAI RunningSpawnAction
	{
		get { return this.Actor.GetRunningAction<ActionSpawnAI>(); }
	}
	#endregion

	#region Action Implementation
	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		// Holds the boss's own spawn trigger until Process releases it.
		RunningSpawnAction.WaitForAnimation = true;
		var ai = Controller.GetComponent<AI>();
		var spawner = ai.Spawner as AISpawnerShadowElderBoss;
		var thrallTf = spawner.ThrallTransform;

		m_thrallActor.transform.SetPositionAndRotation(thrallTf.position, thrallTf.rotation);
		var action = m_thrallActor.GetRunningAction<ActionSpawnAI>();
		if (action != null) 
		{
			// A thrall already spawning is switched to showcase on the spot. Otherwise the first
			// ActionSpawnAI in its action list is forced into showcase for its next Begin.
			action.SwitchToShowCase();
		}
		else
		{
			action = m_thrallActor.AllActions.OfType<ActionSpawnAI>().First();
			action.ForceShowCase = true;
		}
		// Takes effect at the thrall action's next Begin. A thrall action that is already running
		// is not turned.
		action.StartRotation = thrallTf.rotation;

		return true;
	}

	public override bool Process()
	{
		if (!base.Process()) {
			return false;
		}

		if (!m_animationStarted) {
			// This is here to work around the script order problem which causes the AI to get into
			// the first state of it's decision engine before the active game state is established.
			ISpawnDelay gameState = Game.Instance.ActiveGameState as ISpawnDelay;
			if (gameState == null || gameState.StartSpawn || gameState.StartShowCaseSpawn) {
				m_animationStarted = true;

				m_suppressTime = Time.time;
			}
		}

		// Measured in seconds from the moment starting was allowed, not from Begin.
		if (m_suppressTime.HasValue && Time.time - m_suppressTime.Value >= m_suppressFrames / 30.0f) {
			m_suppressTime = null;
			RunningSpawnAction.WaitForAnimation = false;
		}

		return true;
	}

	override public void Complete()
	{
		// Cleared so that the next Check must find the thrall again.
		m_thrallActor = null;
		m_animationStarted = false;

		base.Complete();
	}
	#endregion

	#region IActionCondition Implementation
	public int CheckCost
    {
        get { return 1; } // Cost is 1 since it depends on run time state rather than config atributes.
    }

    public bool Check()
    {
		var action = RunningSpawnAction;
		if (object.ReferenceEquals(action, null)) 
		{
			return false;
		}
 		if(!action.IsShowCase)
		{
			return false;
		}

		var ai = Controller.GetComponent<AI>();
		if (ai == null || ai.Spawner == null || !(ai.Spawner is AISpawnerShadowElderBoss))
		{
				return false;
		}

		// Cleared first, so a failed search leaves no stale actor. The loop stops at the first
		// Thrall found.
		m_thrallActor = null;
		var targets = CombatManager.Instance.Targets;
		for (int i = 0; i < targets.Count; ++i) {
			var t = targets[i];
			var companion = t.GetComponent<Companion>();
			if (companion != null && companion.CompanionType == CompanionType.Thrall) {
				m_thrallActor = t.GetComponent<Actor>();
				break;
			}
		}

		if (m_thrallActor == null) {
			return false;
		}
 
		return true;
    }
	#endregion
}
