using UnityEngine;

// A key of the controls diagram: the sprite and label of the keyboard or mouse binding of its button.
public class InputControlsButton : MonoBehaviour
{
    [SerializeField]
    private InputButton m_button;

    [SerializeField]
    private UISprite m_sprite;

    [SerializeField]
    private UILabel m_label;

    public InputButton Button
    {
        get { return m_button; }
    }

    /// <summary>
    /// Shows only the keyboard and mouse binding, whatever device is active.
    /// </summary>
    public void UpdateDisplay()
    {
        // Without a UI manager or a binding, the sprite and label are blanked rather than left
        // stale.
        UIInputBinding.BindingData binding = UIManager.Instance != null ? UIManager.Instance.GetKMBinding(m_button) : null;
        m_sprite.spriteName = binding != null ? binding.SpriteName : string.Empty;
        m_label.text = binding != null ? binding.ButtonString : string.Empty;
    }
}
