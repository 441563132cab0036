using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the CreatureType that's in a Monster Card. Target must be a MonsterCard.</summary>
[Category("✫ Blackboard/Card")]
public class PutCreatureTypeInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<CreatureType> m_value = new BBParameter<CreatureType>();

    /// <summary>
    /// A card that is not a MonsterCard leaves m_value unchanged. The stored value is the creature
    /// type mask.
    /// </summary>
    protected override void OnExecute()
    {
        var monster = Card as MonsterCard;
        if (monster != null)
        {
            m_value.value = monster.CreatureTypeMask;
        }

        EndAction();
    }
}
