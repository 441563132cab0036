/*
 * Navigation-bar button that shows the controller glyph for its current input button, looking the
 * sprite up through the UI manager on enable and on every Refresh. If the sprite field, either
 * manager instance or the binding is missing, the previous sprite name is left as it was.
 */
using InControl;

using UnityEngine;

/// <summary>
/// Represents a controller based button.
/// </summary>
public class NavBarControllerButton : NavBarButton
{
    #region Fields

    [SerializeField]
    private UISprite m_buttonSprite = null;

    #endregion
    #region Methods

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

    private void UpdateSprite()
    {
        if (m_buttonSprite != null &&
            UIManager.Instance != null &&
            Fentera.InputManager.Instance != null)
        {
            UIInputBinding.BindingData controllerBinding = UIManager.Instance.GetControllerBinding(CurrentInputButton);
            if (controllerBinding != null)
            {
                m_buttonSprite.spriteName = controllerBinding.SpriteName;
            }
        }
    }

    #endregion
}
