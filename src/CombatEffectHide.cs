/// <summary>
/// Hides a target by deactivating its GameObject, unless the target has an AI component. Revert
/// reactivates the object in every case.
/// </summary>
public class CombatEffectHide : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		var targetable = a_context.Target.Targetable;
		if (targetable != null)
		{
			var ai = targetable.GetComponent<AI>();
			if (ai == null)
			{
				targetable.gameObject.SetActive(false);
			}
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		var targetable = a_context.Target.Targetable;
		if (targetable != null)
		{
			// Reactivates without the AI check used in Apply.
			targetable.gameObject.SetActive(true);
		}
	}

	public override string ToString()
	{
		return "Hides the target";
	}
}
