/*
 * Provides a debug window that samples frame time and three memory figures each
 * m_captureResolution frames, whether or not the window is selected. While the window is selected,
 * Update also refreshes the current frame time and the min and max over recent samples, which
 * DrawInfo shows as FPS. Draw shows the scale and capture-rate sliders, the FPS badges, and two
 * graphs whose metric can be cycled with arrow buttons. Each metric is graphed with its own set of
 * level labels.
 */
using UnityEngine;
using UnityEngine.Profiling;

namespace Fentera.UI
{
    [DebugWindow( "Profiler", 1000 )]
    public class ProfilerWindow : IDebugWindow
    {
        private const int k_maxSamples = 1800;

        /// <summary>
        /// Passed to DrawGraph as pixels per sample. The slider runs from 20 at its left end to 1
        /// at its right.
        /// </summary>
        private int m_pixelsPerSample = 8;
        /// <summary>
        /// Used as a modulo divisor in Update. The slider runs from 10 down to 1, so it never
        /// reaches 0.
        /// </summary>
        private int m_captureResolution = 1; //capture every X frames
        private float m_currentFrameTime;

        private GraphLevelLabel[] m_framerateLevels;
        private GraphLevelLabel[] m_memoryLevels;
        private GraphLevelLabel[] m_genericLevelLabels;

        private ProfilerSamples m_profilerSamples = new ProfilerSamples();

        private ProfilerMetric m_graph0 = ProfilerMetric.FrameTime;
        private ProfilerMetric m_graph1 = ProfilerMetric.MonoUsedSize;

        /// <summary>
        /// These sentinels stay in place until Update runs while selected and frame-time samples
        /// exist.
        /// </summary>
        private float m_minFrameTime = float.MaxValue;
        private float m_maxFrameTime = float.MinValue;
        public void Initialize()
        {

        }
        public void Draw( bool a_isSelected )
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label( "Scale:" );
            // The cast truncates the slider's float value to a whole number.
            m_pixelsPerSample = (int)GUILayout.HorizontalSlider( m_pixelsPerSample, 20, 1, GUILayout.MaxWidth( 150 ) );
            GUILayout.Label( "Capture Rate:" );
            m_captureResolution = (int)GUILayout.HorizontalSlider( m_captureResolution, 10, 1, GUILayout.MaxWidth( 150 ) );
            GUILayout.EndHorizontal();
            DrawInfo();
            // Each graph returns its possibly changed metric, so arrow clicks persist in the
            // fields.
            m_graph0 = DrawPofilerGraph( m_graph0 );
            m_graph1 = DrawPofilerGraph( m_graph1 );
        }
        /// <summary>
        /// The arrows cycle through ProfilerMetric by its integer value, wrapping at both ends, so
        /// the enum's values must run from 0 to n-1 without gaps. The name is read before the
        /// buttons, so the frame in which a click happens still shows the old name.
        /// </summary>
        private ProfilerMetric DrawPofilerGraph( ProfilerMetric a_metric )
        {
            string sampleName = Utils.NicifyVariableName( a_metric.ToString() );

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if ( GUILayout.Button( "<", "ObjectPickerLargeStatus" ) )
            {
                int index = (int)a_metric;
                index--;
                if ( index < 0 )
                {
                    index = System.Enum.GetNames( typeof( ProfilerMetric ) ).Length - 1;
                }
                a_metric = (ProfilerMetric)index;
            }
            GUILayout.Label( sampleName, "ObjectPickerLargeStatus" );
            if ( GUILayout.Button( ">", "ObjectPickerLargeStatus" ) )
            {
                int index = (int)a_metric;
                index++;
                if ( index > System.Enum.GetNames( typeof( ProfilerMetric ) ).Length - 1 )
                {
                    index = 0;
                }
                a_metric = (ProfilerMetric)index;
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.Space( -7 );
            switch ( a_metric )
            {
                case ProfilerMetric.FrameTime:
                    // Frame-time labels are in seconds to match the frame-time samples, and the
                    // current-value badge is hidden.
                    Graphing.DrawGraph( null, GraphType.Line, m_pixelsPerSample, GetFramerateLevelLabels(), false, m_profilerSamples.GetSamples( a_metric ) );
                    break;

                case ProfilerMetric.TotalAllocatedMemory:
                case ProfilerMetric.MonoUsedSize:
                case ProfilerMetric.MonoHeapSize:
                    Graphing.DrawGraph( null, GraphType.Line, m_pixelsPerSample, GetMemoryLevelLabels(), true, m_profilerSamples.GetSamples( a_metric ) );
                    break;

                // None draws no graph, only the selector row.
                case ProfilerMetric.None:
                    break;
                default:
                    // Only four metrics are ever collected in this class, so any other metric gets
                    // null here and DrawGraph shows "No Data".
                    Graphing.DrawGraph( null, GraphType.Line, m_pixelsPerSample, GetGenericLevelLabels(), true, m_profilerSamples.GetSamples( a_metric ) );
                    break;
            }
            return a_metric;
        }
        private void DrawInfo()
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            var origColor = GUI.color;
            GUI.color = GetColorForFrameTime( m_currentFrameTime );
            // FPS is the reciprocal of frame time, so the shortest frame gives the maximum FPS.
            // For example, 0.0125 s shows as 80.0.
            GUILayout.Label( "FPS: " + ( 1.0f / m_currentFrameTime ).ToString( "0.0" ), "CN CountBadge" );
            GUI.color = GetColorForFrameTime( m_minFrameTime );
            GUILayout.Label( "Max: " + ( 1.0f / m_minFrameTime ).ToString( "0.0" ), "CN CountBadge" );
            GUI.color = GetColorForFrameTime( m_maxFrameTime );
            GUILayout.Label( "Min: " + ( 1.0f / m_maxFrameTime ).ToString( "0.0" ), "CN CountBadge" );
            GUI.color = origColor;
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.Space( 5 );
        }
        public bool HandleInput( DebugGUIInputAction a_inputAction )
        {
            return false;
        }
        public void Update( bool a_isSelected )
        {
            // With a rate of 3, frames whose count is divisible by 3 are sampled.
            if ( Time.frameCount % m_captureResolution == 0 )
                CollectSample();

            if ( a_isSelected )
            {
                m_currentFrameTime = Time.unscaledDeltaTime;
                var frameTimeSamples = m_profilerSamples.GetSamples( ProfilerMetric.FrameTime );
                if ( frameTimeSamples != null )
                {
                    m_maxFrameTime = float.MinValue;
                    m_minFrameTime = float.MaxValue;

                    // Looks at the newest 200 samples, or fewer if fewer exist. At a capture rate
                    // of 5 these span about 1000 frames.
                    int framesMax = Mathf.Min( 200, frameTimeSamples.Count );
                    for ( int i = frameTimeSamples.Count - 1; i >= frameTimeSamples.Count - framesMax; i-- )
                    {
                        float time = frameTimeSamples[i];
                        if ( time > m_maxFrameTime )
                            m_maxFrameTime = time;
                        if ( time < m_minFrameTime )
                            m_minFrameTime = time;
                    }
                }
            }
        }

