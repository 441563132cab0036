/*
 * Keeps a UTC timestamp in PlayerPrefs: Mark records the current time, Clear removes it, and Check
 * reports whether a mark exists that is less than two minutes old.
 */
using System;
using UnityEngine;

public static class SaveScum
{
    private static string TimestampId = "SaveScum_Timestamp";
    private static int CheckSeconds = 2 * 60; // 2 minutes
    
    public static void Mark()
    {
        long currentTime = DateTime.UtcNow.ToBinary();
        PlayerPrefs.SetString(TimestampId, currentTime.ToString()); 
    }
    
    public static void Clear()
    {
        PlayerPrefs.DeleteKey(TimestampId);
    }
    
    /// <summary>
    /// Example: a mark set 90 seconds ago returns true, and one set 150 seconds ago returns false;
    /// no mark also returns false.
    /// </summary>
    public static bool Check()
    {
        string checkTime = PlayerPrefs.GetString(TimestampId, string.Empty);
        if (!string.IsNullOrEmpty(checkTime))
        {
            DateTime oldTime = DateTime.FromBinary( long.Parse(checkTime) );
            TimeSpan currentSpan = DateTime.UtcNow.Subtract(oldTime);
            return currentSpan.TotalSeconds < CheckSeconds;
        }
        
        return false;
    }
}
