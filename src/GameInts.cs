/*
 * Exposes game state as integer properties by reading the current Player, Challenge, Encounter,
 * Map and DiceRollTask singletons. Most getters return 0 when the instance they need is absent.
 * Health and defence values are floats and are rounded up to whole numbers. A few properties also
 * have setters that write straight back to the singleton. Private helpers walk the null checks for
 * companion stats, the adventure card and the map's player counter, and count inventory cards by
 * equipment type.
 */
using System.Linq;
using UnityEngine;

public class GameInts : MonoBehaviour
{
    /// <summary>
    /// Fractional health is rounded up, so 0.2 health reads as 1; without a player the value is 0.
    /// </summary>
    public int PlayerHealth            { get { return Player.Instance ? Mathf.CeilToInt(Player.Instance.Health.Get()) : 0; } }
    public int PlayerMaxHealth         { get { return Player.Instance ? Mathf.CeilToInt(Player.Instance.MaxHealth.Get()) : 0; } }
    public int PlayerMaxHealthOffset   { get { return Player.Instance ? Mathf.CeilToInt(Player.Instance.MaxHealth.GetOffset()) : 0; } }
    public int PlayerFood              { get { return Player.Instance ? Player.Instance.Food.Get() : 0; } }
    public int PlayerGold              { get { return Player.Instance ? Player.Instance.Gold.Get() : 0; } }
    public int PlayerFame              { get { return Player.Instance ? Player.Instance.Fame.Get() : 0; } }
    public int PlayerPoison            { get { return Player.Instance ? Player.Instance.Poison.Get() : 0; } }
    /// <summary>
    /// The difference between PoisonStepsPerStack_Value and the current PoisonCounter, for example
    /// 5 − 2 = 3; 0 when there is no player or the player is not poisoned.
    /// </summary>
    public int PlayerPoisonCounter     { get { return Player.Instance && Player.Instance.IsPoisoned ? Player.Instance.PoisonStepsPerStack_Value - Player.Instance.PoisonCounter.Get() : 0; } }

    public int PlayerDefenceArmour     { get { return Player.Instance ? Mathf.CeilToInt(Player.Instance.DefenceArmour.Get()) : 0; } }
    public int PlayerDefenceHelm       { get { return Player.Instance ? Mathf.CeilToInt(Player.Instance.DefenceHelm.Get()) : 0; } }
    public int PlayerDefenceShield     { get { return Player.Instance ? Mathf.CeilToInt(Player.Instance.DefenceShield.Get()) : 0; } }
    public int PlayerDefenceRings      { get { return Player.Instance ? Mathf.CeilToInt(Player.Instance.DefenceRings.Get()) : 0; } }
    public int PlayerDefenceTotal      { get { return Player.Instance ? Mathf.CeilToInt(Player.Instance.DefenceTotal.Get()) : 0; } }

    public int PlayerBlessingCount     { get { return Player.Instance ? Player.Instance.ModifiersData.Blessings.Count : 0; } }
    public int PlayerCurseCount        { get { return Player.Instance ? Player.Instance.ModifiersData.Curses.Count : 0; } }
    public int PlayerRingCount         { get { return Player.Instance ? Player.Instance.InventoryData.Rings.Count : 0; } }

    public int DungeonLevel            { get { return Challenge.Instance ? Challenge.Instance.Dungeon.LevelIndex : 0; } }
    public int EncounterActivationCount{ get { return Encounter.Instance ? Encounter.Instance.EncounterCard.ActivationCount : 0; } }

    /// <summary>
    /// The getter falls back to 0, but the setter writes to Encounter.Instance directly, so it
    /// needs an encounter to exist.
    /// </summary>
    public int EncounterHistory
    {
        get { return Encounter.Instance ? Encounter.Instance.HistoryCount : 0; }
        set { Encounter.Instance.HistoryCount = value; }
    }

    public int DungeonEncounterHistory
    {
        get { return Encounter.Instance? Encounter.Instance.DungeonHistoryCount : 0; }
        set { Encounter.Instance.DungeonHistoryCount = value; }
    }

    public int LevelEncounterHistory   { get { return Encounter.Instance ? Encounter.Instance.LevelHistoryCount : 0; } }

    /// <summary>
    /// 0 when no dice roll task is running; otherwise the number of dice the running task's roller
    /// has active.
    /// </summary>
    public int CurrentDiceCount => DiceRollTask.RunningTask == null ? 0 : DiceRollTask.RunningTask.Roller.ActiveDice.Count;

    public int PlayerDiceCount
    {
        get { return (Player.Instance ? Player.Instance.DiceCount : 0); }
        // Like the encounter setters, this writes through Player.Instance with no check, so a
        // player must exist.
        set { Player.Instance.DiceCount = value; }
    }

    public int PlayerDungeonMoveCount { get { return (Map.Instance && Map.Instance.PlayerCounter ? Map.Instance.PlayerCounter.DungeonMoveCounter : 0); } }

    public int EmptyMapSlotCount { get { return (Map.Instance && Map.Instance.MapLayout ? Map.Instance.MapLayout.EmptySlotCount : 0); } }

    /// <summary>
    /// Always 0 whatever the game state.
    /// </summary>
    public int ChallengeObjectiveCounterIndex => 0;

