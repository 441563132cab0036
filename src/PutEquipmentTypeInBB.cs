/*
 * Copies an equipment card's EquipmentCategory to the blackboard. For any other card the parameter
 * keeps its previous value, and the task still ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the Category of the Card. Target must be a EquipmentCard.</summary>
[Category("✫ Blackboard/Card")]
public class PutEquipmentTypeInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<Equipment.EquipmentType> m_value = new BBParameter<Equipment.EquipmentType>();

    protected override void OnExecute()
    {
        var equipment = Card as EquipmentCard;
        if (equipment != null)
        {
            m_value.value = equipment.EquipmentCategory;
        }

        EndAction();
    }
}
