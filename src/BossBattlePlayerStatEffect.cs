using System;
using UnityEngine;

/// <summary>
/// Base class for any boss battle effects that would modify player stats when equipping a boss battle gem
/// </summary>
public abstract class BossBattlePlayerStatEffect : MonoBehaviour
{
	[Flags]
	public enum BossWave
	{
		First = 1 << 0,
		Second = 1 << 1,
		Third = 1 << 2,
	}

	[SerializeField, EnumFlag] private BossWave m_wave;

	private bool m_applied = false;

	public void OnBossPlayerEquipmentChanged( BossWave a_wave )
	{
		// Apply and revert run only when the wave match changes, so repeated calls with the same
		// waves never stack the effect.
		bool shouldBeApplied = (m_wave & a_wave) > 0;
		if ( shouldBeApplied != m_applied )
		{
			m_applied = shouldBeApplied;
			if ( m_applied )
			{
				OnApply();
			}
			else
			{
				OnRevert();
			}
		}
	}

	protected virtual void OnApply() {

	}

	protected virtual void OnRevert() {

	}
}
