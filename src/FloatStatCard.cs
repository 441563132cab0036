/*
 * Rounds a float stat up to an int, so 2.1 reports as 3.
 */
using UnityEngine;

public abstract class FloatStatCard : StatCard<float>
{
	#region Parent Overrides
	public override int GetStatValue(IStat<float> a_stat)
	{
		return Mathf.CeilToInt(a_stat.Get());
	}
	#endregion
}
