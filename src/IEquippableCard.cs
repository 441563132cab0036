// A card that the player equips (equipment, companions, modifiers, utilities, trials): whether it is equipped,
// or held in reserve.
public interface IEquippableCard
{
    bool IsEquipped { get; }

    /// <summary>
    /// Reserved and equipped are separate flags, and each is asked on its own.
    /// </summary>
    bool IsReserved { get; }
}
