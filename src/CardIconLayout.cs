/*
 * Sets icon sprite names pairwise and stops at the shorter array, so extra icons keep their
 * earlier sprite.
 */
using UnityEngine;

public class CardIconLayout : MonoBehaviour {
    [SerializeField] private UISprite[] m_icons = null;
    [SerializeField] private UITexture m_special = null;

    public UISprite[] Icons { get { return m_icons; } }
    public UITexture Special { get { return m_special; } }

    public void Set(string[] a_iconNames)
    {
        for(int i = 0; i < m_icons.Length && i < a_iconNames.Length; ++i)
        {
            m_icons[i].spriteName = a_iconNames[i];
        }
    }
}
