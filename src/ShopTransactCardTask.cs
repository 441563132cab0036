/*
 * Applies a shop transaction to the task's card and ends when the shop's callback reports it done.
 * A card that isn't purchasable skips the shop and ends at once.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Shop"), Name("Transact Card")]
public class ShopTransactCardTask : ActionTaskCard
{
    protected override string info
    {
        get { return "Apply Transaction to " + agentInfo; }
    }

    protected override void OnExecute()
    {
        IPurchasable purchaseable = Card as IPurchasable;
        if (purchaseable != null)
        {
            Encounter.Instance.Shop.ApplyTransaction(purchaseable, OnTransactionComplete);
        }
        else
        {
            OnTransactionComplete();
        }
    }

    void OnTransactionComplete()
    {
        EndAction();
    }
}
