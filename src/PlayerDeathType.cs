// How the player's run ended in death. A player who has not died has None, which the callers also name
// NotDead (TokenManager) and Alive (GameState_Post).
public enum PlayerDeathType
{
    /// <summary>
    /// Combat is 1: the aliases share 0 and numbering continues from Alive.
    /// </summary>
    None = 0,
    NotDead = None,
    Alive = None,
    Combat,
    Wounds,
    Starvation,
    Forfeit,
}
