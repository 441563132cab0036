namespace Fentera.UI
{
    // How a debug graph draws its samples: joined by a line, or each as a bar.
    public enum GraphType
    {
        /// <summary>
        /// ProfilerWindow draws all its graphs as Line.
        /// </summary>
        Line,
        Bar,
    }
}
