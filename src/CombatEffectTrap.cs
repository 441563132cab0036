/*
 * Spawns the trap prefab at the target position, facing along the horizontal direction from the
 * container's source to the target.
 */
using Fentera.Traps;
using UnityEngine;

public class CombatEffectTrap : CombatEffect
{
	[SerializeField] private TrapGroup m_trapPrefab;

	protected override void Apply(ApplyContext a_context)
	{
		Vector3 position = a_context.Target.Position;

		Vector3 direction = position - Container.Source.transform.position;
		// Zeroing y keeps the trap level even when the source and the target are at different
		// heights.
		direction.y = 0;
		direction.Normalize();

		Quaternion rotation = Quaternion.LookRotation(direction);

		Instantiate(m_trapPrefab, position, rotation);
	}

	public override string ToString()
	{
		return "Spawns a trap at the target";
	}
}
