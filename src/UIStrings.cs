/*
 * Holds a LocalStringLibrary and a fixed set of StringLink fields assigned in the inspector,
 * exposing each through a read-only property and the library through IStringLibraryOwner. A static
 * Instance points at the most recently awoken component and is cleared only when that same
 * component is destroyed. The class resolves no text itself; it only stores and hands out the
 * links.
 */
using UnityEngine;

public class UIStrings : MonoBehaviour, IStringLibraryOwner
{
    /// <summary>
    /// Exposes the serialized LocalStringLibrary as its StringLibrary base type, which is what
    /// IStringLibraryOwner callers receive.
    /// </summary>
    public StringLibrary StringLibrary
    {
        get { return m_stringLibrary; }
    }

    /// <summary>
    /// Typed as LocalStringLibrary, so the inspector accepts only that component type, while the
    /// property above exposes it more broadly.
    /// </summary>
    [SerializeField]
    private LocalStringLibrary m_stringLibrary;

    /// <summary>
    /// Each property from here on returns its serialized field unchanged; there are no setters, so
    /// the links change only through serialization or the inspector.
    /// </summary>
    public StringLink Yes { get { return m_yes; } }

    /// <summary>
    /// Links are stored as assigned; nothing in this class checks that they match entries in the
    /// library above.
    /// </summary>
    [SerializeField]
    private StringLink m_yes;

    public StringLink No { get { return m_no; } }

    [SerializeField]
    private StringLink m_no;

    public StringLink Equip { get { return m_equip; } }

    [SerializeField]
    private StringLink m_equip;

    public StringLink EquipPrompt { get { return m_equipPrompt; } }

    [SerializeField]
    private StringLink m_equipPrompt;

    public StringLink Reserve { get { return m_reserve; } }

    [SerializeField]
    private StringLink m_reserve;

    public StringLink Confirm { get { return m_confirm; } }

    [SerializeField]
    private StringLink m_confirm;

    public StringLink Redraw { get { return m_redraw; } }

    [SerializeField]
    private StringLink m_redraw;

    public StringLink PromptRedraw { get { return m_promptRedraw; } }

    [SerializeField]
    private StringLink m_promptRedraw;

    public StringLink Continue { get { return m_continue; } }

    [SerializeField]
    private StringLink m_continue;

    public StringLink Back { get { return m_back; } }

    [SerializeField]
    private StringLink m_back;

    public StringLink Ignore { get { return m_ignore; } }

    [SerializeField]
    private StringLink m_ignore;

    public StringLink Retry { get { return m_retry; } }

    [SerializeField]
    private StringLink m_retry;

    public StringLink PendulumRetryPrompt { get { return m_pendulumRetryPrompt; } }

    [SerializeField]
    private StringLink m_pendulumRetryPrompt;

    public StringLink DiceReroll { get { return m_diceReroll; } }

    [SerializeField]
    private StringLink m_diceReroll;

    public StringLink Select { get { return m_select; } }

    [SerializeField]
    private StringLink m_select;

    public StringLink Discard { get { return m_discard; } }

    [SerializeField]
    private StringLink m_discard;

    public StringLink DiscardCardPrompt { get { return m_discardCardPrompt; } }

    [SerializeField]
    private StringLink m_discardCardPrompt;

    public StringLink DiscardCardsPrompt { get { return m_discardCardsPrompt; } }

    [SerializeField]
    private StringLink m_discardCardsPrompt;

    public StringLink AnnouncementCard { get { return m_announcementCard; } }

    [SerializeField]
    private StringLink m_announcementCard;

    public StringLink AnnouncementCards { get { return m_announcementCards; } }

    [SerializeField]
    private StringLink m_announcementCards;

    public StringLink CardTypeDetailedTemplate { get { return m_cardTypeDetailedTemplate; } }

    [SerializeField]
    private StringLink m_cardTypeDetailedTemplate;

    public StringLink StatGain { get { return m_statGain; } }

    [SerializeField]
    private StringLink m_statGain;

    public StringLink StatLose { get { return m_statLose; } }

    [SerializeField]
    private StringLink m_statLose;

    public StringLink CompanionStatGain { get { return m_companionStatGain; } }

    [SerializeField]
    private StringLink m_companionStatGain;

    public StringLink CompanionStatLose { get { return m_companionStatLose; } }

    [SerializeField]
    private StringLink m_companionStatLose;

    public StringLink DefenceGain { get { return m_defenceGain; } }

    [SerializeField]
    private StringLink m_defenceGain;

    public StringLink DefenceLose { get { return m_defenceLose; } }

    [SerializeField]
    private StringLink m_defenceLose;

