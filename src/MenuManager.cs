using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

#if USING_BUG_REPORT && !DISABLE_BUG_REPORTS
using Fentera.BugReporter;
#endif // USING_BUG_REPORT && !DISABLE_BUG_REPORTS

using System.Linq;
using System.Text;

public class MenuManager : MonoBehaviour
{
	#region Classes/Structs/Enums/Delegates

	public enum StackPriority
	{
		Primary,
		Secondary,
		Dialogue,
		Failure
	}

	#endregion // Classes/Structs/Enums/Delegates

	#region Properties

	public static MenuManager Instance { get { return m_instance; } }

	public List<MenuStack> MenuStacks { get { return m_menuStacks; } }

	public Dialogue EncounterPromptDialoguePrefab { get { return m_encounterPromptDialoguePrefab; } }

	public Menu DeckBuilderSelectModeMenu { get { return m_deckBuilderSelectModeMenu; } }

	public Menu BossBattleLoadoutMenu { get { return m_bossBattleLoadoutMenu; } }

	public PauseMenuManager PauseMenuManager { get { return m_pauseMenuManager; } }

	public Menu ScoreboardMenu{ get { return m_scoreboardMenu; } }

	public Menu EncounterMenu { get { return m_encounterMenu; } }

	public Menu MapMenu { get { return m_mapMenu; } }

	public Menu MapViewMenu { get { return m_mapViewMenu; } }

	public Menu ActivationMenu { get { return m_activationMenu; } }

	public Menu FameUnlockMenu { get { return m_fameUnlockMenu; } }

	public Menu CombatTaskMenu { get { return m_combatTaskMenu; } }

	public Menu DiceTaskMenu { get { return m_diceTaskMenu; } }

	public Menu PendulumMenu { get { return m_pendulumMenu; } }

	public Menu ScoreMenu { get { return m_scoreMenu; } }

	public Transform DialogueRoot { get { return m_dialogueRoot; } }

	public Transition LoadSpinner { get { return m_loadSpinner; } }

	public Menu LoadingMenu { get { return m_loadingMenu; } }

	public Menu IntroMenu { get { return m_introMenu; } }

	public Menu WheelMenu { get { return m_wheelMenu; } }

	public EndRunMenuManager EndRunMenuManager { get { return m_endRunMenuManager; } }

    public AttachmentGroup UIAttachmentGroup { get { return m_uiAttachmentGroup; } }

#pragma warning disable 0649

	public AddonContentPrePurchaseUI AddonPrePurchase { get { return m_addonPrePurchase; } }

#pragma warning restore 0649
	
	public Dialogue GenericConfirmationPopup { get { return m_genericConfirmationPopup; } }

	public Dialogue ApprenticeModeSuggestDialogue { get { return m_apprenticeModeSuggestDialog; } }

	public bool Paused
	{
		get
		{
			return m_paused;
		}
		set
		{
			m_paused = value;
			if (Game.Instance != null)
			{
				Time.timeScale = m_paused ? 0.0f : Game.Instance.TimeScale;
			}
		}
	}

	public bool IsTransitioning
	{
		get
		{
			foreach (MenuStack s in m_menuStacks)
			{
				if (s.IsTransitioning) return true;
			}
			return false;
		}
	}

	#endregion // Properties

	#region Methods - Public

	public int GetStackIndex(StackPriority a_priority)
	{
		int index = m_menuStacks.FindIndex(s => s.Priority == a_priority);
		return index;
	}

	public MenuStack GetStack(StackPriority a_priority)
	{
		int index = GetStackIndex(a_priority);
		return m_menuStacks[index];
	}

	public bool CheckPriority(int a_index)
	{
		for (int i = m_menuStacks.Count - 1; i > a_index; i--)
		{
			MenuStack stack = m_menuStacks[i];
			if (stack.CurrentMenu() != null)
			{
				return false;
			}
		}
		return true;
	}

	public Menu CurrentMenu(StackPriority a_priority)
	{
		int index = GetStackIndex(a_priority);
		return m_menuStacks[index].CurrentMenu();
	}

	public bool Pop(StackPriority a_priority)
	{
		int index = GetStackIndex(a_priority);
		if (!CheckPriority(index))
		{
			return false;
		}

		MenuStack stack = m_menuStacks[index];
		stack.Pop();
		return true;
	}

	public bool PopAll(StackPriority a_priority)
	{
		int index = GetStackIndex(a_priority);
		if (!CheckPriority(index))
		{
			return false;
		}

		MenuStack stack = m_menuStacks[index];
		stack.PopAll();
		return true;
	}

	public bool PopToAndPush(Menu a_popTo, Menu a_push)
	{
		int index = GetStackIndex(a_popTo.Priority);
		if (!CheckPriority(index))
		{
			return false;
		}

		m_menuStacks[index].PopToAndPush(a_popTo, a_push);
		return true;
	}

	public bool PopTo(Menu a_menu)
	{
		int index = GetStackIndex(a_menu.Priority);
		if (!CheckPriority(index))
		{
			return false;
		}

		MenuStack stack = m_menuStacks[index];
		stack.PopTo(a_menu);
		return true;
	}

	public bool Push(Menu a_menu)
	{
		int index = GetStackIndex(a_menu.Priority);
		if (!CheckPriority(index))
		{
			return false;
		}

		m_menuStacks[index].Push(a_menu);
		return true;
	}

	public bool StackContains(Menu a_menu)
	{
		int index = GetStackIndex(a_menu.Priority);
		return m_menuStacks[index].StackContains(a_menu);
	}

