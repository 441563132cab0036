/// <summary>
/// Returns the player's EquipmentSuitOutgoingPostitive, ignoring the given target.
/// </summary>
public class CombatModifierEquipmentSuitOutgoingPositive : CombatModifier {

	protected override float GetValue( Targetable a_targetable ) {
		return PlayerController.Instance.EquipmentSuitOutgoingPostitive;
	}

}