    /// <summary>
    /// From this property on, the same pass-through pattern uses block-bodied getters with
    /// identical behaviour.
    /// </summary>
    public StringLink CombatFloatingTextMiss
    {
        get { return m_combatFloatingTextMiss; }
    }

    [SerializeField]
    private StringLink m_combatFloatingTextMiss;

    public StringLink Buy
    {
        get { return m_buy; }
    }

    [SerializeField]
    private StringLink m_buy;

    public StringLink BuyPrompt
    {
        get { return m_buyPrompt; }
    }

    [SerializeField]
    private StringLink m_buyPrompt;

    public StringLink Sell
    {
        get { return m_sell; }
    }

    [SerializeField]
    private StringLink m_sell;

    public StringLink SellPrompt
    {
        get { return m_sellPrompt; }
    }

    [SerializeField]
    private StringLink m_sellPrompt;

    public StringLink SacrificeForPoints
    {
        get { return m_sacrificeForPoints; }
    }

    [SerializeField]
    private StringLink m_sacrificeForPoints;

    public StringLink SacrificeForPointsPrompt
    {
        get { return m_sacrificeForPointsPrompt; }
    }

    [SerializeField]
    private StringLink m_sacrificeForPointsPrompt;

    public StringLink GainForPoints
    {
        get { return m_gainForPoints; }
    }

    [SerializeField]
    private StringLink m_gainForPoints;

    public StringLink GainForPointsPrompt
    {
        get { return m_gainForPointsPrompt; }
    }

    [SerializeField]
    private StringLink m_gainForPointsPrompt;

    public StringLink Inspect
    {
        get { return m_inspect; }
    }

    [SerializeField]
    private StringLink m_inspect;

    public StringLink DiceRerollPrompt
    {
        get { return m_diceRerollPrompt; }
    }

    [SerializeField]
    private StringLink m_diceRerollPrompt;

    public StringLink ChallengeFail 
    { 
        get { return m_challengeFail; } 
    }

    [SerializeField]
    private StringLink m_challengeFail;

    public StringLink MonsterCardTitle
    {
        get { return m_monsterCardTitle; }
    }

    [SerializeField]
    private StringLink m_monsterCardTitle;

    public StringLink ChallengeTierRequirement
    {
        get { return m_challengeTierRequirement; }
    }

    [SerializeField]
    private StringLink m_challengeTierRequirement;

    public StringLink ChallengeNonStoryRequirement
    {
        get { return m_challengeNonStoryRequirement; }
    }

    [SerializeField]
    private StringLink m_challengeNonStoryRequirement;

    public StringLink SpecificChallengeRequirement
    {
        get { return m_specificChallengeRequirement; }
    }

    [SerializeField]
    private StringLink m_specificChallengeRequirement;

    public StringLink TwitchVote
    {
        get { return m_twitchVote; }
    }

    [SerializeField]
    private StringLink m_twitchVote;

    public StringLink AdventureChoiceFirst
    {
        get { return m_adventureChoiceFirst; }
    }

    [SerializeField]
    private StringLink m_adventureChoiceFirst;

    public StringLink AdventureChoiceNext
    {
        get { return m_adventureChoiceNext; }
    }

    [SerializeField]
    private StringLink m_adventureChoiceNext;

    public StringLink EndlessModeChallengeRequirement
    {
        get { return m_endlessChallengeRequirement; }
    }

    [SerializeField]
    private StringLink m_endlessChallengeRequirement;

    public StringLink DLCRequirement
    {
        get { return m_dlcRequirement; }
    }

    [SerializeField]
    private StringLink m_dlcRequirement;

    public StringLink PoisonStackStart
    {
        get { return m_poisonStackStart; }
    }

    [SerializeField]
    private StringLink m_poisonStackStart;

    public StringLink PoisonStackIncrease
    {
        get { return m_poisonStackIncrease; }
    }

    [SerializeField]
    private StringLink m_poisonStackIncrease;

    public StringLink PoisonStackDecrease
    {
        get { return m_poisonStackDecrease; }
    }

    [SerializeField]
    private StringLink m_poisonStackDecrease;

    public StringLink PoisonStackCure
    {
        get { return m_poisonStackCure; }
    }

    [SerializeField]
    private StringLink m_poisonStackCure;
    
    /// <summary>
    /// Stays null until an instance has run Awake.
    /// </summary>
    private static UIStrings m_instance;
    public static UIStrings Instance { get { return m_instance; } }

    /// <summary>
    /// A later instance's Awake replaces the reference, so with several instances the last one to
    /// wake wins.
    /// </summary>
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        // Clears only when this instance is the current one, so destroying an older, replaced
        // instance leaves the newer reference intact.
        if (m_instance == this) m_instance = null;
    }
}
