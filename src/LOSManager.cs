/*
 * Caches line-of-sight results between pairs of Targetable objects so that repeated queries in a
 * short window reuse the last answer. The scene's instance registers itself in Awake, clears the
 * static reference in OnDestroy, and is reached through Instance. Check orders each pair by
 * instance ID and packs both IDs into one 64-bit dictionary key, so there is one Entry per
 * unordered pair. It recomputes an entry's Result only when more than m_threshold seconds have
 * passed since that entry's Time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LOSManager : MonoBehaviour
{
    #region Types

    /// <summary>
    /// One cached pair: A holds the lower instance ID, Time is when Result was last computed, and
    /// Result is the stored line-of-sight answer.
    /// </summary>
    private class Entry
    {
        public Targetable A;
        public Targetable B;
        public float Time;
        public bool Result;

    }
    #endregion

    #region Variables.Serialized

    /// <summary>
    /// Seconds a cached result stays valid before Check computes it again.
    /// </summary>
    [SerializeField()]
    private float m_threshold = 0.1f;
    #endregion

    #region Variables

    private static LOSManager m_instance;
    private Dictionary<UInt64, Entry> m_entries = new Dictionary<ulong, Entry>();
    #endregion

    #region Properties

    public static LOSManager Instance
    {
        get { return m_instance; }
    }
    #endregion

    #region Methods

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public bool Check(Targetable a_a, Targetable a_b)
    {

        int aid = a_a.GetInstanceID();
        int bid = a_b.GetInstanceID();

        // store them in increasing id order so we only have one combination
        if(bid < aid) {
            Targetable tempT = a_a;
            a_a = a_b;
            a_b = tempT;
            int tempI = aid;
            aid = bid;
            bid = tempI;
        }

        // store in 64-bit key
        UInt32 k1 = (UInt32)aid;
        UInt32 k2 = (UInt32)bid;
        // Example: IDs 3 and 5 give the key 0x0000000300000005. A negative ID keeps its bit
        // pattern as unsigned, so an ID of -1 fills its half of the key with 0xFFFFFFFF.
        UInt64 key = ((UInt64)k1 << 32) | k2;

        // find existing
        Entry entry = null;
        if(!m_entries.TryGetValue(key, out entry)) {
            entry = new Entry() {
                A = a_a,
                B = a_b,
            };
            m_entries.Add(key, entry);
        }

        // check that the keys haven't collided
        if(!object.ReferenceEquals(entry.A, a_a) || !object.ReferenceEquals(entry.B, a_b)) {
            Debug.LogError("LOS key collision!");
            Debug.LogError("  Expecting : " + entry.A + " & " + entry.B + ". Got : " + a_a + " & " + a_b);
            Debug.LogError("  Expecting : " + entry.A.GetInstanceID() + " & " + entry.B.GetInstanceID() + ". Got : " + a_a.GetInstanceID() + " & " + a_b.GetInstanceID());
        }

        // recalculate
        if(Time.time - entry.Time > m_threshold) {
            // If either side ignores line of sight the result is true, and CheckLOS is not called.
            entry.Result = a_a.IgnoreLOS || a_b.IgnoreLOS || a_a.CheckLOS(a_b);
            entry.Time = Time.time;
        }

        return entry.Result;
    }
    #endregion
}
