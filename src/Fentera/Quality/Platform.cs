namespace Fentera.Quality
{
    // The platforms that quality levels and settings are chosen for
    public enum Platform
    {
        PC,
        PS4,
        PSVita,
        XboxOne,
        XboxOneScorpio,
        Switch,
        Mobile,
        /// <summary>
        /// Other is returned for every runtime that GetPlatform does not map.
        /// </summary>
        Other
    }
}
