/*
 * Adds a blackboard int to the ability attack counter of the agent card, but only when it is
 * weapon equipment; other cards are left alone.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card")]
[Name("Modify Ability Attack Counter (Int)")]
public class ModifyAbilityAttackCounter : ActionTaskCard
{
  [SerializeField]
  [HideInInspector]
  public BBParameter<int> m_value = new BBParameter<int>();

  public ModifyAbilityAttackCounter() { }

  protected override string info
    => string.Format("Modify {0} Ability Attack Counter += {1}", agentInfo, m_value);

  protected override void OnExecute()
  {
    EquipmentCard equip = Card as EquipmentCard;

    if (equip != null && equip.EquipmentCategory == Equipment.EquipmentType.Weapon)
    {
      // A null parameter counts as zero, and a negative value lowers the counter; for example,
      // counter 2 with value -1 becomes 1.
      int value = m_value == null ? 0 : m_value.value;
      equip.AbilityAttackCounter += value;
    }
    EndAction();
  }
}
