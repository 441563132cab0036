namespace Fentera.EnvironmentalStates
{
    // Whose land the environment shows: the plain world, or one taken by the corruption.
    public enum EnvironmentStateFaction
    {
        None,
        /// <summary>
        /// Set through EnvironmentStateManager.ChangeFaction, which notifies
        /// OnCurrentFactionChanged.
        /// </summary>
        Corrupted,
    }
}
