// The player's origin, chosen at customisation (saved as an int; CustomisationHelper picks one at random
// from all the values).
public enum PlayerEthnicity
{
    /// <summary>
    /// Saved and picked as its int, so the order of values must stay as is.
    /// </summary>
    Caucasian,
    African,
    Asian,
    Hispanic,
}
