/*
 * Singleton for the boss loadout screen. It holds the scene references that its state machine's
 * states read through properties, maps equipment cards to inventory slots, and equips cards
 * through BossBattleHelper. Awake sets the instance and initialises the state machine, and Start
 * then registers the slot selectables and pushes the Closed state. Open resets StartGame, stores a
 * callback and pushes the In state. Close saves the deck, the loadout, the challenge and the
 * profile, sends the challenge container's cards back, removes the deck builder camera and passes
 * StartGame to the stored callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIBossLoadout : MonoBehaviour
{
	[SerializeField]
	UIBossLoadoutStateMachine m_stateMachine;

    [SerializeField]
    UISelectableGroup m_selectableGroup;

    [SerializeField]
    UISelectableGroup m_slotSelectableGroup;

    [SerializeField]
    Menu m_inspectMenu;

    [SerializeField]
    CardInfoPanel m_inspectCardInfoPanel;

    [SerializeField]
    CardContainerLayout m_zoomLayoutPrefab;

    [SerializeField]
    UIInventorySlot m_2HWeaponSlot;

    [SerializeField]
    UIInventorySlot m_shieldSlot;

    [SerializeField]
    UIInventorySlot m_artifactSlot;

    [SerializeField]
    UIInventorySlot m_armourSlot;

    [SerializeField]
    UIInventorySlot m_helmSlot;

    [SerializeField]
    UIInventorySlot m_1HWeaponSlot;

    [SerializeField]
    UIInventorySlot m_DWWeaponSlot;

    [SerializeField]
    CardContainer m_stackContainerPrefab;

    [SerializeField]
    CardContainer m_cardPoolContainer;

    [SerializeField]
    Menu m_menu;

    [SerializeField]
    Transition m_browserUITransition;

    [SerializeField]
    UIInventoryBrowserButton m_browserLeftButton;

    [SerializeField]
    UIInventoryBrowserButton m_browserRightButton;

    [SerializeField]
    Transform m_slotsTransform;

    [SerializeField]
    Transform m_slotsPositionTop;

    [SerializeField]
    Transform m_slotsPositionCentre;

    [Header("Inventory Summaries")]

    [SerializeField]
    InventoryCardSummary m_InventorySummaryPrefab;

    [SerializeField]
    Transform m_InventorySummaryContainer;


    /// <summary>
    /// Set in Awake. OnDestroy clears it only while it still points to this object, so destroying
    /// an older copy does not wipe out a newer one.
    /// </summary>
    private static UIBossLoadout m_instance;
    public static UIBossLoadout Instance
    {
        get { return m_instance; }
    }

    public UIBossLoadoutStateMachine StateMachine
    {
        get { return m_stateMachine; }
    }

    private CardContainer m_returnContainer;

    private UIInventorySlot m_activeSlot;

    private Card m_inspectedCard;

    /// <summary>
    /// Stored by Open and called by Close with the value of StartGame.
    /// </summary>
    private Action<bool> m_callback;

    public UIInventorySlot ActiveSlot
    {
        get { return m_activeSlot; }
        set { m_activeSlot = value; }
    }

    public Card InspectedCard
    {
        get { return m_inspectedCard; }
        set { m_inspectedCard = value; }
    }

    public UISelectableGroup SelectableGroup
	{
        get { return m_selectableGroup; }
	}

    public UISelectableGroup SlotSelectableGroup
    {
        get { return m_slotSelectableGroup; }
    }

    public Menu InspectMenu
    {
        get { return m_inspectMenu; }
    }

    public CardInfoPanel InspectCardInfoPanel
    {
        get { return m_inspectCardInfoPanel; }
    }

    public CardContainerLayout ZoomLayoutPrefab
    {
        get { return m_zoomLayoutPrefab; }
    }

    /// <summary>
    /// Open resets this to false, so a value left over from an earlier session never reaches the
    /// next callback.
    /// </summary>
    public bool StartGame { get; set; }

    public Menu Menu
    {
        get { return m_menu; }
    }

    public SelectionNavBar NavBar
    {
        get { return UI2D.Instance.PrimaryNavBar; }
    }

    public Transition BrowserUITransition
    {
        get { return m_browserUITransition; }
    }

    public UIInventoryBrowserButton BrowserLeftButton
    {
        get { return m_browserLeftButton; }
    }

    public UIInventoryBrowserButton BrowserRightButton
    {
        get { return m_browserRightButton; }
    }

    public CardContainer ReturnContainer
    {
        get { return m_returnContainer; }
        set { m_returnContainer = value; }
    }

    public SimpleState ActiveState
    {
        get { return m_stateMachine.ActiveState; }
    }

    public InventoryCardSummary InventoryCardSummary
    {
        get { return m_InventorySummaryPrefab; }
    }
     
    public Transform InventoryCardContainer
    {
        get { return m_InventorySummaryContainer; }
    }
    public Transform SlotsTransform
    {
        get { return m_slotsTransform; }
    }
    public Transform SlotsPositionTop
    {
        get { return m_slotsPositionTop; }
    }
    public Transform SlotsPositionCentre
    {
        get { return m_slotsPositionCentre; }
    }

    public CardContainer CardPoolContainer
    {
        get { return m_cardPoolContainer; }
    }

    /// <summary>
    /// The slots are yielded in a fixed order: two-handed, one-handed, shield, dual-wield,
    /// artifact, armour, helm. Start adds each slot container's selectable to SlotSelectableGroup
    /// in that order.
    /// </summary>
    public IEnumerable<UIInventorySlot> Slots
    {
        get
        {
            yield return m_2HWeaponSlot;
            yield return m_1HWeaponSlot;
            yield return m_shieldSlot;
            yield return m_DWWeaponSlot;
            yield return m_artifactSlot;
            yield return m_armourSlot;
            yield return m_helmSlot;
        }
    }



    void Awake()
    {
        m_instance = this;

        // Init runs in Awake, so the state machine already has its owner when Start pushes the
        // Closed state.
        m_stateMachine.Init(this);
    }
    

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }


    void Start()
    {
        foreach (UIInventorySlot uiSlot in Slots)
        {
            SlotSelectableGroup.Add(uiSlot.Container.Selectable);
        }

        StateMachine.Push<UIBossLoadoutState_Closed>();
	}


    // when the loadout gets changed
    public void LoadoutEquipment(EquipmentCard a_equipmentCard, Action<bool> a_callback)
    {
        // The card's selection is blocked before equipping. If EquipCard returns false, an
        // ArgumentOutOfRangeException is thrown and the callback is never called; otherwise the
        // callback receives true.
        UISelection.BlockSelection(a_equipmentCard.Selectable);

        BossBattleHelper bbh = BossBattleHelper.Instance;

        if (!bbh.EquipCard(Challenge.Instance, a_equipmentCard))
		{
			throw new ArgumentOutOfRangeException ();
		}

        if (a_callback != null)
        {
            a_callback(true);
        }
    }

    // The slot that a card will go into
    public UIInventorySlot GetEquipmentSlot(EquipmentCard a_card)
    {
        Equipment.EquipmentType word = a_card.EquipmentCategory;
        // For the Weapon category, the card's Equipment has to be a WeaponRef, because its
        // Handedness is read below.
        WeaponRef weapon = a_card.Equipment as WeaponRef;

        // Weapons are placed by handedness and every other category maps to a single slot; an
        // unknown category or handedness throws ArgumentOutOfRangeException.
        switch (word)
        {
            case Equipment.EquipmentType.Weapon:
                switch (weapon.Handedness)
                {
                    case Handedness.TwoHanded:
                        return m_2HWeaponSlot;
                    case Handedness.OneHanded:
                        return m_1HWeaponSlot;
                    case Handedness.DualWielding:
                        return m_DWWeaponSlot;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            case Equipment.EquipmentType.Shield:
                return m_shieldSlot;
            case Equipment.EquipmentType.Armour:
                return m_armourSlot;
            case Equipment.EquipmentType.Helm:
                return m_helmSlot;
            case Equipment.EquipmentType.Artifact:
                return m_artifactSlot;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void RefreshBrowserButtons(int a_leftCounter, int a_rightCounter)
    {
        RefreshBrowserButton(BrowserLeftButton, a_leftCounter);
        RefreshBrowserButton(BrowserRightButton, a_rightCounter);
    }


    private void RefreshBrowserButton(UIInventoryBrowserButton a_button, int a_counter)
    {
        // A count above zero shows the button with that number, and zero or less hides it while
        // leaving Counter as it was; RefreshBrowserButtons(0, 3) hides the left button and shows
        // the right one with 3.
        if (a_counter > 0)
        {
            a_button.Show();
            a_button.Counter = a_counter;
        }
        else
        {
            a_button.Hide();
        }
    }

    public void Open(System.Action<bool> a_callback)
    {
        StartGame = false;

        // The state machine's OnOpen runs before the In state is pushed.
        m_stateMachine.OnOpen();

        m_callback = a_callback;

        m_stateMachine.Push<UIBossLoadoutState_In>();
    }

    public void Close()
    {
        Player.Instance.SaveDeckCardSet();
        Player.Instance.SaveLoadoutCardSet();

        Challenge.SaveToProfile(Challenge.Instance);

        // The async profile save starts only after the deck, the loadout and the challenge have
        // been written to the profile.
        ProfileManager.Instance.SaveAsync();

        // Move challenge container cards back where they belong
        while (DeckBuilder.Instance.ChallengeContainer.Cards.Count > 0)
        {
            // The loop ends only when the container is empty, so each Back call must take its card
            // out of ChallengeContainer.
            Card topCard = DeckBuilder.Instance.ChallengeContainer.TopCard;
            topCard.Back();
        }

        CardCamera.Instance.Remove(CardCamera.Instance.DeckBuilderCamera);

        // The callback receives whatever StartGame holds by now; a null callback is skipped.
        if (m_callback != null)
            m_callback(StartGame);
    }
}
