// The two-axis inputs of the action sets
public enum InputAxis
{
    /// <summary>
    /// Each member is read as a two-axis value, not as a button.
    /// </summary>
    Move,
    Orbit
}
