/*
 * Base for UI roots: caches the sibling UIRoot in Awake and requires subclasses to supply their
 * UICamera.
 */
using UnityEngine;

public abstract class UI : MonoBehaviour
{
    private UIRoot m_root;

    public abstract UICamera UICamera { get; }

    public UIRoot UIRoot
    {
        get { return m_root; }
    }

    protected virtual void Awake()
    {
        m_root = GetComponent<UIRoot>();
    }
}
