namespace Fentera.UI
{
    // What a graph of the test bridge's profiler window shows.
    public enum ProfilerMetric
    {
        None,
        FrameTime,
        TotalAllocatedMemory,
        MonoUsedSize,
        MonoHeapSize,
    }
}
