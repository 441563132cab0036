using System;

namespace Fentera.EnvironmentalStates
{
    // The kinds of weather and time of day an environment state stands for. A flag set: a dependency or a
    // request may name several kinds at once (EnvironmentStateManager.ChangeState tests with &).
    [Flags]
    public enum EnvironmentStateType
    {
        None = 0,
        /// <summary>
        /// Each kind has its own bit so kinds combine. For example, Day | Rain is 1 + 16 = 17.
        /// </summary>
        Day = 1 << 0,
        Morning = 1 << 1,
        Sunset = 1 << 2,
        Night = 1 << 3,
        Rain = 1 << 4,
        Corruption = 1 << 5,
    }
}
