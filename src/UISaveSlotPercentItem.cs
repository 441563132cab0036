/*
 * Shows a percentage label and an optional sprite; a null or empty sprite name keeps the sprite
 * already shown.
 */
using UnityEngine;

public class UISaveSlotPercentItem : MonoBehaviour
{
    [SerializeField] private UISprite m_sprite;
    [SerializeField] private UILabel m_label;

    public void Set(string a_percent, string a_sprite)
    {
        m_label.text = a_percent;
        if (!string.IsNullOrEmpty(a_sprite))
        {
            m_sprite.spriteName = a_sprite;   
        }
    }
}