	public bool PopAndPush(Menu a_menu)
	{
		int index = GetStackIndex(a_menu.Priority);
		if (!CheckPriority(index))
		{
			return false;
		}

		m_menuStacks[index].PopAndPush(a_menu);
		return true;
	}

	public void InjectMenu(Menu a_menu, int a_index)
	{
		int index = GetStackIndex(a_menu.Priority);
		m_menuStacks[index].Inject(a_menu, a_index);
	}

	public bool RemoveMenu(Menu a_menu)
	{
		int index = GetStackIndex(a_menu.Priority);
		return m_menuStacks[index].Remove(a_menu);
	}
    public Dialogue GetControlTutorialPrefab(InControl.InputDevice a_inputDevice, bool a_isController)
    {
        return m_genericTutorialDialogPrefab;
    }

    public void ClearHigherPriorities(StackPriority a_priority)
    {
        int stackIndex = GetStackIndex(a_priority);
        for (int i = m_menuStacks.Count - 1; i > stackIndex; i--)
        {
            m_menuStacks[i].PopTo(null);
        }
    }

    #endregion // Methods

    #region Methods - Private

    private void Awake()
    {
        m_instance = this;

        Array stackPriorities = Enum.GetValues(typeof(StackPriority));
        for (int i = stackPriorities.Length - 1; i >= 0; i--)
        {
            StackPriority p = (StackPriority)stackPriorities.GetValue(i);
            int count = m_menuStacks.Count(s => s.Priority == p);
        }

        m_menuStacks = m_menuStacks.OrderBy(s => s.Priority).ToList();
        Go.defaultUpdateType = GoUpdateType.TimeScaleIndependentUpdate;

        #if USING_BUG_REPORT && !DISABLE_BUG_REPORTS
        BugReporterUtils.OnAdditionalDataCollectionEvent += OnBugReportDataCollectionEvent;
        #endif // USING_BUG_REPORT && !DISABLE_BUG_REPORTS
    }

    private void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }

        #if USING_BUG_REPORT && !DISABLE_BUG_REPORTS
        BugReporterUtils.OnAdditionalDataCollectionEvent -= OnBugReportDataCollectionEvent;
        #endif // USING_BUG_REPORT && !DISABLE_BUG_REPORTS
    }

    private Dictionary<string, string> OnBugReportDataCollectionEvent()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        StringBuilder bob = new StringBuilder();
        foreach (MenuStack menuStack in m_menuStacks)
        {
            List<Menu> menus = menuStack.Stack;
            if (menus.Count > 0)
            {
                bob.Length = 0;
                foreach (Menu menu in menus)
                {
                    bob.Append(menu.name).Append(", ");
                }
                bob.Length -= 2;
                data.Add(string.Format("Menu ({0}): stack", menuStack.Priority), bob.ToString());
            }
            else
            {
                data.Add(string.Format("Menu ({0}): stack", menuStack.Priority), "empty");
            }
        }

        return data;
    }

    #endregion // Methods

    #region Members

    static MenuManager m_instance;

    [SerializeField]
    Transform m_dialogueRoot;

    [SerializeField]
    Menu m_deckBuilderSelectModeMenu;

    [SerializeField]
    Menu m_bossBattleLoadoutMenu;

    [SerializeField]
    PauseMenuManager m_pauseMenuManager;

    [SerializeField]
    Menu m_scoreboardMenu;

    [SerializeField]
    Menu m_loadingMenu;

    [SerializeField]
    UIControllerDialogue m_kmControlTutorialPrefab;

    [SerializeField]
    UIControllerDialogue m_ps4ControlTutorialPrefab;

    [SerializeField]
    UIControllerDialogue m_ps3ControlTutorialPrefab;

    [SerializeField]
    UIControllerDialogue m_xbox360ControlTutorialPrefab;

    [SerializeField]
    UIControllerDialogue m_xboneControlTutorialPrefab;

    [SerializeField]
    Dialogue m_kmControlTutorialDialogPrefab;

    [SerializeField]
    Dialogue m_genericTutorialDialogPrefab;

    [SerializeField]
    Menu m_mapMenu;

    [SerializeField]
    Menu m_mapViewMenu;

    [SerializeField]
    Menu m_encounterMenu;

    [SerializeField]
    Menu m_activationMenu;

    [SerializeField]
    Menu m_fameUnlockMenu;

    [SerializeField]
    Menu m_combatTaskMenu;

    [SerializeField]
    Menu m_diceTaskMenu;

    [SerializeField]
    Menu m_pendulumMenu;

    [SerializeField]
    Menu m_scoreMenu;

    [SerializeField]
    Menu m_introMenu;

    [SerializeField]
    Menu m_wheelMenu;

    [SerializeField]
    Dialogue m_encounterPromptDialoguePrefab;

    [SerializeField]
    Transition m_loadSpinner;

    [SerializeField]
    EndRunMenuManager m_endRunMenuManager;

    [SerializeField]
    AttachmentGroup m_uiAttachmentGroup;

#pragma warning disable 0649

    [SerializeField]
    AddonContentPrePurchaseUI m_addonPrePurchase;

#pragma warning restore 0649

	[SerializeField]
	Dialogue m_apprenticeModeSuggestDialog;

	[SerializeField]
	Dialogue m_apprenticeModeSuggestDialogConsole;

    [SerializeField]
    Dialogue m_genericConfirmationPopup;

	[SerializeField] List<MenuStack> m_menuStacks = new List<MenuStack>();

	bool m_paused;

    #endregion //Members
}
