/*
 * Gives or takes the player's gold. Positive amounts can be capped by m_limit, and the cap applies
 * to a running total kept by this effect instance across all its applications. Granted gold is
 * either spawned as pickups near the target or added to the Gold stat directly. Negative amounts
 * are removed from the stat, clamped at zero, and the removed amount may be dropped as pickups,
 * either as one spawn or as scattered one-unit spawns.
 */
using UnityEngine;

public class CombatEffectGold : CombatEffect
{
	[SerializeField]
	private int m_amount;

	[SerializeField]
	private int m_limit;

	[SerializeField]
	private bool m_onePickupPerValue;

	/// <summary>
	/// Running sum of gold granted by this instance; it counts toward m_limit and is only
	/// increased.
	/// </summary>
	private int m_total;

	[SerializeField]
	private bool m_drop = true;

	[SerializeField]
	private float m_spreadRadius = 2f;

	protected override void Apply(ApplyContext a_context)
	{
		var origin = a_context.Target.Position;
		if (a_context.Target.Targetable != null)
		{
			origin = a_context.Target.Targetable.transform.position;
		}

		if (m_amount > 0)
		{
			var amount = m_amount;
			// An m_limit of zero or less means no cap. Example: limit 10, total 8, amount 5 give a
			// remaining limit of 2, so 2 is granted and the total becomes 10; after that, further
			// applications grant nothing.
			if (m_limit > 0)
			{
				var limit = Mathf.Max(0, m_limit - m_total);
				amount = Mathf.Min(amount, limit);
			}
			if (amount > 0)
			{
				m_total += amount;
				
				if (m_drop)
				{
					if (m_onePickupPerValue)
					{
						for(int i = 0; i<amount; i++)
						{
							var offset = new Vector3(UnityEngine.Random.Range(-m_spreadRadius, m_spreadRadius), 0, UnityEngine.Random.Range(-m_spreadRadius, m_spreadRadius));
							LootManager.Instance.SpawnGold(origin + offset, 1);

						}
					}
					else
					{
						LootManager.Instance.SpawnGold(origin, amount);
					}
				}
				else
				{
					var stat = Player.Instance.Gold;
					stat.Set(stat.Get() + amount);
				}
			}
		}
		else
		{
			var gold = Player.Instance.Gold.Get();
			// Removal ignores m_limit and m_total. Example: gold 4 and amount -6 give delta -4, so
			// Gold becomes 0.
			var delta = Mathf.Max(gold + m_amount, 0) - gold;
			if (delta != 0)
			{
				Player.Instance.Gold.Set(gold + delta);
				if (m_drop)
				{
					if (m_onePickupPerValue)
					{
						for(int i = 0; i<-delta; i++)
						{
							var offset = new Vector3(UnityEngine.Random.Range(-m_spreadRadius, m_spreadRadius), 0, UnityEngine.Random.Range(-m_spreadRadius, m_spreadRadius));
							LootManager.Instance.SpawnGold(origin + offset, 1);

						}
					}
					else
					{
						LootManager.Instance.SpawnGold(origin, -delta);
					}
				}
			}
		}
	}

	public override string ToString()
	{
		if (m_amount >= 0)
		{
			return "Adds gold to the player";
		}
		else
		{
			return "Removes gold from the player";
		}
	}
}
