/*
 * Writes an artifact card's quantity to the blackboard. It takes the card's current
 * ArtifactQuantity, or the quantity on its ArtifactRef equipment when m_original is true.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the artifact quantity value of the card. Target must be a EquipmentCard, an artifact card and must have a ArtifactRef.</summary>
[Category("✫ Blackboard/Card")]
public class PutArtifactQuantityInBB : ActionTaskCard
{
    [SerializeField, HideInInspector]
    public BBParameter<int> m_value = new BBParameter<int>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_original = new BBParameter<bool>();

    protected override void OnExecute()
    {
        // Stays 0 for cards that are not artifact equipment.
        int quantityValue = 0;

        EquipmentCard equipmentCard = Card as EquipmentCard;

        if(equipmentCard != null && equipmentCard.EquipmentCategory == Equipment.EquipmentType.Artifact)
        {
            if(m_original.value)
            {
                var artifactRef = equipmentCard.Equipment as ArtifactRef;
                // An artifact without an ArtifactRef counts as 1 here, unlike the 0 used for
                // non-artifact cards.
                quantityValue = artifactRef != null ? artifactRef.Quantity : 1;
            }
            else
            {
                quantityValue = equipmentCard.ArtifactQuantity;
            }
        }

        if(m_value != null)
        {
            m_value.value = quantityValue;
        }

        EndAction();
    }
}
