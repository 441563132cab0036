/*
 * Lets a goblin escape once it is close to its destination: Check allows the action within a set
 * distance, Begin freezes it in place, makes it untargetable and invulnerable, and faces the
 * destination, and the escape animation's exit closes the portal of the running ActionPortalGoblin
 * and calls Escape on the controller.
 */
using UnityEngine;
using UnityEngine.AI;
using Fentera;

public class ActionEscapeGoblin : Action, IActionCondition
{
	[SerializeField] private string m_animation = "Escape";
	[SerializeField] private float m_distance = 1;

	private ThiefController Controller { get { return Actor.GetComponent<ThiefController>(); } }
	private AnimatorProxy Animator { get { return Controller.Animator; } }
	private NavMeshAgent NavMeshAgent { get { return Actor.GetComponent<NavMeshAgent>(); } }
	private Targetable Targetable { get { return Actor.GetComponent<Targetable>(); } }
	private Destroyable Destroyable { get { return Actor.GetComponent<Destroyable>(); } }

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		var animator = Animator;
		animator.Trigger(m_animation);
		animator.SetStateExitedDelegate(m_animation, OnAnimationExit);

		var navMeshAgent = NavMeshAgent;
		if (navMeshAgent != null)
		{
			navMeshAgent.isStopped = true;
			navMeshAgent.enabled = false;
		}

		Targetable.enabled = false;
		// Invulnerable is incremented, not set, and Complete does not decrement it.
		Destroyable.Invulnerable++;

		var transform = Actor.transform;
		var direction = Controller.Destination.position - transform.position;
		direction.y = 0;
		Actor.transform.rotation = Quaternion.LookRotation(direction);

		return true;
	}

	public override void Complete()
	{
		Animator.ResetTrigger(m_animation);
		base.Complete();
	}

	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		var ability = Actor.GetRunningAction<ActionPortalGoblin>();

		// Portals that carry an ExitTrigger are left running.
		if(ability.Portal != null && ability.Portal.GetComponent<ExitTrigger>() == null)
        {
			ability.Portal.Stop();
        }

		Controller.Escape();
	}

	public int CheckCost { get { return 2; } }

	public bool Check()
	{
		var controller = Controller;
		if (controller.Destination == null)
		{
			return false;
		}

		// Squared distances are compared, so the default of 1 allows the action within 1 unit of
		// the destination.
		float dist = Vector3.SqrMagnitude(controller.transform.position - controller.Destination.position);
		if (dist > m_distance * m_distance)
		{
			return false;
		}

		return true;
	}
}
