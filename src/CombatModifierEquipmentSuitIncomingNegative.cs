/// <summary>
/// Returns the player's EquipmentSuitIncomingNegative, ignoring the given target.
/// </summary>
public class CombatModifierEquipmentSuitIncomingNegative : CombatModifier {

	protected override float GetValue( Targetable a_targetable ) {
		return PlayerController.Instance.EquipmentSuitIncomingNegative;
	}

}
