/// <summary>
/// Whose effect set an animation event triggers (its int parameter): the controller's, or that of a piece of
/// the player's equipment.
/// </summary>
public enum EffectSetSource
{
    Controller,
    /// <summary>
    /// Weapon, Shield and Artifact resolve only for a player controller. Other controllers get no
    /// set.
    /// </summary>
    Weapon,
    Shield,
    Artifact,
}
