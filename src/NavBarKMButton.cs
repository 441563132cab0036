/*
 * Navigation-bar button for keyboard and mouse that displays either a mouse glyph or a keyboard
 * key, as a sprite plus label, for its current input button. On enable and on every Refresh it
 * hides both displays. Then, only when the button's data allows keyboard/mouse input, it resolves
 * the player action and shows the binding chosen by the serialized priority, falling back to the
 * other device when the preferred one has no binding. SetMouse and SetKeyboard each take a binding
 * or null and enable or disable their own sprites to match.
 */
using UnityEngine;

/// <summary>
/// Represents a button with both keyboard and mouse support.
/// </summary>
public class NavBarKMButton : NavBarButton
{
    #region Nested Types

    /// <summary>
    /// Which device's binding is tried first; the other device is only a fallback.
    /// </summary>
    public enum Priority
    {
        Mouse,
        Keyboard,
    }

    #endregion

    #region Properties

    [SerializeField]
    private UISprite m_mouseSprite = null;
    [SerializeField]
    private UISprite m_mouseBackingSprite = null;
    [SerializeField]
    private UISprite m_keyboardSprite = null;
    [SerializeField]
    private UILabel m_keyboardLabel = null;
    [SerializeField]
    private UISprite m_keyboardBackingSprite = null;
    [SerializeField]
    private Priority m_priority = Priority.Mouse;

    #endregion

    #region NavBarControl

    protected override void OnEnable()
    {
        base.OnEnable();

        UpdateSprite();
    }

    protected override void OnRefresh()
    {
        base.OnRefresh();

        UpdateSprite();
    }

    #endregion

    #region Logic

    private void UpdateSprite()
    {
        // Both displays are cleared up front, so a button without KM input, without a player
        // action or without any binding ends up showing nothing rather than a stale glyph.
        SetMouse(null);
        SetKeyboard(null);
        if(AllowKMInput && UIManager.Instance != null && Fentera.InputManager.Instance != null)
        {
            InControl.PlayerAction playerAction = UIManager.GetPlayerAction(CurrentInputButton);
            if(playerAction != null)
            {
                if(m_priority == Priority.Mouse)
                {
                    UIInputBinding.BindingData mouseBinding = UIManager.Instance.GetMouseBinding( playerAction );
                    if(mouseBinding != null)
                    {
                        SetMouse( mouseBinding );
                    }
                    else
                    {
                        // Example: with Mouse priority and an action bound only to a key, the
                        // mouse lookup returns null and the key binding is shown; if neither
                        // exists, SetKeyboard(null) leaves both displays hidden.
                        SetKeyboard( UIManager.Instance.GetKeyBinding( playerAction ) );
                    }
                }
                else if(m_priority == Priority.Keyboard)
                {
                    UIInputBinding.BindingData keyBinding = UIManager.Instance.GetKeyBinding( playerAction );
                    if(keyBinding != null)
                    {
                        SetKeyboard( keyBinding );
                    }
                    else
                    {
                        SetMouse( UIManager.Instance.GetMouseBinding( playerAction ) );
                    }
                }
            }
        }
    }

    /// <summary>
    /// A null binding hides the mouse sprite and its backing; sprite fields that are unassigned are
    /// skipped in both branches.
    /// </summary>
    private void SetMouse( UIInputBinding.BindingData a_binding )
    {
        if(a_binding != null)
        {
            if(m_mouseSprite != null)
            {
                m_mouseSprite.spriteName = a_binding.SpriteName;
                m_mouseSprite.enabled = true;
            }
            if(m_mouseBackingSprite != null)
            {
                m_mouseBackingSprite.enabled = true;
            }
        }
        else
        {
            if(m_mouseSprite != null)
            {
                m_mouseSprite.enabled = false;
            }
            if(m_mouseBackingSprite != null)
            {
                m_mouseBackingSprite.enabled = false;
            }
        }
    }

    /// <summary>
    /// Same contract as SetMouse, except that the keyboard display also writes the binding's button
    /// text into its label.
    /// </summary>
    private void SetKeyboard( UIInputBinding.BindingData a_binding )
    {
        if(a_binding != null)
        {
            if(m_keyboardSprite != null)
            {
                m_keyboardSprite.spriteName = a_binding.SpriteName;
                m_keyboardSprite.enabled = true;
            }
            if(m_keyboardLabel != null)
            {
                m_keyboardLabel.text = a_binding.ButtonString;
                m_keyboardLabel.enabled = true;
            }
            if(m_keyboardBackingSprite != null)
            {
                m_keyboardBackingSprite.enabled = true;
            }
        }
        else
        {
            if(m_keyboardSprite != null)
            {
                m_keyboardSprite.enabled = false;
            }
            if(m_keyboardLabel != null)
            {
                m_keyboardLabel.enabled = false;
            }
            if(m_keyboardBackingSprite != null)
            {
                m_keyboardBackingSprite.enabled = false;
            }
        }
    }

    #endregion
}
