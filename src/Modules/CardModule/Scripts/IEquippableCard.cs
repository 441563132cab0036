// A card that the player equips (equipment, companions, modifiers, utilities, trials).
public interface IEquippableCard
{
}
