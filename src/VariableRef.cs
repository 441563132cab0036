using System;

/// <summary>
/// Utility class for passing a get and set paid of functions.  Used for nested data instances.
/// </summary>
public class VariableRef<T>
{
    public VariableRef( Func<T> a_getter, Action<T> a_setter = null )
    {
        Get = a_getter;
        Set = a_setter;
    }

    /// <summary>
    /// Set may be null when only a getter is supplied.
    /// </summary>
    public Func<T> Get { get; private set; }
    public Action<T> Set { get; private set; }
}
