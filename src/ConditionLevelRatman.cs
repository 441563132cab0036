/*
 * Scans every template of each enemy spawner in the current combat encounter. It returns true at
 * the first template whose creature reference is of the Thieves type, and false when there is no
 * encounter or no match.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConditionLevelRatman : Condition
{
    public override bool Check()
    {
        if (CombatEncounter.Instance != null)
        {
            List<AISpawner> spawners = CombatEncounter.Instance.EnemySpawners;
            for (int i = 0; i < spawners.Count; ++i)
            {
                AISpawner spawner = spawners[i];
                foreach (AISpawner.Template template in spawner.Templates)
                {
                    CreatureRef creatureRef = template.Ref.CreatureRef;
                    // Templates without a creature reference are skipped rather than failing the
                    // scan.
                    if (creatureRef != null && creatureRef.CreatureType == CreatureType.Thieves)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
