/*
 * Holds a list of named integer stats behind a singleton set in Awake and cleared in OnDestroy.
 * Changing a stat through SetStatValue, or adding one, raises the static OnStatsUpdated event,
 * which the achievement managers use to persist or upload the values. Names are found by linear
 * search and the first match wins.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Stat
{
    public string name;
    public int count;

    public Stat(string a_name, int a_count)
    {
        name = a_name;
        count = a_count;
    }
}

public class StatManager : MonoBehaviour, IGlobalSingleton
{
    private static StatManager m_instance = null;
    public static StatsUpdatedDelegate OnStatsUpdated;
    public delegate void StatsUpdatedDelegate();

    [SerializeField]
    private List<Stat> m_stats = new List<Stat>();

    public static StatManager Instance
    {
        get { return m_instance; }
    }

    bool IGlobalSingleton.HasInstance
    {
        // Uses Unity's object-to-bool conversion, false when unset or destroyed.
        get { return m_instance; }
    }

    public List<Stat> Stats
    {
        get
        {
            return m_stats;
        }
    }

    public void SetStatValue(string a_statName, int a_value)
    {
        Stat stat = m_stats.FirstOrDefault(s => s.name == a_statName);
        // An unknown name is ignored and raises no event; a known one raises it even when the
        // value is unchanged.
        if (stat != null)
        {
            stat.count = a_value;

            if (OnStatsUpdated != null)
            {
                OnStatsUpdated();
            }
        }
    }

    public int GetStatValue(string a_statName, int a_defaltValue = -1)
    {
        Stat stat = m_stats.FirstOrDefault(s => s.name == a_statName);
        if (stat != null)
        {
            return stat.count;
        }

        // A missing stat gives -1 unless the caller passes another default.
        return a_defaltValue;
    }

    public bool StatExists(string a_statname)
    {
        return (m_stats.FirstOrDefault(s => s.name == a_statname) != null);
    }

    public void AddStat(Stat a_stat)
    {
        if (StatExists(a_stat.name))
        {
            Debug.LogWarning("Trying to add duplicate stat to StatManager: " + a_stat.name);
            return;
        }

        m_stats.Add(a_stat);

        if (OnStatsUpdated != null)
        {
            OnStatsUpdated();
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
}