    /// <summary>
    /// Only Challenge.Instance is checked, so Player.Instance is expected to exist whenever a
    /// challenge does.
    /// </summary>
    public int HealthFromEating
    {
        get
        {
            if (Challenge.Instance)
            {
                // When poisoned, the healing is scaled and rounded: 4 × 0.5 gives 2.
                // Mathf.RoundToInt sends halves to the even number, so 5 × 0.5 = 2.5 also gives 2.
                if (Player.Instance.IsPoisoned)
                    return Mathf.RoundToInt(Challenge.Instance.HealthFromEating * Player.Instance.PoisonFoodHealingModifier_Value);

                return Mathf.RoundToInt(Challenge.Instance.HealthFromEating);
            }

            return 0;
        }
    }
    public int HealthFromStarving              { get { return Challenge.Instance ? Mathf.RoundToInt(Challenge.Instance.HealthFromStarving) : 0; } }

    public int AdventureProgress               { get { return Challenge.Instance ? Challenge.Instance.AdventuresTrackingData.CompletedAdventures.Count : 0; } }
    /// <summary>
    /// Reads a static value on Trial, so it does not depend on any instance existing.
    /// </summary>
    public int LastAdventureOptionTrialsSuccessCount   { get { return Trial.LastAdventureOptionsTrialsSuccessCount; } }

    public int PlayerTotalWeaponCount          { get { return GetPlayerTotalEquipmentCount(Equipment.EquipmentType.Weapon);    } }
    public int PlayerTotalShieldCount          { get { return GetPlayerTotalEquipmentCount(Equipment.EquipmentType.Shield);    } }
    public int PlayerTotalArtefactCount        { get { return GetPlayerTotalEquipmentCount(Equipment.EquipmentType.Artifact);  } }
    public int PlayerTotalArmourCount          { get { return GetPlayerTotalEquipmentCount(Equipment.EquipmentType.Armour);    } }
    public int PlayerTotalHelmetCount          { get { return GetPlayerTotalEquipmentCount(Equipment.EquipmentType.Helm);      } }

    /// <summary>
    /// Guarded on the challenge but reads the player's value, the same pairing as HealthFromEating.
    /// </summary>
    public int StepsPerPoisonStack             { get { return (Challenge.Instance ? Player.Instance.PoisonStepsPerStack_Value : 0); } }

    public int ChallengesCompleted
    {
        get
        {
            // Looks up the main game challenge set by the enum name's string and counts the
            // challenges completed in the current profile; none of these lookups has a fallback to
            // 0.
            var set = AssetManager.Instance.ChallengeSets.GetById(ChallengeManager.ChallengeSetNames.ChallengeSet_Game.ToString());

            return Challenge.GetCompletedCount(set, ProfileManager.Instance.Profile.ChallengeData);
        }
    }

    public int RemainingDiceRolls
    {
        get
        {
            var diceRollTask = DiceRollTask.RunningTask;
            // Reads the task once into a local so the null check and the read use the same
            // instance.
            return diceRollTask == null ? 0 : diceRollTask.RollCount; 
        }
    }

    /// <summary>
    /// Walks player, then companion card, then stats, returning null at the first missing link so
    /// callers need a single check.
    /// </summary>
    private CompanionStats CompanionStats
    {
        get
        {
            var player = Player.Instance;
            if (player == null)
                return null;

            var card = player.CompanionCard;
            if (card == null)
                return null;

            var stats = card.Stats;
            if (stats == null)
                return null;

            return stats;
        }
    }

    public int PersistentCompanionHealth
    {
        get
        {
            var stats = CompanionStats;
            // A missing companion reads as 0 health; otherwise the value is rounded up like player
            // health.
            return stats ? Mathf.CeilToInt(stats.Health.Get()) : 0;
        }
    }

    public int PersistentCompanionMaxHealth
    {
        get
        {
            var stats =CompanionStats;
            return stats ? Mathf.CeilToInt(stats.MaxHealth.Get()) : 0;
        }
    }

    /// <summary>
    /// Returns the adventure card from the player's trials data, or null if the player or trials
    /// data is absent.
    /// </summary>
    private AdventureCard AdventureCard
    {
        get
        {
            var player = Player.Instance;

            if (player != null)
            {
                var trialsData = player.TrialsData;

                if (trialsData != null)
                    return trialsData.AdventureCard;
            }

            return null;
        }
    }

    public int AdventureDungeonLevel
    {
        get
        {
            var card = AdventureCard;

            // Only the card is null-checked before its adventure's level index is read.
            if (card != null)
                return card.Adventure.LevelIndex;

            return 0;
        }
    }

    private int GetPlayerTotalEquipmentCount(Equipment.EquipmentType type)
    {
        // Enumerable.Count walks the returned sequence, so the cost grows with the number of
        // matching cards.
        return Player.Instance != null ? Enumerable.Count(Player.Instance.InventoryData.GetAllCardsOfType(type, false)) : 0;
    }

    /// <summary>
    /// The map's player counter, or null without a map; shared by FalseStepCounter and FalseSteps.
    /// </summary>
    private PlayerCounter PlayerCounter
    {
        get
        {
            var map = Map.Instance;
            return map != null ? map.PlayerCounter : null;
        }
    }

    public int FalseStepCounter
    {
        get
        {
            var counter = PlayerCounter;
            return counter != null ? counter.FalseStepCounter : 0;
        }
    }

    public int FalseSteps
    {
        get
        {
            var counter = PlayerCounter;
            return counter != null ? counter.FalseSteps : 0;
        }

        // With no map or counter the assignment is silently dropped.
        set
        {
            var counter = PlayerCounter;

            if (counter != null)
                counter.FalseSteps = value;
        }
    }
}
