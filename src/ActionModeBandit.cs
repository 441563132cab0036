/*
 * Each processing step picks a combat mode for a bandit AI and mirrors any change into its
 * animator, returning false early when the base action fails.
 */
using UnityEngine;

public class ActionModeBandit : Fentera.Action
{
	private AIController Controller
	{
		get
		{
			return ((Component)Actor).GetComponent<AIController>();
		}
	}

	private AnimatorProxy Animator
	{
		get
		{
			return Controller.Animator;
		}
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}
		AIController controller = Controller;
		AIMode mode = controller.Mode;
		Targetable target = controller.Target;
		if ((Object)target != (Object)null && !AIManager.Instance.IsCombatantLookingToAttack(target, controller))
		{
			// Polite combat defers to the manager's ideal mode, otherwise melee is forced.
			mode = ((!controller.PoliteCombat) ? AIMode.Melee : AIManager.Instance.GetIdealBanditMode(target, controller));
		}
		if (mode != controller.Mode)
		{
			controller.Mode = mode;
			// Any non-default mode maps to 1, the default to 0.
			float value = ((mode != default(AIMode)) ? 1 : 0);
			Animator.SetFloat(UnityEngine.Animator.StringToHash("Mode"), value);
		}
		return true;
	}
}
