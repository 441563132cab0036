/*
 * Spawns an AI creature beside the target and puts it on the Source's team, setting both its
 * initial and current team. The new creature also receives a spawn stimulus when it has an Actor.
 */
using UnityEngine;
using UnityEngine.AI;
using Fentera;

public class CombatEffectSpawn : CombatEffect
{
    [SerializeField]
    private AIController m_aiPrefab;

    protected override void Apply(ApplyContext a_context)
    {
        // Without a Targetable, the raw target point and identity rotation are used, so the side
        // offsets below follow world axes.
        Vector3 position = a_context.Target.Position;
        Quaternion rotation = Quaternion.identity;
        if (a_context.Target.Targetable != null)
        {
            position = a_context.Target.Targetable.transform.position;
            rotation = a_context.Target.Targetable.transform.rotation;
        }
        Vector3 spawnPosition = position;
        Vector3[] directions = new Vector3[4]
        {
            new Vector3(-1f, 0f, 0f),
            new Vector3(1f, 0f, 0f),
            new Vector3(0f, 0f, -1f),
            new Vector3(0f, 0f, 1f)
        };
        foreach (Vector3 direction in directions)
        {
            // Candidates lie one unit left, right, behind and in front, in that order, turned by
            // the target's rotation.
            Vector3 candidate = position + rotation * direction;
            // NavMesh.Raycast returns true when blocked, so the first candidate with a clear path
            // wins. If all four are blocked, the creature spawns on the target point. The prefab
            // must carry a NavMeshAgent for its area mask.
            if (!NavMesh.Raycast(position, candidate, out _, m_aiPrefab.GetComponent<NavMeshAgent>().areaMask))
            {
                spawnPosition = candidate;
                break;
            }
        }

        AIController aIController = Object.Instantiate(m_aiPrefab, spawnPosition, rotation);
        Actor actor = aIController.GetComponent<Actor>();
        if (actor != null)
        {
            actor.PostStimulus(new StimulusSpawn());
        }

        Targetable targetable = aIController.GetComponent<Targetable>();
        if (targetable != null)
        {
            TeamType team = Source.Team;
            targetable.InitialTeam = team;
            targetable.Team = team;
        }
    }

    public override string ToString()
    {
        return "Spawns a creature at the target";
    }
}
