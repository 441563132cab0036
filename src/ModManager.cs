/*
 * Keeps the loaded mods in a scene-wide singleton and loads them from the asset bundle download
 * folder. LoadMods is a coroutine that waits while the static install flag is set. For each
 * subfolder of the mod folder it then loads the mod prefab from the matching bundle and keeps its
 * Mod component. GetMod finds loaded mods by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class ModManager : MonoBehaviour, IGlobalSingleton
{
    public class SteamMod
    {
        public string Name;
        public ulong SteamId;
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; null before any ModManager has woken.
    /// </summary>
    private static ModManager m_instance;

    /// <summary>
    /// While this is true, LoadMods yields one frame at a time and loads nothing.
    /// </summary>
    private static bool m_waitingForModsToInstall;

    private List<Mod> m_mods = new List<Mod>();

    private List<SteamMod> m_steamMods = new List<SteamMod>();

    public static ModManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public static bool WaitingForModsToInstall
    {
        get
        {
            return m_waitingForModsToInstall;
        }
        set
        {
            m_waitingForModsToInstall = value;
        }
    }

    public List<Mod> Mods
    {
        get
        {
            return m_mods;
        }
    }

    public List<SteamMod> SteamMods
    {
        get
        {
            return m_steamMods;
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

    public bool HasInstance
    {
        get
        {
            return m_instance != null;
        }
    }

    /// <summary>
    /// Linear scan that returns the first mod whose name is exactly equal, or null.
    /// </summary>
    public Mod GetMod(string a_modName)
    {
        for (int i = 0; i < m_mods.Count; i++)
        {
            var mod = m_mods[i];
            if (mod.ModName == a_modName)
            {
                return mod;
            }
        }

        return null;
    }

    public IEnumerator LoadMods()
    {
        var assetBundleManager = AssetBundleManager.Instance;

        // wait for the new mods to download before loading
        while (m_waitingForModsToInstall)
        {
            yield return null;
        }

        var baseModDirectory = assetBundleManager.BaseDownloadingURL + "mod/";
        if (Directory.Exists(baseModDirectory))
        {
            var modDirectories = Directory.GetDirectories(baseModDirectory);
            foreach (var modDirectory in modDirectories)
            {
                // Directory.GetDirectories returns paths that start with the base path, so the
                // substring leaves just the folder name; for example, the base plus "foo" gives
                // "foo".
                var modName = modDirectory.Substring(baseModDirectory.Length);

                var modBundle = Mod.MakeAssetBundleName(modName, "mod");

                // The cast gives null for any other operation type, and that folder is then
                // skipped.
                var load = assetBundleManager.LoadAssetAsync<GameObject>(modBundle, Mod.ModAssetPath) as AssetBundleLoadAssetOperation;
                if (load != null)
                {
                    // Steps the load operation inside this coroutine and yields each of its
                    // values, so the caller waits until loading finishes.
                    while (load.MoveNext())
                    {
                        yield return load.Current;
                    }

                    var modGameObject = load.GetAsset<GameObject>();
                    if (modGameObject != null)
                    {
                        var mod = modGameObject.GetComponent<Mod>();
                        if (mod != null)
                        {
                            // Mods are appended and the list is not cleared here, so calling
                            // LoadMods again adds the same mods again.
                            m_mods.Add(mod);
                        }
                    }
                }
            }
        }
    }
}
