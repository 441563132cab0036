/// <summary>
/// Armour on a controller (Controller.Armor): while any is listed, the controller counts as armoured.
/// </summary>
public interface IArmored
{
}
