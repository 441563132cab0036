/*
 * Central access point for the 2D UI. It holds inspector-assigned references to shared panels, nav
 * bars, subtitles and the UI camera, and hands them out through read-only properties. A static
 * instance is set in Awake and cleared in OnDestroy, and ExecuteInEditMode lets the component run
 * in the editor too. It also stores nav bar highlight flags in the player's profile.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UI2D : UI
{
    #region Inspector
    [SerializeField]
    private UICamera m_uiCamera;

    [SerializeField]
    private UIAtlas m_atlas;

    [SerializeField]
    private InputScreen m_inputScreen;

    [SerializeField]
    private RevealMapLayoutSlots m_revealMapLayoutSlots;

    [SerializeField]
    private SelectionNavBar m_primaryNavBar;

    [SerializeField]
    private SelectionNavBar m_inventoryNavBar;

    [SerializeField]
    private UIIndicators m_indicators;

    [SerializeField]
    private Subtitle m_subtitle;

    [SerializeField]
    private CombatHUD m_combatHud;

    [SerializeField]
    private Transition m_quickTimePrompt;

    [SerializeField]
    private DiceRollStatus m_diceRollStatus;

    [SerializeField]
    private CardInfoPanel m_newCardInfoPanel;

    [SerializeField]
    private CardInfoPanel m_oldCardInfoPanel;

    [SerializeField]
    private UIColourScheme m_colourScheme;

    [SerializeField]
    private AltCardBrowserNavBar m_altCardBrowserNavBar;
    #endregion Inspector

    public override UICamera UICamera
    {
        get
        {
            return m_uiCamera;
        }
    }

    public UIAtlas Atlas
    {
        get { return m_atlas; }
    }

    public InputScreen InputScreen
    {
        get { return m_inputScreen; }
    }

    public SelectionNavBar PrimaryNavBar
    {
        get { return m_primaryNavBar; }
    }

    public SelectionNavBar InventoryNavBar
    {
        get { return m_inventoryNavBar; }
    }

    public UIIndicators Indicators
    {
        get { return m_indicators; }
    }

    public Subtitle Subtitle
    {
        get { return m_subtitle; }
    }

    public CombatHUD CombatHUD
    {
        get { return m_combatHud; }
    }

    public RevealMapLayoutSlots RevealMapLayoutSlots
    {
        get { return m_revealMapLayoutSlots; }
    }

    public Transition QuickTimePrompt
    {
        get { return m_quickTimePrompt; }
    }

    public DiceRollStatus DiceRollStatus
    {
        get { return m_diceRollStatus; }
    }

    public CardInfoPanel NewCardInfoPanel
    {
        get { return m_newCardInfoPanel; }
    }
    public CardInfoPanel OldCardInfoPanel
    {
        get { return m_oldCardInfoPanel; }
    }

    public UIColourScheme ColourScheme
    {
        get { return m_colourScheme; }
    }

    public AltCardBrowserNavBar AltCardBrowserNavBar
    {
        get { return m_altCardBrowserNavBar; }
    }

    /// <summary>
    /// Holds the most recently awakened UI2D.
    /// </summary>
    private static UI2D m_instance;

    public static UI2D Instance
    {
        // Outside play mode, a missing instance is looked up in the scene on demand. In play mode
        // it is null until Awake runs and again after OnDestroy.
        get { if (!Application.isPlaying && m_instance == null) m_instance = FindObjectOfType<UI2D>(); return m_instance; }
    }

    protected override void Awake()
    {
        // The base call caches UIRoot before the instance is published, so UIRoot is ready for
        // anyone who reads Instance.
        base.Awake();

        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    /**
     * Stores the highlight flag of a nav bar element in the profile's key data
     * and toggles the nav bar effect for that element.
     * param NavBarControl.NavElementTag
     * param bool, to light up the nav bar or not
     **/
    public void HighlightNavBarElement(NavBarControl.NavElementTag a_navBarId, bool a_show = true)
    {
        var data = ProfileManager.Instance.Profile.KeyData;
        // The key is the tag's enum name and the value is 1 or 0, so the flag can be read back as
        // an int.
        data.SetInt(a_navBarId.ToString(), a_show == true ? 1 : 0);

        // Only the primary nav bar shows the effect.
        this.PrimaryNavBar.ToggleNavBarEffect(a_navBarId, a_show);
    }
}
