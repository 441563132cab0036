// Whether a condition over several values needs all of them or any one of them to pass.
public enum ConditionMode
{
    /// <summary>
    /// All is the first member, so it is the enum's default value.
    /// </summary>
    All,
    Any,
}
