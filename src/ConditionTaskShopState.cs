/*
 * Passes when the current encounter has a shop whose active state is of the selected type.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Shop")]
[Name("State")]
public class ConditionTaskShopState : ConditionTask
{
    [SerializeField, HideInInspector]
    public ShopState.StateType m_stateType;

    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            return "Shop state is " + m_stateType;
        }
    }
    
    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        // A missing encounter, or an encounter without a shop, makes the condition false, so it
        // can be evaluated outside shops.
        if (Encounter.Instance == null)
            return false;

        if (Encounter.Instance.Shop == null)
            return false;

        return Encounter.Instance.Shop.ActiveState.Type == m_stateType;
    }
}