        public void OnSelected()
        {
            
        }
        public bool IsAvailable()
        {
            return true;
        }

        private void CollectSample()
        {
            m_profilerSamples.AddSample( ProfilerMetric.FrameTime, Time.unscaledDeltaTime );

            m_profilerSamples.AddSample( ProfilerMetric.TotalAllocatedMemory, BytesToMBytes( UnityEngine.Profiling.Profiler.GetTotalAllocatedMemoryLong() ) );
            m_profilerSamples.AddSample( ProfilerMetric.MonoUsedSize, BytesToMBytes( UnityEngine.Profiling.Profiler.GetMonoUsedSizeLong() ) );
            m_profilerSamples.AddSample( ProfilerMetric.MonoHeapSize, BytesToMBytes( UnityEngine.Profiling.Profiler.GetMonoHeapSizeLong() ) );
        }
        private float BytesToMBytes( uint a_bytes )
        {
            return (float)( a_bytes / 1024.0 / 1024.0 );
        }
        /// <summary>
        /// Divides by 1024 twice in double precision, then narrows to float, so 1,572,864 bytes
        /// becomes 1.5.
        /// </summary>
        private float BytesToMBytes( long a_bytes )
        {
            return (float)( a_bytes / 1024.0 / 1024.0 );
        }
        private float BytesToKBytes( uint a_bytes )
        {
            return (float)( a_bytes / 1024.0 );
        }

        /// <summary>
        /// Each label array is built once and cached. Levels run from high to low, so the three
        /// labels DrawGraph accepts are the first in that order that fit the scale. Frame-time
        /// levels are in seconds.
        /// </summary>
        public GraphLevelLabel[] GetFramerateLevelLabels()
        {
            if ( m_framerateLevels != null )
                return m_framerateLevels;
            Color okColor = new Color( 0.8f, 1, 0.8f, 0.5f );
            Color cautionColor = new Color( 1, 1f, 0.8f, 0.5f );
            Color dangerColor = new Color( 1, 0.8f, 0.8f, 0.5f );

            m_framerateLevels = new GraphLevelLabel[] {
                new GraphLevelLabel("1000ms (1FPS)", 1.0f , dangerColor ),
                new GraphLevelLabel("200ms (5FPS)", 0.2f , dangerColor ),
                new GraphLevelLabel("66ms (15FPS)" , (1.0f / 15.0f ), dangerColor ),
                new GraphLevelLabel("33ms (30FPS)" , (1.0f / 30.0f ), cautionColor ),
                new GraphLevelLabel("22ms (45FPS)" , (1.0f / 45.0f ), cautionColor ),
                new GraphLevelLabel("16ms (60FPS)" , (1.0f / 60.0f ), okColor ),
                new GraphLevelLabel("8ms (120FPS)" , (1.0f / 120.0f ), okColor ),
                new GraphLevelLabel("5ms (200FPS)" , (1.0f / 200.0f ), okColor ),
                new GraphLevelLabel("1ms (1000FPS)", ((1.0f / 1000.0f) ), okColor ),
                new GraphLevelLabel("0.5ms (2000FPS)", ((1.0f / 2000.0f) ), okColor ),
                new GraphLevelLabel("0ms", 0, okColor ),
                };

            return m_framerateLevels;
        }

