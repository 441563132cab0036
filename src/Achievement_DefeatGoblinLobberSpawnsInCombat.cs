/*
 * Counts spawns of goblin lobbers killed in combat in batches: each lobber adds m_killsPerLobber
 * to a persistent global stat once that many of its spawns of m_creatureType die in one encounter.
 * The achievement unlocks when the stat reaches m_goblinLobberCount times m_killsPerLobber.
 * Per-spawner kill counts live only for the current encounter and are cleared when it completes or
 * fails.
 */
using System.Collections.Generic;
using UnityEngine;

public class Achievement_DefeatGoblinLobberSpawnsInCombat : Achievement
{
    [SerializeField]
    private CreatureType m_creatureType;
    [SerializeField]
    private int m_goblinLobberCount;
    [SerializeField]
    private int m_killsPerLobber;
    /// <summary>
    /// Kills per spawner in the current encounter, capped at m_killsPerLobber.
    /// </summary>
    private Dictionary<AISpawnerGoblinLobber, int> m_killsBySpawner = new Dictionary<AISpawnerGoblinLobber, int>();

    private int TargetCount
    {
        get
        {
            // With 3 lobbers and 4 kills each, the target is 12.
            return m_goblinLobberCount * m_killsPerLobber;
        }
    }

    private int Count
    {
        get
        {
            // Stored under the "STAT_" name in global key data, so it persists across profiles and
            // sessions.
            return GlobalStatKeyData.GetInt(StatName, 0);
        }
        set
        {
            GlobalStatKeyData.SetInt(StatName, value);
            // Every write updates progress and re-checks completion. With a target of 12, writing
            // 4 gives floor(4/12*100) = 33.
            Progress = Mathf.FloorToInt(Count / (float)TargetCount * 100f);
            CheckCompletion();
        }
    }

    public override void Load()
    {
        base.Load();
        CombatEncounter.OnComplete += OnCombatFinished;
        CombatEncounter.OnFailed += OnCombatFinished;
        Destroyable.OnDestroyableDestroyed += OnDestroyableDestroyed;
    }

    public override void Unload()
    {
        CombatEncounter.OnComplete -= OnCombatFinished;
        CombatEncounter.OnFailed -= OnCombatFinished;
        Destroyable.OnDestroyableDestroyed -= OnDestroyableDestroyed;
        base.Unload();
    }

    protected override void CheckCompletion()
    {
        if (Count < TargetCount)
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }

    private void OnCombatFinished(CombatEncounter a_combatEncounter)
    {
        m_killsBySpawner.Clear();
    }

    private void OnDestroyableDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        AISpawnerGoblinLobber spawner = GetSpawner(a_destroyable);
        if (!((Object)spawner != (Object)null))
            return;
        int kills = 0;
        // A spawner seen for the first time gets a zero entry.
        if (!m_killsBySpawner.TryGetValue(spawner, out kills))
            m_killsBySpawner.Add(spawner, kills);
        // Once a spawner has reached its quota, further kills of its spawns add nothing.
        if (kills >= m_killsPerLobber)
            return;
        int newKills = kills + 1;
        m_killsBySpawner[spawner] = newKills;
        // Only the kill that reaches the quota exactly adds the whole batch, so each spawner
        // contributes m_killsPerLobber at most once per encounter.
        if (newKills != m_killsPerLobber)
            return;
        Count += newKills;
    }

    /// <summary>
    /// Returns the spawner only for an enemy creature of the configured type whose AI was spawned
    /// by a goblin lobber. Otherwise it returns null.
    /// </summary>
    private AISpawnerGoblinLobber GetSpawner(Destroyable a_destroyable)
    {
        Targetable targetable = a_destroyable.GetComponent<Targetable>();
        if ((Object)targetable != (Object)null && targetable.Team == TeamType.Enemy)
        {
            Creature creature = a_destroyable.GetComponent<Creature>();
            if ((Object)creature != (Object)null && creature.CreatureType == m_creatureType)
            {
                AI ai = creature.GetComponent<AI>();
                if ((Object)ai != (Object)null)
                    return ai.Spawner as AISpawnerGoblinLobber;
            }
        }
        return null;
    }
}
