/// <summary>
/// Increments the static CombatEffectReanimate.DisableReanimate counter on Apply and decrements it
/// on Revert, regardless of target.
/// </summary>
public class CombatEffectDisableReanimate : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		CombatEffectReanimate.DisableReanimate++;
	}

	protected override void Revert(RevertContext a_context)
	{
		CombatEffectReanimate.DisableReanimate--;
	}

	public override string ToString()
	{
		return "Disables reanimation";
	}
}
