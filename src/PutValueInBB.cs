/*
 * Stores an equipment card's value priced in gold. For non-equipment cards the blackboard
 * parameter keeps its earlier value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the Value of the Card.</summary>
[Category("✫ Blackboard/Card")]
public class PutValueInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<int> m_value = new BBParameter<int>();

    protected override void OnExecute()
    {
        var equipment = Card as EquipmentCard;
        if (equipment != null)
        {
            // The price is always requested in the Gold shop currency.
            m_value.value = equipment.Value(ShopState.ShopCurrency.Gold);
        }

        EndAction();
    }
}
