/*
 * Exposes a read-only view of the live game state as properties: the current encounter and
 * challenge, the player's equipment and customisation, the map and any running minigame. Card
 * results come back as new CardLink wrappers and text as StringLink values. Each getter looks up
 * the relevant static Instance singleton when it is read, so nothing is cached. Most getters
 * return null, 0, -1 or an empty list when that singleton is absent. The minigame result getters
 * instead throw unless their task is running, so callers should test the matching IsRunning flag
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera.EnvironmentalStates;
using UnityEngine;

public class GameCardTableVars : MonoBehaviour
{
    /// <summary>
    /// Assigned in the Unity inspector and handed out unchanged by SimplePathAgent; it stays null
    /// if left unassigned, and it is the only state this component stores.
    /// </summary>
    [SerializeField]
    SimplePathAgent m_simplePathAgent;

    public GameCardTableVars()
    {
    }

    /// <summary>
    /// Forwards the debug menu's static flag, so every instance of this component reports the same
    /// value.
    /// </summary>
    public bool EditorDebug
    {
        get
        {
            return DebugMenu_Cheats.EditorDebug;
        }
    }

    /// <summary>
    /// Each read constructs a new CardLink around the encounter's card, so callers get a fresh
    /// wrapper every time rather than a shared one.
    /// </summary>
    public CardLink CurrentEncounterCard
    {
        get
        {
            return Encounter.Instance != null ? new CardLink(Encounter.Instance.Card) : null;
        }
    }

    public CardLink CompanionCard
    {
        get
        {
            return Player.Instance != null ? new CardLink(Player.Instance.CompanionCard) : null;
        }
    }

    /// <summary>
    /// Each equipment getter checks both the player and the slot data before wrapping the slot's
    /// Card; an empty slot yields null, the same as having no player.
    /// </summary>
    public CardLink WeaponCard
    {
        get
        {
            return Player.Instance != null && Player.Instance.InventoryData.Weapon != null ? new CardLink(Player.Instance.InventoryData.Weapon.Card) : null;
        }
    }

    public CardLink ShieldCard
    {
        get
        {
            return Player.Instance != null && Player.Instance.InventoryData.Shield != null ? new CardLink(Player.Instance.InventoryData.Shield.Card) : null;
        }
    }

    public CardLink ArtifactCard
    {
        get
        {
            return Player.Instance != null && Player.Instance.InventoryData.Artifact != null ? new CardLink(Player.Instance.InventoryData.Artifact.Card) : null;
        }
    }

    public CardLink ArmourCard
    {
        get
        {
            return Player.Instance != null && Player.Instance.InventoryData.Armour != null ? new CardLink(Player.Instance.InventoryData.Armour.Card) : null;
        }
    }

    public CardLink HelmCard
    {
        get
        {
            return Player.Instance != null && Player.Instance.InventoryData.Helm != null ? new CardLink(Player.Instance.InventoryData.Helm.Card) : null;
        }
    }

    /// <summary>
    /// Builds a new list on every read by casting the inventory's equipped cards to Card and
    /// linking each one; returns null, not an empty list, when there is no player.
    /// </summary>
    public List<CardLink> EquippedCards
    {
        get
        {
            return Player.Instance != null ? Player.Instance.InventoryData.EquippedCards.Cast<Card>().Link<Card, CardLink>().ToList<CardLink>() : null;
        }
    }

    public SimplePathAgent SimplePathAgent
    {
        get
        {
            return m_simplePathAgent;
        }
    }

    public CardLink ChallengeCard
    {
        get
        {
            Challenge instance = Challenge.Instance;
            return instance != null ? new CardLink(instance.Card) : null;
        }
    }

    /// <summary>
    /// Walks companion link, resolved CompanionCard, then primary AI reference; the first missing
    /// step returns null instead of throwing.
    /// </summary>
    public StringLink CompanionName
    {
        get
        {
            CardLink companionCard = CompanionCard;
            if (companionCard == null)
                return null;
            // The downcast uses as, so a resolved card of another type produces null rather than
            // an InvalidCastException.
            CompanionCard card = companionCard.Resolve() as CompanionCard;
            if (card == null)
                return null;
            AIRef primaryAiRef = card.PrimaryAIRef;
            return primaryAiRef != null ? primaryAiRef.Name : null;
        }
    }

    /// <summary>
    /// Returns 0 both when there is no usable companion and when the companion really has zero
    /// disabled steps; callers cannot tell these apart.
    /// </summary>
    public int CompanionDisabledSteps
    {
        get
        {
            CardLink companionCard = CompanionCard;
            if (companionCard == null)
                return 0;
            CompanionCard card = companionCard.Resolve() as CompanionCard;
            return card != null ? card.DisabledSteps : 0;
        }
    }

    public StringLink PlayerGender
    {
        get
        {
            // Any gender value other than Male maps to the Female string.
            return !(Player.Instance != null) ? null : (Player.Instance.Customisation.Gender == global::PlayerGender.Male ? GlobalStrings.Instance.Male : GlobalStrings.Instance.Female);
        }
    }

    public StringLink PlayerOrigin
    {
        get
        {
            if (!(Player.Instance != null))
                return null;
            // Only the four listed ethnicities map to origin strings; any other enum value falls
            // to the default case and yields null.
            switch (Player.Instance.Customisation.Ethnicity)
            {
                case PlayerEthnicity.African:
                    return GlobalStrings.Instance.Origin_AF;
                case PlayerEthnicity.Asian:
                    return GlobalStrings.Instance.Origin_AS;
                case PlayerEthnicity.Caucasian:
                    return GlobalStrings.Instance.Origin_CA;
                case PlayerEthnicity.Hispanic:
                    return GlobalStrings.Instance.Origin_HI;
                default:
                    return null;
            }
        }
    }

    public StringLink PlayerSigil
    {
        get
        {
            if (!(Player.Instance != null))
                return null;
            int sigil = Player.Instance.Customisation.Sigil;
            StringLink[] sigils = GlobalStrings.Instance.Sigils;
            // The stored sigil is an index into the global sigil table and must lie in [0,
            // Length). With four sigils, index 4 or -1 returns null instead of throwing
            // IndexOutOfRangeException.
            if (sigils == null || sigil < 0 || sigil >= sigils.Length)
                return null;
            return sigils[sigil];
        }
    }

    /// <summary>
    /// -1 marks that no player exists, so it is distinct from any non-negative style index.
    /// </summary>
    public int PlayerStyle
    {
        get
        {
            return !(Player.Instance != null) ? -1 : Player.Instance.Customisation.Style;
        }
    }

    public int PlayerColour
    {
        get
        {
            return !(Player.Instance != null) ? -1 : Player.Instance.Customisation.Colour;
        }
    }

    /// <summary>
    /// Always returns a list, which is empty when there is no map or layout.
    /// </summary>
    public List<CardLink> MapEncounterCards
    {
        get
        {
            List<CardLink> cardLinkList = new List<CardLink>();
            Map instance = Map.Instance;
            if (instance != null && instance.MapLayout != null)
            {
                foreach (MapLayoutSlot slot in instance.MapLayout.Slots)
                {
                    // Reference comparison that leaves out the slot holding the active encounter.
                    // Example: five slots, one active and two topped by non-encounter cards,
                    // yields two links.
                    if (slot == instance.ActiveEncounterSlot)
                        continue;
                    EncounterCard topCard = slot.TopCard as EncounterCard;
                    if (topCard != null)
                        cardLinkList.Add(new CardLink(topCard));
                }
            }
            return cardLinkList;
        }
    }

    public CardLink PreviousSlotTopCard
    {
        get
        {
            Map instance = Map.Instance;
            // Checks Cards.Count before touching TopCard, so an empty previous slot gives null.
            return instance != null && instance.PreviousSlot != null && instance.PreviousSlot.Cards.Count > 0 ? new CardLink(instance.PreviousSlot.TopCard) : null;
        }
    }

    /// <summary>
    /// Each IsRunning flag is true exactly while that task type's static RunningTask is set; the
    /// matching result getter is only readable then.
    /// </summary>
    public bool IsRunningDiceGame
    {
        get
        {
            return DiceRollTask.RunningTask != null;
        }
    }

    public bool IsRunningChanceGame
    {
        get
        {
            return ChanceCardTask.RunningTask != null;
        }
    }

    public bool IsRunningWheelGame
    {
        get
        {
            return WheelSpinTask.RunningTask != null;
        }
    }

    public bool IsRunningPendulumGame
    {
        get
        {
            return PendulumTask.RunningTask != null;
        }
    }

    /// <summary>
    /// Reads Player.Instance without a guard, so it requires a player to exist.
    /// </summary>
    public bool IsPoisoned
    {
        get
        {
            return Player.Instance.IsPoisoned;
        }
    }

    /// <summary>
    /// Throws NotSupportedException when no dice task is running. A roll meets the target on
    /// equality: target 7 with result 7 is Success, and result 6 is Failure.
    /// </summary>
    public ChanceType DiceGameResult
    {
        get
        {
            DiceRollTask runningTask = DiceRollTask.RunningTask;
            if (runningTask == null)
                throw new NotSupportedException();
            return runningTask.Result >= runningTask.Target ? ChanceType.Success : ChanceType.Failure;
        }
    }

    /// <summary>
    /// Wraps the running chance task's result card in a new link and throws when no task is
    /// running.
    /// </summary>
    public CardLink ChanceGameResult
    {
        get
        {
            ChanceCardTask runningTask = ChanceCardTask.RunningTask;
            if (runningTask == null)
                throw new NotSupportedException();
            return new CardLink(runningTask.Result);
        }
    }

    public CardLink WheelGameResult
    {
        get
        {
            WheelSpinTask runningTask = WheelSpinTask.RunningTask;
            if (runningTask == null)
                throw new NotSupportedException();
            return new CardLink(runningTask.Result);
        }
    }

    /// <summary>
    /// Passes the pendulum task's result through unchanged and throws when no task is running.
    /// </summary>
    public ChanceType PendulumGameResult
    {
        get
        {
            PendulumTask runningTask = PendulumTask.RunningTask;
            if (runningTask == null)
                throw new NotSupportedException();
            return runningTask.Result;
        }
    }

    /// <summary>
    /// The boss string getters share GetAdventure and return null when no adventure exists; past
    /// that point Trial and BossStrings are dereferenced without checks.
    /// </summary>
    public StringLink AdventureBossNameShort
    {
        get
        {
            Adventure adventure = GetAdventure();
            return adventure != null ? adventure.Trial.BossStrings.ShortName : null;
        }
    }

    public StringLink AdventureBossNameLong
    {
        get
        {
            Adventure adventure = GetAdventure();
            return adventure != null ? adventure.Trial.BossStrings.LongName : null;
        }
    }

    public StringLink AdventureBossDescription
    {
        get
        {
            Adventure adventure = GetAdventure();
            return adventure != null ? adventure.Trial.BossStrings.Description : null;
        }
        // Writes are silently dropped when no adventure exists. Otherwise the change goes into the
        // adventure's BossStrings, so later reads of AdventureBossDescription return the new
        // value.
        set
        {
            Adventure adventure = GetAdventure();
            if (adventure == null)
                return;
            adventure.Trial.BossStrings.Description = value;
        }
    }

    /// <summary>
    /// Follows player, then TrialsData.AdventureCard, then Adventure, returning null at the first
    /// missing player or adventure card.
    /// </summary>
    Adventure GetAdventure()
    {
        Player instance = Player.Instance;
        if (instance != null)
        {
            AdventureCard adventureCard = instance.TrialsData.AdventureCard;
            if (adventureCard != null)
                return adventureCard.Adventure;
        }
        return null;
    }

    /// <summary>
    /// Falls back to EnvironmentStateType.None without a challenge, which looks the same as a
    /// challenge whose state is None.
    /// </summary>
    public EnvironmentStateType ChallengeEnvironmentStateType
    {
        get
        {
            Challenge instance = Challenge.Instance;
            return instance != null ? instance.EnvironmentStateType : EnvironmentStateType.None;
        }
    }

    /// <summary>
    /// Follows map, then player counter, then current slot, and yields null if either the map or
    /// the counter is missing.
    /// </summary>
    public MapLayoutSlot PlayerSlot
    {
        get
        {
            Map instance = Map.Instance;
            if (instance != null)
            {
                PlayerCounter playerCounter = instance.PlayerCounter;
                if (playerCounter != null)
                    return playerCounter.CurrentSlot;
            }
            return null;
        }
    }
}
