/*
 * Scales a stun by the bash multipliers on the source player's shield and helm, on top of the
 * scale the base stun effect computes.
 */
using UnityEngine;

public class CombatEffectBashStun : CombatEffectStun
{
	[SerializeField]
	private bool m_applyShieldMultiplier = true;

	[SerializeField]
	private bool m_applyHelmMultiplier = true;

	/// <summary>
	/// Each enabled item with a non-negative multiplier adds it to a factor starting at 1; e.g.
	/// shield 0.5 and helm 0.25 give 1.75, so a base scale of 2 becomes 3.5.
	/// </summary>
	protected override float GetScale()
	{
		float scale = base.GetScale();
		ICombatEffectContainer container = base.Container;
		Targetable source = container.Source;
		PlayerController playerController = source.GetComponent<Controller>() as PlayerController;
		if (playerController != null)
		{
			bool applyMultiplier = false;
			float multiplier = 1f;
			if (m_applyShieldMultiplier && playerController.Inventory.Shield != null && playerController.Inventory.Shield.Ref != null && playerController.Inventory.Shield.Ref.BashStunAccumulativeMultiplier >= 0f)
			{
				applyMultiplier = true;
				multiplier += playerController.Inventory.Shield.Ref.BashStunAccumulativeMultiplier;
			}
			if (m_applyHelmMultiplier && playerController.Inventory.Helm != null && playerController.Inventory.Helm.Ref != null && playerController.Inventory.Helm.Ref.BashStunAccumulativeMultiplier >= 0f)
			{
				applyMultiplier = true;
				multiplier += playerController.Inventory.Helm.Ref.BashStunAccumulativeMultiplier;
			}
			// Without any qualifying item the base scale is returned unchanged, as it is for
			// sources that are not players.
			if (applyMultiplier)
			{
				scale *= multiplier;
			}
		}
		return scale;
	}

	public override string ToString()
	{
		return "Stuns the target based on bash modifiers";
	}
}
