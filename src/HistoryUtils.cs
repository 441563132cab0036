using System.Collections.Generic;

// Counts kept by id (how often an encounter was run, in the profile, the dungeon or the level; how often an equipment
// card was met): a missing id counts 0.
public static class HistoryUtils
{
    public static int GetHistoryCount(Dictionary<string, int> a_history, string a_id)
    {
        int count;
        // A missing id reads 0 without adding an entry.
        return a_history.TryGetValue(a_id, out count) ? count : 0;
    }

    public static void SetHistoryCount(Dictionary<string, int> a_history, string a_id, int a_count)
    {
        // Adds or overwrites; a count of 0 keeps the entry.
        a_history[a_id] = a_count;
    }
}
