/*
 * Adds a blackboard int to the bash counter of the agent card when it is armour equipment, then
 * ends; any other card is left untouched.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card")]
[Name("Modify Bash Counter (Int)")]
public class ModifyBashCounter : ActionTaskCard
{
  [SerializeField]
  [HideInInspector]
  public BBParameter<int> m_value = new BBParameter<int>();

  public ModifyBashCounter() { }

  protected override string info
    => string.Format("Modify {0} Bash Counter += {1}", agentInfo, m_value);

  protected override void OnExecute()
  {
    EquipmentCard equip = Card as EquipmentCard;

    if(equip != null && equip.EquipmentCategory == Equipment.EquipmentType.Armour)
    {
      // A null parameter adds nothing; for example, counter 4 plus value 2 gives 6.
      int value = m_value == null ? 0 : m_value.value;
      equip.BashCounter += value;
    }
    EndAction();
  }
}
