using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level scene of the asset bundles: its reference ("bundle:scene path"), and the spawn sets it has used,
/// so that the next pick avoids them until all have been used.
/// </summary>
public class Scene : ScriptableObject, IAsset
{
    [SerializeField]
    private string m_assetGuid;

    [SerializeField]
    private string m_sceneReference;

    /// <summary>
    /// Not serialized, so the used sets live only in memory. Being on the asset, they are shared by
    /// every user of this Scene.
    /// </summary>
    private List<int> m_usedSpawnSets = new List<int>();

    public string AssetId { get { return name; } }
    public string AssetGuid { get { return m_assetGuid; } }

    public string SceneReference { get { return m_sceneReference; } }

    // The scene's name: its file name without the extension
    public string SceneName
    {
        get
        {
            string bundle, asset;
            // Only the asset path is used; the bundle part is dropped.
            AssetBundleManager.RefToBundleAndAsset(m_sceneReference, out bundle, out asset);
            return System.IO.Path.GetFileNameWithoutExtension(asset);
        }
    }

    // A random spawn set of the given count, among those not used yet
    public int GetRandomSpawnSet(int a_spawnSetCount)
    {
        // Spawn sets are the indices 0 to count - 1; used indices outside that range are ignored.
        List<int> unused = new List<int>();
        for (int i = 0; i < a_spawnSetCount; i++)
        {
            if (!m_usedSpawnSets.Contains(i))
                unused.Add(i);
        }

        // Once every set is used, the history restarts and any set can come up. For example, count
        // 3 with 0, 1 and 2 used clears the history and picks from 0 to 2. A count of zero or less
        // gives 0.
        if (unused.Count == 0)
        {
            m_usedSpawnSets.Clear();
            // The pick is not recorded here; the caller has to call Use.
            return a_spawnSetCount > 0 ? Random.Range(0, a_spawnSetCount) : 0;
        }

        return unused[Random.Range(0, unused.Count)];
    }

    public void Use(int a_spawnSet)
    {
        // Each set is recorded once.
        if (!m_usedSpawnSets.Contains(a_spawnSet))
            m_usedSpawnSets.Add(a_spawnSet);
    }
}
