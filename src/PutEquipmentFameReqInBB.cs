using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the required RequiredFame that's in an Equipment Card. Target must be a EquipmentCard.</summary>
[Category("✫ Blackboard/Card")]
public class PutEquipmentFameReqInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<int> m_value = new BBParameter<int>();

    /// <summary>
    /// A card that is not an EquipmentCard leaves m_value unchanged rather than resetting it.
    /// </summary>
    protected override void OnExecute()
    {
        var equipment = Card as EquipmentCard;
        if (equipment != null)
        {
            m_value.value = equipment.RequiredFame;
        }

        EndAction();
    }
}
