/*
 * Applies a fixed value to one modifiable float stat on the target. Subclasses supply the stat
 * through Get and a display Name. Apply adds m_value as an offset or a multiplier depending on
 * m_mode, and Revert removes the same value in the same mode. For the two calls to cancel out,
 * m_mode and m_value must not change between Apply and Revert.
 */
using UnityEngine;

public abstract class CombatEffectStat : CombatEffect {

	public enum Mode {
		Offset,
		Multiplier,
	}

	[SerializeField] private Mode m_mode = 0;
	[SerializeField] private float m_value = 0;

	protected abstract string Name { get; }

	protected abstract ModifiableFloat Get( Targetable a_target );

	protected override void Apply( ApplyContext a_context ) {
		if ( a_context.Target.Targetable != null ) {
			ModifiableFloat _value = Get( a_context.Target.Targetable );
			if ( _value != null ) {
				switch ( m_mode ) {
					case Mode.Offset:
						_value.AddOffset( m_value );
						break;
					case Mode.Multiplier:
						_value.AddMultiplier( m_value );
						break;
				}
			}
		}

	}

	/// <summary>
	/// Mirrors Apply with the same null checks, so a target that lacks the stat is skipped both
	/// ways.
	/// </summary>
	protected override void Revert( RevertContext a_context ) {
		if ( a_context.Target.Targetable != null ) {
			ModifiableFloat _value = Get( a_context.Target.Targetable );
			if ( _value != null ) {
				switch ( m_mode ) {
					case Mode.Offset:
						_value.RemoveOffset( m_value );
						break;
					case Mode.Multiplier:
						_value.RemoveMultiplier( m_value );
						break;
				}
			}
		}
	}

	/// <summary>
	/// Multipliers print as percents: a Multiplier of 0.25 reads "Increases [Name] by 25%", and an
	/// Offset of -3 reads "Decreases [Name] by 3".
	/// </summary>
	public override string ToString() {
		if ( m_value >= 0 ) {
			return string.Format(
				"Increases [{0}] by {1}{2}",
				Name,
				m_mode != Mode.Multiplier ? m_value : m_value * 100,
				m_mode != Mode.Multiplier ? string.Empty : "%"
			);
		}
		else {
			return string.Format(
				"Decreases [{0}] by {1}{2}",
				Name,
				m_mode != Mode.Multiplier ? -m_value : -m_value * 100,
				m_mode != Mode.Multiplier ? string.Empty : "%"
			);
		}
	}

}
