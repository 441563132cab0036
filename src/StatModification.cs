/*
 * A component that carries one pending stat change. The non-generic base holds the source, and
 * StatModification<T> adds the typed diff. Init(T, source) sets both.
 */
using UnityEngine;

public abstract class StatModification : MonoBehaviour
{
    IStatModSource m_source;
    public IStatModSource Source
    {
        get { return m_source; }
    }

    protected void Init ( IStatModSource a_source )
    {
        m_source = a_source;
    }
}

public abstract class StatModification<T> : StatModification
{
    T m_diff;
    public T Diff
    {
        get { return m_diff; }
        set { m_diff = value; }
    }

    public void Init (T a_diff, IStatModSource a_source )
    {
        Init(a_source);

        m_diff = a_diff; 
    }
}
