/*
 * A StringLibrary exposed through a static Instance that is set in Awake and cleared when any
 * instance is destroyed.
 */
using UnityEngine;

public class VOStringLibrary : StringLibrary
{
    private static VOStringLibrary m_instance;
    public static VOStringLibrary Instance { get { return m_instance; } }

    public override void Awake()
    {
        m_instance = this;
        base.Awake();
    }

    protected override void OnDestroy()
    {
        m_instance = null;
        base.OnDestroy();
    }
}
