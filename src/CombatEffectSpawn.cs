using UnityEngine;
using UnityEngine.AI;
using Fentera;

public class CombatEffectSpawn : CombatEffect
{
    [SerializeField]
    private AIController m_aiPrefab;

    protected override void Apply(ApplyContext a_context)
    {
        Vector3 position = a_context.Target.Position;
        Quaternion quaternion = Quaternion.identity;
        if (a_context.Target.Targetable != null)
        {
            position = a_context.Target.Targetable.transform.position;
            quaternion = a_context.Target.Targetable.transform.rotation;
        }
        Vector3 vector = position;
        Vector3[] array = new Vector3[4]
        {
            new Vector3(-1f, 0f, 0f),
            new Vector3(1f, 0f, 0f),
            new Vector3(0f, 0f, -1f),
            new Vector3(0f, 0f, 1f)
        };
        foreach (Vector3 a_end in array)
        {
            Vector3 vector2 = position + quaternion * a_end;
            if (!NavMesh.Raycast(position, vector2, out _, m_aiPrefab.GetComponent<NavMeshAgent>().areaMask))
            {
                vector = vector2;
                break;
            }
        }

        AIController aIController = Object.Instantiate(m_aiPrefab, vector, quaternion);
        Actor component = aIController.GetComponent<Actor>();
        if (component != null)
        {
            component.PostStimulus(new StimulusSpawn());
        }

        Targetable component2 = aIController.GetComponent<Targetable>();
        if (component2 != null)
        {
            TeamType team = Source.Team;
            component2.InitialTeam = team;
            component2.Team = team;
        }
    }

    public override string ToString()
    {
        return "Spawns a creature at the target";
    }
}
