/// <summary>
/// Returns the player's EquipmentSuitIncomingPostitive, ignoring the given target.
/// </summary>
public class CombatModifierEquipmentSuitIncomingPositive : CombatModifier {

	protected override float GetValue( Targetable a_targetable ) {
		return PlayerController.Instance.EquipmentSuitIncomingPostitive;
	}

}
