/*
 * Gives or takes the player's food. A positive amount is either spawned as pickups near the target
 * or added straight to the Food stat. A negative amount is removed from the stat, clamped at zero,
 * and the removed amount may be dropped as pickups. Pickups come either as one spawn carrying the
 * whole amount or as one-unit spawns scattered on the horizontal plane within m_spreadRadius.
 */
using UnityEngine;

public class CombatEffectFood : CombatEffect
{
	[SerializeField]
	private int m_amount;
	
	[SerializeField]
	private bool m_onePickupPerValue;
	
	[SerializeField]
	private bool m_drop = true;

	[SerializeField]
	private float m_spreadRadius = 2f;

	protected override void Apply(ApplyContext a_context)
	{
		var origin = a_context.Target.Position;
		if (a_context.Target.Targetable != null)
		{
			// Uses the live position of the targetable when there is one; otherwise it falls back
			// to the target's stored position.
			origin = a_context.Target.Targetable.transform.position;
		}

		if (m_amount > 0)
		{
			if (m_drop)
			{
				if (m_onePickupPerValue)
				{
					for(int i = 0; i<m_amount; i++)
					{
						// Offset is random in x and z only, within a square of side 2 *
						// m_spreadRadius; y stays at the origin's height.
						var offset = new Vector3(UnityEngine.Random.Range(-m_spreadRadius, m_spreadRadius), 0, UnityEngine.Random.Range(-m_spreadRadius, m_spreadRadius));
						LootManager.Instance.SpawnFood(origin + offset, 1);

					}
				}
				else
				{
					LootManager.Instance.SpawnFood(origin, m_amount);
				}
			}
			else
			{
				// With dropping off, the food goes to the stat directly and no pickup is spawned.
				var stat = Player.Instance.Food;
				stat.Set(stat.Get() + m_amount);
			}
		}
		else
		{
			var food = Player.Instance.Food.Get();
			// Example: food 2 and amount -5 give delta -2, so Food becomes 0 and only 2 units are
			// dropped, never the full 5.
			var delta = Mathf.Max(food + m_amount, 0) - food;
			if (delta != 0)
			{
				Player.Instance.Food.Set(food + delta);
				if (m_drop)
				{
					if (m_onePickupPerValue)
					{
						// -delta is the number of units actually removed, so the dropped food
						// matches what the stat lost.
						for(int i = 0; i<-delta;i++)
						{
							var offset = new Vector3(UnityEngine.Random.Range(-m_spreadRadius, m_spreadRadius), 0, UnityEngine.Random.Range(-m_spreadRadius, m_spreadRadius));
							LootManager.Instance.SpawnFood(origin + offset, 1);

						}
					}
					else
					{
						LootManager.Instance.SpawnFood(origin, -delta);
					}
				}
			}
		}
	}

	public override string ToString()
	{
		if (m_amount >= 0)
		{
			return "Adds food to the player";
		}
		else
		{
			return "Removes food from the player";
		}
	}
}
