// A card that a shop deals in: its price in a currency, and the player's stat that pays or is paid in it.
public interface IPurchasable
{
    int Value(ShopState.ShopCurrency a_currency);

    /// <summary>
    /// The stat that pays in this currency, paired with the price from Value.
    /// </summary>
    Stat<int> Stat(ShopState.ShopCurrency a_currency);
}
