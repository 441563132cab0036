/*
 * Keeps a bounded history of float samples for each metric. A metric's list is created on its
 * first AddSample, so GetSamples returns null and GetLastSample returns 0 before that. Once a list
 * is full, the oldest sample is dropped before each add.
 */
using System.Collections.Generic;

namespace Fentera.UI
{
    public class ProfilerSamples
    {
        private Dictionary<ProfilerMetric, List<float>> m_sampleLists = new Dictionary<ProfilerMetric, List<float>>( new ProfilerMetricComparer() );

        /// <summary>
        /// Hashes by the enum's integer value and compares with ==.
        /// </summary>
        public struct ProfilerMetricComparer : IEqualityComparer<ProfilerMetric>
        {
            public bool Equals( ProfilerMetric x, ProfilerMetric y )
            {
                return x == y;
            }

            public int GetHashCode( ProfilerMetric obj )
            {
                return (int)obj;
            }
        }

        private const int k_maxSamples = 1800;

        public void AddSample( ProfilerMetric a_metric, float a_value )
        {
            List<float> sampleList = null;
            if ( !m_sampleLists.TryGetValue( a_metric, out sampleList ) )
            {
                sampleList = new List<float>( k_maxSamples );
                m_sampleLists.Add( a_metric, sampleList );
            }
            // The capacity is preset to the cap, so the list never regrows. RemoveAt(0) shifts
            // every remaining element down by one.
            if ( sampleList.Count == k_maxSamples )
            {
                sampleList.RemoveAt( 0 );
            }
            sampleList.Add( a_value );
        }
        public List<float> GetSamples( ProfilerMetric a_metric )
        {
            List<float> sampleList = null;
            m_sampleLists.TryGetValue( a_metric, out sampleList );
            return sampleList;
        }
        public float GetLastSample( ProfilerMetric a_metric )
        {
            List<float> sampleList = null;
            if ( !m_sampleLists.TryGetValue( a_metric, out sampleList ) )
            {
                return 0;
            }
            // A list exists only after a sample was added to it, so it is never empty here.
            return sampleList[sampleList.Count - 1];
        }

    }
}
