using System;

// The shop of an encounter (Encounter.CreateShop): what it does with a card depends on its active state (buy, sell,
// sacrifice for points, gain for points); the data scales the prices it buys and sells at.
public class Shop
{
    public class ShopData
    {
        public float BuyMultiplier = 1f;
        public float SellMultiplier = 1f;
    }

    private ShopData m_data;
    private ShopState m_activeState;

    public Shop(ShopData a_data)
    {
        // A null data falls back to multipliers of 1, so prices equal the card's own value.
        m_data = a_data ?? new ShopData();
        // A new shop always starts in the Buy state.
        SetActivateState(ShopState.StateType.Buy);
    }

    public ShopData Data
    {
        get { return m_data; }
    }

    public ShopState ActiveState
    {
        get { return m_activeState; }
    }

    public void SetActivateState(ShopState.StateType a_stateType)
    {
        // Each call builds a fresh state object; nothing carries over from the previous state.
        m_activeState = ShopState.Create(a_stateType);
    }

    public int GetActiveValue(IPurchasable a_purchasable)
    {
        return m_activeState.GetValue(this, a_purchasable);
    }

    public bool CanTransact(IPurchasable a_purchasable)
    {
        // A null purchasable is refused here, before the state would read from it.
        return a_purchasable != null && m_activeState.CanTransact(this, a_purchasable);
    }

    public void ApplyTransaction(IPurchasable a_purchasable, Action a_callback)
    {
        m_activeState.ApplyTransaction(this, a_purchasable, a_callback);
    }

    public IStringLibraryReader GetButtonText()
    {
        return m_activeState.ButtonText;
    }

    public IStringLibraryReader GetNavbarText()
    {
        return m_activeState.NavbarText;
    }
}
