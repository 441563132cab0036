/*
 * Drives the start screen's main menu. Start waits for AddonManager.Instance, then wires the
 * button actions and, unless the goblin UI is used, a content feed placed in the button grid. The
 * public OnReady may first show pending add-on messages, then pushes the ready menu and runs
 * WaitForSelection. That coroutine shows or hides buttons and banners depending on whether the
 * profile collection counts as a new game, waits for the menu manager to finish transitioning, and
 * locks selection onto the group. Button handlers close the menu and then hand off to
 * StartScreenController.
 */
using UnityEngine;
using System.Collections;

public class StartScreenUI : MonoBehaviour
{
    [Header( "Menus" )]
    [SerializeField]
    private Menu m_readyMenu = null;

    [Header( "Selection" )]
    [SerializeField]
    private UISelectableGroup m_selectableGroup = null;

    [Header( "Prefabs" )]
    [SerializeField]
    private ContentFeed m_contentFeedPrefab = null;

    [Header( "Dialogues" )]
    [SerializeField]
    private Dialogue m_newGameModPopup = null;

    [Header( "Modding" )]
    [SerializeField]
    private GameObject m_moddingContinueContainer = null;

    [Header( "Buttons" )]
    [SerializeField]
    private UISelectable m_continueButton = null;

    [SerializeField]
    private UISelectable m_newGameButton = null;

    [SerializeField]
    private UISelectable m_loadGameButton = null;

    [SerializeField]
    private UISelectable m_settingsButton = null;

    [SerializeField]
    private UISelectable m_endlessModeButton = null;

    [SerializeField]
    private UISelectable m_storeButton = null;

    [SerializeField]
    private UISelectable m_modsButton = null;

    [SerializeField]
    private NewsFeedWidget m_newsFeedWidget = null;

    [SerializeField]
    private Transition m_tempInfoLabel = null;

    [Header( "Goblin" )]
    [SerializeField]
    private Transition m_goblinNotificationTransition = null;

    [SerializeField]
    private Transform m_goblinNewBanner = null;

    [SerializeField]
    private Transform m_goblinFeatureBanner = null;

    [SerializeField]
    private UITexture m_featureBannerTexture = null;

    [SerializeField]
    private UILabel m_featureBannerLabel = null;

    [SerializeField]
    private GameObject m_newDLCContent = null;

    [Header( "Positioning" )]
    [SerializeField]
    private WorldToScreenAnchor m_worldAnchor = null;

    [SerializeField]
    private UIGrid m_buttonGrid = null;

    [SerializeField]
    private bool m_useGoblinUI = false;

    [Header( "Grid Spacing" )]
    [SerializeField]
    private int m_defaultGridSpacing = 55;
    [SerializeField]
    private int m_modGridSpacing = 45;

    private UISelectable m_firstButton;
    private ContentFeed m_contentFeed;

    private bool m_isNewGame = true;

    private Dialogue m_newGameModDialogue;


    public bool HideDLCMenu
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Start runs as a coroutine, polling each frame until AddonManager exists before wiring
    /// buttons and anchors.
    /// </summary>
    IEnumerator Start()
    {
        m_moddingContinueContainer.SetActive( false );

        while( AddonManager.Instance == null )
        {
            yield return null;
        }

        InitButtons();
        InitAnchors();
    }

    /// <summary>
    /// The controller receives m_worldAnchor by ref, so it may replace it; this is skipped when
    /// there is no controller.
    /// </summary>
    public void InitAnchors()
    {
        if( StartScreenController.Instance != null )
        {
            StartScreenController.Instance.SetLogoAnchors( ref m_worldAnchor );
        }
    }

    void InitButtons()
    {
        if( HideDLCMenu )
        {
            m_storeButton.gameObject.SetActive( false );
        }
        else if( !m_useGoblinUI )
        {
            // Instantiating the feed under the grid lets the grid's Reposition lay it out with the
            // buttons.
            m_contentFeed = Instantiate<ContentFeed>( m_contentFeedPrefab, m_buttonGrid.transform );
            bool success = m_contentFeed.Init();

            // Only a feed whose Init succeeds joins the group. It is then linked below the
            // settings button in both directions, so up/down navigation moves between them.
            if( success )
            {
                var inputField = m_contentFeed.GetComponent<UISelectable>();
                var settingsButton = m_settingsButton.GetComponent<UISelectable>();

                m_selectableGroup.Add( inputField );
                settingsButton.selectOnDown = inputField;
                inputField.selectOnUp = settingsButton;

                inputField.SelectAction = m_contentFeed.OnSelected;
                
            }
        }

        // The mods button shows unless the profile collection counts as a new game, and always
        // shows when there is no ProfileManager.
        if( ProfileManager.Instance != null )
        {
            m_modsButton.gameObject.SetActive( !ProfileUtils.IsNewGame( ProfileManager.Instance.ProfileCollection ) );
        }
        else
        {
            m_modsButton.gameObject.SetActive( true );
        }

        // The endless button starts hidden; InitSelection shows it again only for an existing
        // profile without the goblin UI.
        m_endlessModeButton.gameObject.SetActive( false );

        m_continueButton.SelectAction = OnContinuePressed;
        m_newGameButton.SelectAction = OnNewGamePressed;
        m_loadGameButton.SelectAction = OnLoadGamePressed;
        m_storeButton.SelectAction = OnStorePressed;
        m_settingsButton.SelectAction = OnSettingsPressed;
        m_modsButton.SelectAction = OnModsPressed;

        // Lays the grid out again after the visibility changes above.
        m_buttonGrid.repositionNow = true;
        m_buttonGrid.Reposition();
    }

