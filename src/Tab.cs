/*
 * Exposes the tab's inspector-assigned UISelectable through a read-only property.
 */
using UnityEngine;

public class Tab : MonoBehaviour
{
    [SerializeField]
    private UISelectable m_selectable;

    public UISelectable Selectable
    {
        get { return m_selectable; }
    }
}
