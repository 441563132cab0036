/*
 * Passes when any spawner template in the current combat encounter is a Norse creature whose
 * resolved AI prefab has an AIController in Ranged mode. It fails without an encounter.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConditionLevelRifles : Condition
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
                    // The prefab is resolved and searched for an AIController for every template
                    // before the creature type is tested. A prefab lacking the component fails the
                    // test for that template only.
                    AIController aiController = template.Ref.ResolveAIPrefab().GetComponent<AIController>();
                    if (creatureRef != null && aiController != null && creatureRef.CreatureType == CreatureType.Norse && aiController.Mode == AIMode.Ranged)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
