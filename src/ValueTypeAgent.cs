using UnityEngine;

/// <summary>
/// Non-generic base, so GetComponent&lt;ValueTypeAgent&gt; finds an agent of any value type.
/// </summary>
public abstract class ValueTypeAgent : MonoBehaviour
{
    // This object is intentionally left blank.
}

public abstract class ValueTypeAgent<T> : ValueTypeAgent
{
    [SerializeField] T m_value;
    public T Get() { return m_value; }
    public void Set( T a_value ) { m_value = a_value; }
}
