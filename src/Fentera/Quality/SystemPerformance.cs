namespace Fentera.Quality
{
    // How capable the system is, from the weakest to the strongest
    public enum SystemPerformance
    {
        /// <summary>
        /// Order matters: DetectQualityLevel compares these values and their int casts.
        /// </summary>
        Low,
        Medium,
        High,
        Extreme
    }
}
