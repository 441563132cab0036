/*
 * Applies the stat effect to a faction-wide value rather than to the target itself. Get ignores
 * its target and returns the Min or Max of the AIManager's beat multiplier for m_faction. It
 * returns null, skipping the effect, when the manager or the faction entry is missing.
 */
using UnityEngine;

public class CombatEffectStatFactionBeatMultiplier : CombatEffectStat {

	public enum MultiplierType {
		Min,
		Max,
	}

	[SerializeField] private MultiplierType m_type = MultiplierType.Min;
	[SerializeField] private CreatureType m_faction = 0;

	protected override string Name {
		get {
			return "Faction Beat Multiplier";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		AIManager _ai = AIManager.Instance;
		if ( !_ai )
			return null;
		AIManager.BeatMultiplier _multiplier = _ai.GetFactionBeatMultiplier( m_faction );
		if ( _multiplier == null )
			return null;

		switch ( m_type ) {
			case MultiplierType.Min:
				return _multiplier.Min;
			case MultiplierType.Max:
				return _multiplier.Max;
		}
		return null;
	}

}
