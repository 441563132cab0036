using System;

namespace Fentera.EnvironmentalStates
{
    // The looks of the caravan scene between challenges; a flag set like EnvironmentStateType (the manager
    // tests a request against each state's type with &). Saved in the profile as an int.
    [Flags]
    public enum EnvironmentStateCaravanType
    {
        /// <summary>
        /// None is never picked. Every other value is a single bit, so one request may combine
        /// several values.
        /// </summary>
        None = 0,
        Default = 1 << 0,
        Day = 1 << 1,
        Sunrise = 1 << 2,
        Sunset = 1 << 3,
        Night = 1 << 4,
        Overcast = 1 << 5,
        Storm = 1 << 6,
        Eerie = 1 << 7,
        Twitch = 1 << 8,
    }
}
