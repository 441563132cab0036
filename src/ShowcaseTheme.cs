using UnityEngine;

/// <summary>
/// How a showcased card or creature is presented: the panel's side, its layout, and the colours and heading it takes.
/// </summary>
public class ShowcaseTheme : MonoBehaviour
{
    public enum ShowcasePanelPosition
    {
        Default,
        Left,
        Right
    }

    public ShowcasePanelPosition PanelPosition;
    public UIShowcasePanelLayout LayoutPrefab;

    public bool UseColour;
    /// <summary>
    /// All three colours start white until set on the component.
    /// </summary>
    public Color OverlayColour = Color.white;
    public Color BackgroundColour = Color.white;
    public Color HeadingSpriteColour = Color.white;
    public Texture HeadingTexture;
}
