using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the Class that's in a Spawner Card. Target must be a SpawnerCard.</summary>
[Category("✫ Blackboard/Card")]
public class PutAIClassTypeInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<AIClassType> m_value = new BBParameter<AIClassType>();

    /// <summary>
    /// If the card is not a SpawnerCard or has no primary AIRef, m_value keeps its previous value.
    /// The action still ends.
    /// </summary>
    protected override void OnExecute()
    {
        SpawnerCard spawnerCard = Card as SpawnerCard;
        if (spawnerCard != null)
        {
            AIRef ai = spawnerCard.PrimaryAIRef;
            if (ai != null)
            {
                m_value.value = ai.Class;
            }
        }

        EndAction();
    }
}
