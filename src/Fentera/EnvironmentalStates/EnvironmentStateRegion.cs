using System;

namespace Fentera.EnvironmentalStates
{
    // The regions of the world an environment state belongs to; a flag set (a dependency shows for any of
    // the regions it names). The regions themselves are set on the state assets.
    [Flags]
    public enum EnvironmentStateRegion
    {
        /// <summary>
        /// Zero is no region. A value ANDed with None is always zero, so None can never be tested
        /// as a flag.
        /// </summary>
        None = 0,
    }
}
