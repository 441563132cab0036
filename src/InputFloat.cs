// The one-axis inputs of the action sets
public enum InputFloat
{
    /// <summary>
    /// A single-value input, unlike the two-axis members of InputAxis.
    /// </summary>
    Scroll
}
