/*
 * Holds a splash's settings: the sibling Menu component (looked up on every access), a
 * close-callback slot, and the SplashPlatform value exposed as DisplayPlatforms.
 */
using UnityEngine;

[RequireComponent( typeof( Menu ) )]
public class SplashMenu : MonoBehaviour
{
    [SerializeField]
    private UISelectableGroup m_selectableGroup;

    public Menu Menu
    {
        get
        {
            return GetComponent<Menu>();
        }
    }

    public delegate void OnCloseSplashHandler();
    public OnCloseSplashHandler OnCloseSplash { get; set; }

    [SerializeField]
    public SplashPlatform m_displayOnPlatforms;

    public SplashPlatform DisplayPlatforms
    {
        get
        {
            return m_displayOnPlatforms;
        }
    }
}
