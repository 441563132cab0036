/*
 * Shows one combat button prompt while a controller is the active input device, and dims it when
 * its ability can't be used. Init picks the sprite from the current binding, decides visibility
 * from the player's inventory and, for weapon and artifact buttons, remembers the ability. Update
 * then fades alpha between 1 and 0.5 as that ability's usability changes.
 */
using UnityEngine;

public class CombatHUDControl : MonoBehaviour
{
    [SerializeField] private float m_alphaDuration = 0.25f;
    [SerializeField] private InputButton m_control;
    [SerializeField] private UISprite m_sprite;

    private bool m_enabled;
    private GoTween m_alphaTween;
    private Ability m_ability;

    /// <summary>
    /// The authored sprite height is captured in Awake and reapplied after MakePixelPerfect, so a
    /// new button sprite keeps this height and takes its width from its aspect ratio.
    /// </summary>
    private int m_height;

    private bool CanUse
    {
        get
        {
            // Buttons without an ability always count as usable, so they stay at full alpha.
            if (m_ability == null) return true;
            return m_ability.CanUse;
        }
    }

    void Awake()
    {
        m_height = m_sprite.height;
    }

    void Update()
    {
        // It only reacts when usability flips, so a fade is not restarted every frame.
        if (m_sprite.enabled && m_ability != null)
        {
            if (m_enabled && !CanUse)
            {
                Disable();
            }
            else if (!m_enabled && CanUse)
            {
                Enable();
            }
        }
    }

    public void Init()
    {
        if(Fentera.InputManager.ActiveDeviceClass == InControl.InputDeviceClass.Controller)
        {
            UIInputBinding.BindingData data = UIManager.Instance.GetInputBinding(m_control);

            if (data != null)
            {
                m_sprite.spriteName = data.SpriteName;
                m_sprite.MakePixelPerfect();
                m_sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                m_sprite.height = m_height;
            }
            else
            {
                m_sprite.spriteName = string.Empty;
            }

            Inventory inventory = PlayerController.Instance.Inventory;

            switch (m_control)
            {
                case InputButton.Attack:
                    m_sprite.enabled = true;
                    break;
                case InputButton.Stun:
                    // The stun prompt shows only when a shield is equipped.
                    m_sprite.enabled = inventory.Shield != null;
                    break;
                case InputButton.Weapon:
                    m_ability = inventory.Weapon.GetComponent<Ability>();
                    m_sprite.enabled = m_ability != null;
                    break;
                case InputButton.Artifact:
                    if (inventory.Artifact != null) m_ability = inventory.Artifact.GetComponent<Ability>();
                    m_sprite.enabled = m_ability != null;
                    break;
                // Prone leaves the sprite's enabled state unchanged.
                case InputButton.Prone:
                    break;
                case InputButton.Counter:
                    m_sprite.enabled = true;
                    break;
            }

            if (CanUse)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }
        else
        {
            Hide();
        }
    }

    public void Hide()
    {
        m_sprite.enabled = false;
    }

    private void Enable()
    {
        m_enabled = true;
        // The running fade is destroyed first so two alpha tweens never fight over the sprite.
        if (m_alphaTween != null) m_alphaTween.destroy();
        m_alphaTween = Go.to(m_sprite, m_alphaDuration, new GoTweenConfig().floatProp("alpha", 1f));
    }

    private void Disable()
    {
        m_enabled = false;
        if (m_alphaTween != null) m_alphaTween.destroy();
        m_alphaTween = Go.to(m_sprite, m_alphaDuration, new GoTweenConfig().floatProp("alpha", 0.5f));
    }
}
