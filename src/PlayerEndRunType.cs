// Why a run came to its end: the challenge was won, the player died, or forfeited.
public enum PlayerEndRunType
{
    /// <summary>
    /// The enum's default value, so a run that has not ended reads as None.
    /// </summary>
    None,
    Challenge,
    Death,
    Forfeit,
}
