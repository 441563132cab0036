/*
 * One visual variant of a trait icon: a root object that is shown or hidden, an optional highlight
 * object, and colour components that TraitIcon drives while this variant is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TraitIconState : MonoBehaviour
{
    [SerializeField]
    private GameObject m_gameObject;

    [SerializeField]
    private GameObject m_highlight;

    [SerializeField]
    private UIButtonColor[] m_spriteColours;

    public IEnumerable<UIButtonColor> SpriteColours
    {
        get
        {
            for (int i = 0; i < m_spriteColours.Length; i++)
            {
                yield return m_spriteColours[i];
            }
        }
    }

    public void Show()
    {
        m_gameObject.SetActive(true);
    }

    public void Hide()
    {
        // Clearing the highlight first means the variant never reappears with a stale highlight.
        Highlight(false);
        m_gameObject.SetActive(false);
    }

    public void Highlight(bool a_on)
    {
        if (m_highlight != null)
        {
            m_highlight.SetActive(a_on);
        }
    }
}
