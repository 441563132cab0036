namespace Fentera.Settings.Models
{
    // The colour scheme for colour blind players
    public enum ColorBlindMode
    {
        /// <summary>
        /// Saved as its int value, with Off (0) as the default, so keep the order.
        /// </summary>
        Off,
        RedGreen,
        BlueGreen
    }
}
