namespace Fentera.Settings.Models
{
    // The colours of the pendulum minigame for colour blind players
    public enum ColorBlindModePendulum
    {
        /// <summary>
        /// Saved as its int value, with Off (0) as the default, so keep the order.
        /// </summary>
        Off,
        BlueYellow,
        BlueRed
    }
}
