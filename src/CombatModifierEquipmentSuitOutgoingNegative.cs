/// <summary>
/// Returns the player's EquipmentSuitOutgoingNegative, ignoring the given target.
/// </summary>
public class CombatModifierEquipmentSuitOutgoingNegative : CombatModifier {

	protected override float GetValue( Targetable a_targetable ) {
		return PlayerController.Instance.EquipmentSuitOutgoingNegative;
	}

}
