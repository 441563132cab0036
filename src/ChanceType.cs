// The outcome of a chance (a chance card, the dice, the wheel, the pendulum). Unknown until it is resolved.
public enum ChanceType
{
    /// <summary>
    /// First member, so a default or unset ChanceType reads as Unknown.
    /// </summary>
    Unknown,
    Normal,
    HugeFailure,
    Failure,
    Success,
    HugeSuccess,
}
