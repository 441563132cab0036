using System.Collections.Generic;
using Fentera.Data;
using UnityEngine;

// The combat tallies of the whole challenge run: each combat's stats are added when the combat ends.
public class ChallengeStats : MonoBehaviour
{
    // Static Reference
    private static ChallengeStats m_instance;

    // Data
    private ChallengeStatsData m_data = new ChallengeStatsData();

    // Properties
    public static ChallengeStats Instance {
        get {
            return m_instance;
        }
    }

    private void Awake() {
        // The last ChallengeStats to wake becomes the instance.
        m_instance = this;
    }

    private void OnDestroy() {
        if (m_instance == this) {
            m_instance = null;
        }
    }

    // Starts the tallies of a new run.
    public void Init() {
        m_data = new ChallengeStatsData();
    }

    public ChallengeStatsData Save() {
        ChallengeStatsData data = new ChallengeStatsData();
        // Returns a copy of the list, so kills added later do not change the saved data.
        data.EnemyAIKilled = new List<int>(m_data.EnemyAIKilled);
        return data;
    }

    public void Load(ChallengeStatsData a_data) {
        // Resetting first makes loaded kills replace the current tally rather than add to it. Null
        // data leaves an empty tally.
        Init();
        if (a_data != null) {
            m_data.EnemyAIKilled.AddRange(a_data.EnemyAIKilled);
        }
    }

    public void AddCombatStats(CombatStatsData a_combatStats) {
        m_data.EnemyAIKilled.AddRange(a_combatStats.EnemyAIKilled);
    }

    // The number of enemies killed in the run whose creature type is one of the given ones.
    public int GetEnemyAIOfTypeKilledCount(CreatureType a_creatureType) {
        int numKilled = 0;
        for (int i = 0; i < m_data.EnemyAIKilled.Count; i++) {
            CreatureType killedType = (CreatureType)m_data.EnemyAIKilled[i];
            // A kill counts only when every flag bit of its type lies inside the given mask. A
            // kill of type A|B counts for the mask A|B|C but not for A alone. None never counts.
            if (killedType != CreatureType.None && (killedType & a_creatureType) == killedType) {
                numKilled += 1;
            }
        }
        return numKilled;
    }
}
