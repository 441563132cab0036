/*
 * Opens a shop in the current encounter, passing buy and sell multipliers from blackboard
 * parameters (both default to 1), then ends at once without waiting on the shop.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Shop"), Name("Begin Shop")]
public class ShopTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<float> m_buyMultiplier = new BBParameter<float>(1f);

    [SerializeField, HideInInspector]
    public BBParameter<float> m_sellMultiplier = new BBParameter<float>(1f);

    protected override void OnExecute()
    {
        Shop.ShopData shopData = new Shop.ShopData
        {
            BuyMultiplier = m_buyMultiplier,
            SellMultiplier = m_sellMultiplier,
        };

        Encounter.Instance.CreateShop(shopData);

        EndAction();
    }
}
