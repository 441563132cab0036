// The player's gender, chosen at customisation (saved as an int in the customisation values).
public enum PlayerGender
{
    /// <summary>
    /// Saved as its int, so the order of values must stay as is.
    /// </summary>
    Male,
    Female,
}