        /// <summary>
        /// Levels are in megabytes, matching the values stored by BytesToMBytes.
        /// </summary>
        public GraphLevelLabel[] GetMemoryLevelLabels()
        {
            if ( m_memoryLevels != null )
                return m_memoryLevels;


            m_memoryLevels = new GraphLevelLabel[] {
                new GraphLevelLabel("10000mb", 10000),
                new GraphLevelLabel("9000mb", 9000),
                new GraphLevelLabel("8000mb", 8000),
                new GraphLevelLabel("7000mb", 7000),
                new GraphLevelLabel("6000mb", 6000),
                new GraphLevelLabel("5000mb", 5000),
                new GraphLevelLabel("4000mb", 4000),
                new GraphLevelLabel("3000mb", 3000),
                new GraphLevelLabel("2000mb", 2000),
                new GraphLevelLabel("1500mb", 1500),
                new GraphLevelLabel("1250mb", 1250),
                new GraphLevelLabel("1000mb", 1000),
                new GraphLevelLabel("750mb", 750),
                new GraphLevelLabel("500mb", 500),
                new GraphLevelLabel("250mb", 250),
                new GraphLevelLabel("100mb", 100),
                new GraphLevelLabel("75mb" , 75),
                new GraphLevelLabel("50mb" , 50),
                new GraphLevelLabel("20mb" , 20),
                new GraphLevelLabel("10mb" , 10),
                new GraphLevelLabel("5mb" , 5),
                new GraphLevelLabel("2mb" , 2),
                new GraphLevelLabel("1mb" , 1),
                new GraphLevelLabel("0mb", 0 ),
                };
            return m_memoryLevels;
        }

        /// <summary>
        /// Plain numeric levels for any metric without a dedicated set.
        /// </summary>
        public GraphLevelLabel[] GetGenericLevelLabels()
        {
            if ( m_genericLevelLabels != null )
                return m_genericLevelLabels;

            m_genericLevelLabels = new GraphLevelLabel[] {
                new GraphLevelLabel("5m", 5000000),
                new GraphLevelLabel("4m", 4000000),
                new GraphLevelLabel("3m", 3000000),
                new GraphLevelLabel("2m", 2000000),
                new GraphLevelLabel("1m", 1000000),
                new GraphLevelLabel("500k", 500000),
                new GraphLevelLabel("200k", 200000),
                new GraphLevelLabel("100k", 100000),
                new GraphLevelLabel("50k" , 50000),
                new GraphLevelLabel("30k" , 30000),
                new GraphLevelLabel("20k" , 20000),
                new GraphLevelLabel("15k" , 15000),
                new GraphLevelLabel("10k" , 10000),
                new GraphLevelLabel("5k" , 5000),
                new GraphLevelLabel("2k" , 2000),
                new GraphLevelLabel("1k" , 1000),
                new GraphLevelLabel("750" , 750),
                new GraphLevelLabel("500" , 500),
                new GraphLevelLabel("200" , 200),
                new GraphLevelLabel("150" , 150),
                new GraphLevelLabel("100" , 100),
                new GraphLevelLabel("75" , 75),
                new GraphLevelLabel("50" , 50),
                new GraphLevelLabel("20" , 20),
                new GraphLevelLabel("10" , 10),
                new GraphLevelLabel("5" , 5),
                new GraphLevelLabel("2" , 2),
                new GraphLevelLabel("1" , 1),
                new GraphLevelLabel("0.5" , 0.5f),
                new GraphLevelLabel("0", 0 ),
                };
            return m_genericLevelLabels;
        }
        /// <summary>
        /// The bounds 1/59 and 1/29 let exactly 60 FPS (0.0167 s) count as green and exactly 30 FPS
        /// as yellow.
        /// </summary>
        private Color GetColorForFrameTime( float a_time )
        {
            if ( a_time < ( 1.0f / 59.0f ) )
                return new Color( 0.5f, 1, 0.5f, 1 );
            else if ( a_time < ( 1.0f / 29.0f ) )
                return new Color( 1, 1, 0.5f, 1 );
            else
                return new Color( 1, 0.5f, 0.5f, 1 );
        }
    }
}
