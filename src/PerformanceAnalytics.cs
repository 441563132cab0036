/*
 * Measures frame time and peak allocated memory for one level between BeginProfiling and
 * StopProfiling, then reports them as valued design events through AnalyticsManager. Update keeps
 * an exponentially smoothed frame time and its min and max, stores it every 30th frame in a list
 * capped at 1000 entries, and records the highest allocated memory. Beginning while already
 * profiling submits the previous level first. The object survives scene loads, so one run can span
 * a level change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

public class PerformanceAnalytics : MonoBehaviour, IGlobalSingleton
{
    private const string k_analyticsCategroy = "LevelPerformance";
    private const int k_maxTimeSamples = 1000;

    private bool m_isProfiling;
    private string m_levelName = string.Empty;

    /// <summary>
    /// Moves 10% toward each frame's unscaled delta: from 0.016 with a new delta of 0.026 it
    /// becomes 0.017.
    /// </summary>
    private float m_smoothedFrameTimeSeconds;
    private float m_minFrameTimeSeconds;
    private float m_maxFrameTimeSeconds;
    private List<float> m_frameTimeSamples = new List<float>(k_maxTimeSamples);

    private long m_maxTotalAllocatedMemory;

    public static PerformanceAnalytics Instance { get; private set; }
    public bool HasInstance
    {
        get
        {
            return Instance != null;   
        }
    }

    /// <summary>
    /// Mean of the stored 30-frame samples, not of every frame.
    /// </summary>
    private float AverageFrameTimeSeconds
    {
        get
        {
            float totalFrameTime = 0.0f;
            for (int i = 0; i < m_frameTimeSamples.Count; i++)
            {
                totalFrameTime += m_frameTimeSamples[i];
            }
            return (totalFrameTime / m_frameTimeSamples.Count);
        }
    }

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    private void Update()
    {
        if (!m_isProfiling)
            return;
        
        // Sample the FPS
        m_smoothedFrameTimeSeconds = Mathf.Lerp(m_smoothedFrameTimeSeconds, Time.unscaledDeltaTime, 0.1f);
        // Min and max use the smoothed value, so single-frame spikes are damped.
        if (m_smoothedFrameTimeSeconds < m_minFrameTimeSeconds)
            m_minFrameTimeSeconds = m_smoothedFrameTimeSeconds;
        if (m_smoothedFrameTimeSeconds > m_maxFrameTimeSeconds)
            m_maxFrameTimeSeconds = m_smoothedFrameTimeSeconds;
        
        // Sample Every 30 frames
        if (Time.frameCount % 30 == 0)
        {
            // At 1000 entries the oldest is dropped, keeping roughly the last 30000 frames.
            if (m_frameTimeSamples.Count >= k_maxTimeSamples)
                m_frameTimeSamples.RemoveAt(0);
            m_frameTimeSamples.Add(m_smoothedFrameTimeSeconds);
        }
        
        // Sample Memory
        if (Profiler.GetTotalAllocatedMemoryLong() > m_maxTotalAllocatedMemory)
        {
            m_maxTotalAllocatedMemory = Profiler.GetTotalAllocatedMemoryLong();
        }
    }

    public void BeginProfiling(string a_levelName)
    {
        if (m_isProfiling)
            StopProfiling();
        
        m_isProfiling = true;
        m_levelName = a_levelName;
        // Seeding from the current delta makes smoothing start near the real frame time rather
        // than a stale value.
        m_smoothedFrameTimeSeconds = Time.unscaledDeltaTime;
        // Set to the extremes so the first Update replaces both.
        m_minFrameTimeSeconds = float.MaxValue;
        m_maxFrameTimeSeconds = float.MinValue;
        m_frameTimeSamples.Clear();
        m_maxTotalAllocatedMemory = 0;
    }

    public void StopProfiling()
    {
        if (!m_isProfiling)
            return;

        m_isProfiling = false;
        
        SubmitAnalytics();
    }

    private void SubmitAnalytics()
    {
        // Event names read like "LevelPerformance:<level>:maxFPS".
        string prefix = k_analyticsCategroy + ":" + m_levelName;
        // Frame times are inverted, so the shortest time gives the highest FPS: 0.0125 s becomes
        // 80.
        AnalyticsManager.NewDesignEvent(prefix + ":maxFPS", 1.0f / m_minFrameTimeSeconds);
        AnalyticsManager.NewDesignEvent(prefix + ":minFPS", 1.0f / m_maxFrameTimeSeconds);
        AnalyticsManager.NewDesignEvent(prefix + ":averageFPS", 1.0f / AverageFrameTimeSeconds);
        // Converts bytes to megabytes: 52428800 bytes gives 50.
        AnalyticsManager.NewDesignEvent(prefix + ":maxTotalAllocatedMemoryMB", (float)(m_maxTotalAllocatedMemory / 1024.0 / 1024.0));
    }
}
