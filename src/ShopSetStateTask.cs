/*
 * Switches the current encounter's shop to the state type chosen in the inspector, then ends at
 * once; the info label shows that state in upper case.
 */
using System;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Shop"), Name("Set State")]
public class ShopSetStateTask : ActionTask
{
    [SerializeField, HideInInspector]
    public ShopState.StateType m_stateType;

    protected override string info
    {
        get { return "Set Shop to " + m_stateType.ToString().ToUpper(); }
    }

    protected override void OnExecute()
    {
        Shop shop = Encounter.Instance.Shop;
        shop.SetActivateState(m_stateType);

        EndAction();
    }
}
