/*
 * One side of the showcase. Set replaces its layout with a fresh instance for the item and shows
 * the panel, or hides the panel when given null.
 */
using UnityEngine;
using Fentera.Settings;

public class UIShowcasePanel : MonoBehaviour
{
    [SerializeField]
    private Transition m_transition;

    [SerializeField]
    private Transform m_layoutPivot;

    [SerializeField]
    private UITexture m_overlayTexture;

    [SerializeField]
    private UISprite m_backgroundSprite;

    private UIShowcasePanelLayout m_layout;

    public void Set(IShowcaseable a_showcaseable, ShowcaseTheme a_defaultTheme) {
        if (m_layout != null) {
            // Unity defers Destroy to the end of the frame, so the old layout lingers while the
            // new one is built.
            Destroy(m_layout.gameObject);
        }

        if (a_showcaseable != null) {
            ShowcaseTheme theme = a_showcaseable.ShowcaseTheme;
            // The item's own theme prefab wins when set; otherwise the passed theme's prefab is
            // used, so that theme must not be null when an item is given.
            UIShowcasePanelLayout prefab = a_defaultTheme.LayoutPrefab;
            if (theme != null && theme.LayoutPrefab) {
                prefab = a_showcaseable.ShowcaseTheme.LayoutPrefab;
            }

            m_layout = ObjectUtils.Instantiate(prefab, m_layoutPivot, true);
            m_layout.Set(a_showcaseable, a_defaultTheme);

            ApplyTheme(theme, a_defaultTheme);

            m_transition.SetAutoShow();
        } else {
            m_transition.SetAutoHide(true);
        }
    }

    private void ApplyTheme(ShowcaseTheme a_theme, ShowcaseTheme a_defaultTheme) {
        // Item colours apply only when its theme sets UseColour; otherwise both colours come from
        // the passed theme.
        if (a_theme != null && a_theme.UseColour) {
            m_overlayTexture.color = a_theme.OverlayColour;
            m_backgroundSprite.color = a_theme.BackgroundColour;
        } else {
            m_overlayTexture.color = a_defaultTheme.OverlayColour;
            m_backgroundSprite.color = a_defaultTheme.BackgroundColour;
        }
    }
}
