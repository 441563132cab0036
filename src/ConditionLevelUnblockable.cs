/*
 * Passes when any enemy spawner template in the current combat encounter resolves to an AI prefab
 * whose AIController power level is Strong or Boss. Creature type plays no part, and the scan
 * stops at the first match.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConditionLevelUnblockable : Condition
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
                    AIController aiController = template.Ref.ResolveAIPrefab().GetComponent<AIController>();
                    if (aiController != null)
                    {
                        // Strong and Boss are the only qualifying levels; templates whose prefab
                        // lacks an AIController are skipped.
                        if(aiController.Power == AIController.PowerLevel.Strong || aiController.Power == AIController.PowerLevel.Boss)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }
}