    /// <summary>
    /// Runs from WaitForSelection right after the ready menu is pushed. Continue is the default
    /// first button.
    /// </summary>
    void InitSelection()
    {
        m_firstButton = m_continueButton;

        bool isNewGame = ProfileUtils.IsNewGame(ProfileManager.Instance.ProfileCollection);

        m_isNewGame = isNewGame;

        // For a new game, only New Game and Settings stay among the buttons, and New Game gets the
        // first hover.
        if( isNewGame )
        {
            m_continueButton.gameObject.SetActive( false );
            m_loadGameButton.gameObject.SetActive( false );
            m_endlessModeButton.gameObject.SetActive( false );
            m_modsButton.gameObject.SetActive( false );
            m_storeButton.gameObject.SetActive( false );

            if (m_contentFeed != null)
            {
                m_contentFeed.gameObject.SetActive(false);
            }

            m_firstButton = m_newGameButton;

            if( m_goblinNotificationTransition != null )
            {
                m_goblinNotificationTransition.SetAutoHide( false );
            }

            if( m_newDLCContent != null )
            {
                m_newDLCContent.SetActive( false );
            }
        }
        else
        {
            // The mod continue container shows only when the current save slot uses mods.
            m_moddingContinueContainer.SetActive( ProfileManager.Instance.SaveSlotData.UsesMods );

            if( m_useGoblinUI )
            {
                m_endlessModeButton.gameObject.SetActive( false );

                if( !HideDLCMenu )
                {
                    if( m_goblinNotificationTransition != null )
                    {
                        var addon = StartScreenHelper.Instance.AddonContent.GetFeaturedAddon();
                        // Shows the plain new banner when there is no featured add-on, and the
                        // feature banner when there is one.
                        m_goblinNewBanner.gameObject.SetActive( addon == null );
                        m_goblinFeatureBanner.gameObject.SetActive( addon != null );

                        if( addon != null )
                        {
                            // A banner image is drawn untinted; without one, the texture is tinted
                            // with the add-on's background colour.
                            if( !string.IsNullOrEmpty( addon.TitleBanner ) )
                            {
                                // Get the image and default label colour
                                var image = AssetBundleManager.Instance.LoadAsset<Texture>( addon.TitleBanner );
                                m_featureBannerTexture.mainTexture = image;
                                m_featureBannerTexture.color = Color.white;
                            }
                            else
                            {
                                m_featureBannerTexture.color = addon.BackgroundColour;
                            }

                            UIUtils.SetLabelText( m_featureBannerLabel, addon.Title, addon.StringLibrary );
                        }

                        m_goblinNotificationTransition.SetAutoShow();
                    }

                    RefreshAddonContentNewState();
                }
            }
            else
            {
                m_endlessModeButton.gameObject.SetActive( true );

                m_storeButton.gameObject.SetActive( false );

                if( m_goblinNotificationTransition != null )
                {
                    m_goblinNotificationTransition.SetAutoHide( false );
                }

                if( m_newDLCContent != null )
                {
                    m_newDLCContent.SetActive( false );
                }
            }
        }

        // The grid is laid out again with the mod spacing after the visibility changes.
        m_buttonGrid.cellHeight = m_modGridSpacing;
        m_buttonGrid.repositionNow = true;
        m_buttonGrid.Reposition();

        if( m_tempInfoLabel != null )
        {
            m_tempInfoLabel.SetAutoHide( false );
        }

        if( !isNewGame )
        {
            // For an existing profile whose LastSaveSVNBuild is at or below 42659, this shows the
            // temporary info label and runs the patch.
            if( ProfileManager.Instance.Profile != null && ProfileManager.Instance.Profile.LastSaveSVNBuild <= 42659 )
            {
                // Show the temporary control upgrade information
                if( m_tempInfoLabel != null )
                {
                    m_tempInfoLabel.SetAutoShow();
                }

                PatchUtils.Standalone_42659_ControlUpgrade();
            }
        }
    }

