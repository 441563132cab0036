using System;
using System.Collections.Generic;
using Fentera.EnvironmentalStates;
using UnityEngine;

/// <summary>
/// A set of scenes, each with the environment state it is played in, from which a level picks one at random.
/// </summary>
public class SceneSet : ScriptableObject, IAsset
{
    [Serializable]
    public class Entry
    {
        public SceneLink Scene = new SceneLink();
        public EnvironmentStateType Type;
    }

    [SerializeField]
    private string m_assetGuid;

    [SerializeField]
    private List<Entry> m_scenes = new List<Entry>();

    public string AssetId { get { return name; } }
    public string AssetGuid { get { return m_assetGuid; } }

    // A random scene of the set, or null when none of them resolves
    public SceneResult GetRandomScene()
    {
        List<SceneResult> results = new List<SceneResult>();
        foreach (Entry entry in m_scenes)
        {
            // Entries that don't resolve are dropped, so the pick is even over the rest. For
            // example, 4 entries with one broken give each of the other 3 a 1/3 chance.
            Scene scene = entry.Scene.Resolve();
            if (scene != null)
            {
                SceneResult result = new SceneResult();
                result.Scene = scene;
                result.Type = entry.Type;
                results.Add(result);
            }
        }

        if (results.Count == 0)
            return null;

        // The int overload excludes the maximum.
        return results[UnityEngine.Random.Range(0, results.Count)];
    }
}
