/*
 * Teleports the target to a random navigation point of the current level. The points are searched
 * around either the target or this effect's source, using the configured distance range.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatEffectTeleportRandom : CombatEffect
{
	public enum Entity
	{
		Target,
		Source,
	}

	/// <summary>
	/// Passed unchanged to GetNavPointsInRange as the search range.
	/// </summary>
	[SerializeField] private Vector2 m_distanceRange;
	[SerializeField] private Entity m_relativeToEntity;

	private Vector3 GetEntityPosition(Entity a_entity, Targetable a_target)
	{
		switch (a_entity)
		{
			case Entity.Target: return a_target.transform.position;
			case Entity.Source: return Source.transform.position;
			// Any enum value other than Target or Source throws.
			default: throw new System.NotSupportedException();
		}
	}

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Vector3 position = GetEntityPosition(m_relativeToEntity, a_context.Target.Targetable);

			// Only a target with a Controller is moved.
			Controller controller = a_context.Target.Targetable.GetComponent<Controller>();
			if (controller != null)
			{
				List<Vector3> points = LevelManager.Instance.CurrentLevel.GetNavPointsInRange(position, m_distanceRange);
				// When no nav points lie in range, the target stays where it is.
				if (points.Count > 0)
				{
					// The integer Random.Range excludes its upper bound, so the index is always
					// valid.
					int index = Random.Range(0, points.Count);
					Vector3 point = points[index];
					// The controller's current rotation is kept; only its position changes.
					controller.Teleport(Container, point, controller.transform.rotation);
				}
			}
		}
	}

	public override string ToString()
	{
		return "Randomly teleports the target";
	}
}