    void SetSelection()
    {
        // The group is unlocked first so TrySetGroup can take it; it is locked only if that
        // succeeds. The first button is hovered either way.
        UISelection.UnlockGroup( m_selectableGroup );
        if( UISelection.TrySetGroup( m_selectableGroup ) )
        {
            UISelection.LockGroup( m_selectableGroup );
        }

        UISelection.TryHover( m_firstButton );
    }

    void OnContinuePressed( UISelectable a_selectable )
    {
        CloseMenu();

        // Continue opens the mods screen for the save slot when that slot uses mods, and otherwise
        // starts the game directly.
        if( ProfileManager.Instance.SaveSlotData.UsesMods )
        {
            StartScreenController.Instance.OpenMods( ProfileManager.Instance.SaveSlot, false );
        }
        else
        {
            StartScreenController.Instance.StartGame();
        }
    }

    void OnNewGamePressed( UISelectable a_selectable )
    {
        // With no free slots, New Game falls through to the load screen.
        if( ProfileUtils.GetNumFreeSlots( ProfileManager.Instance.ProfileCollection ) == 0 )
        {
            OnLoadGamePressed( a_selectable );
        }
        else
        {
            OnNewGameWithMods( false );
        }
    }

    void OnNewGameWithMods( bool a_usesMods )
    {
        // Closes any open mod dialogue first, so it is not left on screen over the new game.
        if (m_newGameModDialogue != null)
        {
            m_newGameModDialogue.Close();
            m_newGameModDialogue = null;
        }

        ProfileManager.Instance.UnloadProfile();

        if( ProfileManager.Instance.ProfileCollection != null )
        {
            // first new save slot profile. this creates an empty profile
            var emptySlot = ProfileUtils.GetFirstEmptySlot( ProfileManager.Instance.ProfileCollection );
            // -1 means there is no empty slot, in which case no player profile is set after the
            // unload.
            if( emptySlot != -1 )
            {
                ProfileManager.Instance.SetPlayerProfile( emptySlot );
            }

            ProfileManager.Instance.SaveSlotData.UsesMods = a_usesMods;
        }

        CloseMenu();
        StartScreenController.Instance.NewGame();
    }

    void OnLoadGamePressed( UISelectable a_selectable )
    {
        ProfileManager.Instance.UnloadProfile();

        CloseMenu();
        StartScreenController.Instance.LoadGame();
    }

    void OnModsPressed( UISelectable a_selectable )
    {
        CloseMenu();
        StartScreenController.Instance.OpenMods( ProfileManager.Instance.SaveSlot, false );
    }

    void OnStorePressed( UISelectable a_selectable )
    {
        CloseMenu();

        // RefreshAddonContentNewState is passed as a callback so the new-content marker can update
        // after the store.
        StartScreenController.Instance.OpenStore( RefreshAddonContentNewState );
    }

    void RefreshAddonContentNewState()
    {
        if( m_newDLCContent != null )
        {
            // The new-content marker shows only while unseen add-ons exist.
            m_newDLCContent.SetActive( StartScreenHelper.Instance.AddonContent.HasUnseenAddons() );
        }
    }

    void OnSettingsPressed( UISelectable a_selectable )
    {
        // Settings is reached through the pause menu manager and does not close this menu.
        MenuManager.Instance.PauseMenuManager.SetState( PauseMenuManager.StateType.Settings );
    }

    public void OnReady()
    {
        if( !m_isNewGame )
        {
            // Try and display any pending new content msg
            bool visible = AddonManager.Instance.DisplayPendingNewAddons( OnReady2 );

            if( !visible )
            {
                OnReady2();
            }
        }
        else
        {
            OnReady2();
        }
    }

    void OnReady2()
    {
        // Selection stays blocked until SetSelection runs after the menu transition.
        UISelection.BlockSelection( m_selectableGroup );

        MenuManager.Instance.Push( m_readyMenu );
        StartCoroutine( WaitForSelection() );
    }


    IEnumerator WaitForSelection()
    {
        // InitSelection runs right after the push, so visibility is set while the menu transitions
        // in.
        InitSelection();
        while( MenuManager.Instance.IsTransitioning )
        {
            yield return null;
        }
        SetSelection();
    }

    void CloseMenu()
    {
        // Releases the hover and group locks and blocks input before popping, so no button takes
        // input while the menu closes.
        UISelection.UnlockHoveredObject( m_selectableGroup );
        UISelection.UnlockGroup( m_selectableGroup );
        UISelection.BlockSelection( m_selectableGroup );
        MenuManager.Instance.Pop( m_readyMenu.Priority );
    }
}
