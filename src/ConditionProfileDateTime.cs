/*
 * Tests how much time has passed since the current player profile was created or last saved. The
 * threshold is built from the serialized day, hour, minute, second and millisecond fields. The
 * profile is read through the ProfileManager singleton, and the check fails when no manager or
 * profile is loaded. Elapsed UTC time is then compared with the threshold as either at most or at
 * least.
 */
using UnityEngine;
using System;

[TaxonomyDescription("Check for time elapsed in player profile")]
public class ConditionProfileDateTime : Condition
{
    public enum Source
    {
        Create = 0,
        Save = 1
    }

    public enum DateTimeCheckType
    {
        LessThanEqual = 0,
        GreaterThanEqual = 1
    }

    [SerializeField] private Source m_source;
    [SerializeField] private DateTimeCheckType m_dateTimeCheckType;
    [SerializeField] private int m_days;
    [SerializeField] private int m_hours;
    [SerializeField] private int m_minutes;
    [SerializeField] private int m_seconds;
    [SerializeField] private int m_milliseconds;

    public override bool Check()
    {
        ProfileManager profileManager = ProfileManager.Instance;
        if (profileManager == null) return false;

        Fentera.Data.ProfileData profile = profileManager.Profile;
        if (profile == null) return false;

        DateTime time;

        switch (m_source)
        {
            case Source.Create:
                time = profile.CreationDateUTC;
                break;
            case Source.Save:
                time = profile.LastSaveDateUTC;
                break;
            default:
                throw new NotSupportedException();
        }

        // Both sides are UTC, so no local offset enters; a stored date later than now gives a
        // negative span, which passes LessThanEqual for any non-negative threshold.
        TimeSpan deltaTime = DateTime.UtcNow.Subtract(time);
        // TimeSpan sums the parts, so fields may exceed their usual ranges: 0 days and 25 hours
        // gives 1 day 1 hour.
        TimeSpan comparisonTime = new TimeSpan(m_days, m_hours, m_minutes, m_seconds, m_milliseconds);
        switch (m_dateTimeCheckType)
        {
            case DateTimeCheckType.LessThanEqual: return deltaTime <= comparisonTime;
            case DateTimeCheckType.GreaterThanEqual: return deltaTime >= comparisonTime;
            default: throw new NotImplementedException();
        }
    }
}
