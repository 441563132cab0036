/*
 * Create maps each StateType to its concrete state, and any other value throws. The base class
 * prices a card by scaling its value in the state's currency with the shop's buy or sell
 * multiplier. It checks affordability only when the player pays. A transaction moves the
 * purchasable's currency stat, then runs the subclass hook and the caller's callback once the
 * stat's set completes.
 */
using System;
using UnityEngine;

// What a shop does with a card: the currency it deals in, the price of a card, and the transaction itself
// (the player pays for a card, or is paid for one).
public abstract class ShopState
{
    public enum StateType
    {
        Buy,
        Sell,
        SacrificeForPoints,
        GainForPoints,
    }

    public enum ShopCurrency
    {
        Gold,
        Points,
    }

    public static ShopState Create(StateType a_type)
    {
        switch (a_type)
        {
            case StateType.Buy: return new ShopState_Buy();
            case StateType.Sell: return new ShopState_Sell();
            case StateType.SacrificeForPoints: return new ShopState_SacrificeForPoints();
            case StateType.GainForPoints: return new ShopState_GainForPoints();
        }
        // Reached only by a StateType value outside the four listed above.
        throw new NotSupportedException(a_type.ToString());
    }

    public abstract StateType Type { get; }
    public abstract ShopCurrency Currency { get; }
    public abstract IStringLibraryReader ButtonText { get; }
    public abstract IStringLibraryReader NavbarText { get; }

    // Whether the player pays (true) or is paid (false).
    protected abstract bool PlayerPays { get; }

    public int GetValue(Shop a_shop, IPurchasable a_purchasable)
    {
        float multiplier = PlayerPays ? a_shop.Data.BuyMultiplier : a_shop.Data.SellMultiplier;
        // The multiplier comes from whether the player pays. A value of 10 with BuyMultiplier 1.3
        // gives RoundToInt(13.0) = 13.
        return Mathf.RoundToInt(a_purchasable.Value(Currency) * multiplier);
    }

    public bool CanTransact(Shop a_shop, IPurchasable a_purchasable)
    {
        // A state where the player is paid can always transact. Otherwise the balance must cover
        // the price: 12 gold against a price of 13 is refused.
        return !PlayerPays || a_purchasable.Stat(Currency).Get() >= GetValue(a_shop, a_purchasable);
    }

    public void ApplyTransaction(Shop a_shop, IPurchasable a_purchasable, Action a_callback)
    {
        // The balance changed is the purchasable's stat for this state's currency, gold or points.
        Stat<int> stat = a_purchasable.Stat(Currency);
        int value = GetValue(a_shop, a_purchasable);
        // Payer states subtract and payee states add: with 20 gold and a price of 13, Buy leaves 7
        // and Sell gives 33.
        int newValue = PlayerPays ? stat.Get() - value : stat.Get() + value;

        // The hook and the callback both run inside the stat's completion callback, so they wait
        // for the change. The purchasable is the modification source only when it implements
        // IStatModSource, and null otherwise.
        stat.Set(newValue, a =>
        {
            OnApplyTransactionComplete(a_purchasable);
            if (a_callback != null)
            {
                a_callback();
            }
        }, a_purchasable as IStatModSource);
    }

    /// <summary>
    /// Does nothing by default; only GainForPoints overrides it here.
    /// </summary>
    protected virtual void OnApplyTransactionComplete(IPurchasable a_purchasable)
    {
    }
}

public class ShopState_Buy : ShopState
{
    public override StateType Type { get { return StateType.Buy; } }
    public override ShopCurrency Currency { get { return ShopCurrency.Gold; } }
    public override IStringLibraryReader ButtonText { get { return UIStrings.Instance.Buy; } }
    public override IStringLibraryReader NavbarText { get { return UIStrings.Instance.BuyPrompt; } }
    /// <summary>
    /// Buy spends gold, Sell earns gold, SacrificeForPoints earns points, and GainForPoints spends
    /// points.
    /// </summary>
    protected override bool PlayerPays { get { return true; } }
}

public class ShopState_Sell : ShopState
{
    public override StateType Type { get { return StateType.Sell; } }
    public override ShopCurrency Currency { get { return ShopCurrency.Gold; } }
    public override IStringLibraryReader ButtonText { get { return UIStrings.Instance.Sell; } }
    public override IStringLibraryReader NavbarText { get { return UIStrings.Instance.SellPrompt; } }
    protected override bool PlayerPays { get { return false; } }
}

public class ShopState_SacrificeForPoints : ShopState
{
    public override StateType Type { get { return StateType.SacrificeForPoints; } }
    public override ShopCurrency Currency { get { return ShopCurrency.Points; } }
    public override IStringLibraryReader ButtonText { get { return UIStrings.Instance.SacrificeForPoints; } }
    public override IStringLibraryReader NavbarText { get { return UIStrings.Instance.SacrificeForPointsPrompt; } }
    protected override bool PlayerPays { get { return false; } }
}

// Gaining a card for points is counted by card type, for the challenge and for the profile
// (Achievement_ShopPointsTransaction reads the counts when OnApplyTransaction is raised).
public class ShopState_GainForPoints : ShopState
{
    /// <summary>
    /// Static, so subscribers hear of transactions from every GainForPoints instance.
    /// </summary>
    public static event Action<IPurchasable> OnApplyTransaction;

    public override StateType Type { get { return StateType.GainForPoints; } }
    public override ShopCurrency Currency { get { return ShopCurrency.Points; } }
    public override IStringLibraryReader ButtonText { get { return UIStrings.Instance.GainForPoints; } }
    public override IStringLibraryReader NavbarText { get { return UIStrings.Instance.GainForPointsPrompt; } }
    protected override bool PlayerPays { get { return true; } }

    protected override void OnApplyTransactionComplete(IPurchasable a_purchasable)
    {
        // Only a purchasable that is a Card is counted; anything else skips straight to the event.
        Card card = a_purchasable as Card;
        if (card != null)
        {
            if (Challenge.Instance != null)
            {
                // The challenge and the profile are counted independently, and either may be
                // absent.
                Count(Challenge.Instance.ShopData, card.CardType);
            }
            if (ProfileManager.Instance != null && ProfileManager.Instance.Profile != null)
            {
                Count(ProfileManager.Instance.Profile.ShopData, card.CardType);
            }
        }

        // Raised for every completed transaction, whether or not it was a card, after the counts
        // are updated.
        if (OnApplyTransaction != null)
        {
            OnApplyTransaction(a_purchasable);
        }
    }

    private static void Count(Fentera.Data.ShopData a_data, CardType a_cardType)
    {
        if (a_data == null)
        {
            return;
        }

        int count;
        // When the key is absent, TryGetValue leaves count at 0, so the first transaction for a
        // card type stores 1. The keys are the CardType's int value.
        a_data.PointsTransactionCountByCardType.TryGetValue((int)a_cardType, out count);
        a_data.PointsTransactionCountByCardType[(int)a_cardType] = count + 1;
    }
}
