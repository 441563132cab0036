/*
 * Adds a blackboard int to the artifact quantity of the agent card, only for artifact equipment
 * cards, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card")]
public class ModifyArtifactQuantity : ActionTaskCard
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_value = new BBParameter<int>();

    public ModifyArtifactQuantity() { }

    protected override string info
      => "Artifact Quantity += " + m_value.value;

    protected override void OnExecute()
    {
      EquipmentCard equip = Card as EquipmentCard;

      if(equip != null && equip.EquipmentCategory == Equipment.EquipmentType.Artifact)
      {
        // A null parameter adds zero, and negatives subtract, so quantity 3 with value -3 leaves
        // 0.
        int value = m_value == null ? 0 : m_value.value;
        equip.ArtifactQuantity += value;
      }
      EndAction();
    }
}
