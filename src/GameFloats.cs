/*
 * Exposes player, challenge and encounter numbers as floats, casting from each stat's own type
 * where needed. Most getters return 0 when their singleton is missing, so 0 can mean either absent
 * or a real zero. The companion stat getters are different: they throw NotSupportedException
 * through GetCompanionStats. The poison getters read Player.Instance without a guard. Three
 * multiplier properties also have setters that write through to the player and ignore writes when
 * none exists.
 */
using System;
using UnityEngine;

public class GameFloats : MonoBehaviour
{
    public GameFloats()
    {
    }

    public float PlayerHealth
    {
        get
        {
            return Player.Instance != null ? Player.Instance.Health.Get() : 0.0f;
        }
    }

    public float PlayerMaxHealth
    {
        get
        {
            return Player.Instance != null ? (float)Player.Instance.MaxHealth.Get() : 0.0f;
        }
    }

    public float PlayerMaxHealthOffset
    {
        get
        {
            return Player.Instance != null ? (float)Player.Instance.MaxHealth.GetOffset() : 0.0f;
        }
    }

    public float PlayerFood
    {
        get
        {
            return Player.Instance != null ? (float)Player.Instance.Food.Get() : 0.0f;
        }
    }

    public float PlayerGold
    {
        get
        {
            return Player.Instance != null ? (float)Player.Instance.Gold.Get() : 0.0f;
        }
    }

    public float PlayerFame
    {
        get
        {
            return Player.Instance != null ? Player.Instance.Fame.Get() : 0.0f;
        }
    }

    public float PlayerDefenceArmour
    {
        get
        {
            return Player.Instance != null ? (float)Player.Instance.DefenceArmour.Get() : 0.0f;
        }
    }

    public float PlayerDefenceHelm
    {
        get
        {
            return Player.Instance != null ? (float)Player.Instance.DefenceHelm.Get() : 0.0f;
        }
    }

    public float PlayerDefenceShield
    {
        get
        {
            return Player.Instance != null ? (float)Player.Instance.DefenceShield.Get() : 0.0f;
        }
    }

    public float PlayerDefenceRings
    {
        get
        {
            return Player.Instance != null ? (float)Player.Instance.DefenceRings.Get() : 0.0f;
        }
    }

    public float PlayerDefenceTotal
    {
        get
        {
            return Player.Instance != null ? (float)Player.Instance.DefenceTotal.Get() : 0.0f;
        }
    }

    public float PlayerBlessingCount
    {
        get
        {
            // The collection counts convert implicitly from int to float.
            return Player.Instance != null ? Player.Instance.ModifiersData.Blessings.Count : 0.0f;
        }
    }

    public float PlayerCurseCount
    {
        get
        {
            return Player.Instance != null ? Player.Instance.ModifiersData.Curses.Count : 0.0f;
        }
    }

    public float PlayerRingCount
    {
        get
        {
            return Player.Instance != null ? Player.Instance.InventoryData.Rings.Count : 0.0f;
        }
    }

    public float DungeonLevel
    {
        get
        {
            return Challenge.Instance != null ? Challenge.Instance.Dungeon.LevelIndex : 0.0f;
        }
    }

    public float EncounterHistory
    {
        get
        {
            return Encounter.Instance != null ? Encounter.Instance.HistoryCount : 0.0f;
        }
    }

    public float DungeonEncounterHistory
    {
        get
        {
            return Encounter.Instance != null ? Encounter.Instance.DungeonHistoryCount : 0.0f;
        }
    }

    public float LevelEncounterHistory
    {
        get
        {
            return Encounter.Instance != null ? Encounter.Instance.LevelHistoryCount : 0.0f;
        }
    }

    public float PlayerDiceCount
    {
        get
        {
            return Player.Instance != null ? Player.Instance.DiceCount : 0.0f;
        }
    }

    /// <summary>
    /// Guards only on Challenge; once a challenge exists it also reads Player.Instance, so a player
    /// must exist too. Example: base 10 with a poison modifier of 0.5 gives 5 while poisoned and 10
    /// otherwise.
    /// </summary>
    public float HealthFromEating
    {
        get
        {
            if (Challenge.Instance != null)
            {
                if (Player.Instance.IsPoisoned)
                    return Challenge.Instance.HealthFromEating * Player.Instance.PoisonFoodHealingModifier_Value;
                else
                    return Challenge.Instance.HealthFromEating;
            }
            else
                return 0.0f;
        }
    }

