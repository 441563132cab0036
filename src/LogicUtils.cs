/// <summary>
/// Bit flags kept in an int (as saved achievement progress keeps them).
/// </summary>
public static class LogicUtils
{
    /// <summary>
    /// a_index must be 0 to 31. C# masks an int shift count to 5 bits, so 32 acts as 0.
    /// </summary>
    public static bool GetFlag(int a_flags, int a_index)
    {
        return (a_flags & (1 << a_index)) != 0;
    }

    public static void SetFlag(ref int a_flags, int a_index, bool a_value)
    {
        if (a_value)
            a_flags |= 1 << a_index;
        else
            a_flags &= ~(1 << a_index);
    }
}
