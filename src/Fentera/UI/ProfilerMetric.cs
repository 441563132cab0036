namespace Fentera.UI
{
    // What a graph of the debug menu's profiler window shows.
    public enum ProfilerMetric
    {
        /// <summary>
        /// The arrow buttons cycle through these by integer value, wrapping at both ends, so values
        /// must stay contiguous from 0. None draws no graph.
        /// </summary>
        None,
        FrameTime,
        TotalAllocatedMemory,
        MonoUsedSize,
        MonoHeapSize,
    }
}