    public float HealthFromStarving
    {
        get
        {
            return Challenge.Instance != null ? Challenge.Instance.HealthFromStarving : 0.0f;
        }
    }

    public float PlayerHealthRatio
    {
        get
        {
            // Current over maximum health in float division, for example 30 / 40 = 0.75. A maximum
            // of 0 gives Infinity, or NaN when health is also 0, rather than an exception.
            return Player.Instance != null ? Player.Instance.Health.Get() / (float)Player.Instance.MaxHealth.Get() : 0.0f;
        }
    }

    /// <summary>
    /// Returns the equipped weapon card's raw damage and 0 with no weapon or card;
    /// PlayerWeaponDamageMultiplier is not applied here.
    /// </summary>
    public float PlayerAttackDamage
    {
        get
        {
            if (Player.Instance != null)
            {
                Weapon.Data weapon = Player.Instance.InventoryData.Weapon;
                if (weapon != null && weapon.Card != null)
                    return weapon.Card.WeaponDamage;
            }
            return 0.0f;
        }
    }

    /// <summary>
    /// Reads give 0 without a player, and writes are silently dropped in that case; the other
    /// multiplier properties behave the same way.
    /// </summary>
    public float PlayerThiefResourceMultiplier
    {
        get
        {
            if (Player.Instance != null)
                return Player.Instance.ThiefResourceMultiplier;
            return 0f;
        }
        set
        {
            if (Player.Instance == null)
                return;
            Player.Instance.ThiefResourceMultiplier = value;
        }
    }

    public float PlayerThiefEquipmentMultiplier
    {
        get
        {
            if (Player.Instance != null)
                return Player.Instance.ThiefEquipmentMultiplier;
            return 0f;
        }
        set
        {
            if (Player.Instance == null)
                return;
            Player.Instance.ThiefEquipmentMultiplier = value;
        }
    }

    public float PlayerWeaponDamageMultiplier
    {
        get
        {
            if (Player.Instance != null)
                return Player.Instance.WeaponDamageMultiplier;
            return 0f;
        }
        set
        {
            if (Player.Instance == null)
                return;
            Player.Instance.WeaponDamageMultiplier = value;
        }
    }

    /// <summary>
    /// Checks player, companion card and persistent stats in order and throws NotSupportedException
    /// at the first one missing. The messages name PersistentCompanionHealth even when the call
    /// comes from PersistentCompanionMaxHealth.
    /// </summary>
    CompanionStats GetCompanionStats()
    {
        Player instance = Player.Instance;
        if (instance == null)
            throw new NotSupportedException("Cannot access PersistentCompanionHealth without a player");
        CompanionCard companionCard = instance.CompanionCard;
        if (companionCard == null)
            throw new NotSupportedException("Cannot access PersistentCompanionHealth without a companion");
        CompanionStats stats = companionCard.Stats;
        if (stats == null)
            throw new NotSupportedException("Cannot access PersistentCompanionHealth without a companion with persistent stats");
        return stats;
    }

    public float PersistentCompanionHealth
    {
        get
        {
            return (float)GetCompanionStats().Health.Get();
        }
    }

    public float PersistentCompanionMaxHealth
    {
        get
        {
            return (float)GetCompanionStats().MaxHealth.Get();
        }
    }

    /// <summary>
    /// Reads the modifier's Value directly, while HealthFromEating uses the player's
    /// PoisonFoodHealingModifier_Value member. Like the two poison getters below it, this requires
    /// a player.
    /// </summary>
    public float PoisonFoodHealingModifier
    {
        get
        {
            return Player.Instance.PoisonFoodHealingModifier.Value;
        }
    }

    public float PoisonDamagePercent
    {
        get
        {
            return Player.Instance.PoisonDamagePercent.Value;
        }
    }

    public float PoisonStepsPerStack
    {
        get
        {
            return Player.Instance.PoisonStepsPerStack.Value;
        }
    }
}
