/// <summary>
/// Passes only for equipment cards, and only when the player's fame is at least RequiredFame, so
/// equal fame passes; every other card class fails.
/// </summary>
public class FameCardRequirement : CardRequirement
{
	public override bool Check(Card a_card)
	{
		EquipmentCard equipmentCard = a_card as EquipmentCard;
		if (equipmentCard == null)
		{
			return false;
		}
		return Player.Instance.Fame.Get() >= equipmentCard.RequiredFame;
	}
}
