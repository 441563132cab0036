using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads assets and scenes by bundle. No asset bundles are built here: a bundle holds the assets registered to it,
/// a load answers from those (null when none), and scenes load through the scene manager by name.
/// An asset reference names both: "bundle:asset path".
/// </summary>
public class AssetBundleManager : MonoBehaviour, IGlobalSingleton
{
    private const char k_refSeparator = ':';

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before the first Awake. If two managers
    /// exist, the last Awake wins.
    /// </summary>
    private static AssetBundleManager m_instance;

    private Dictionary<string, Dictionary<string, UnityEngine.Object>> m_bundles = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();
    private List<AssetBundleLoadOperation> m_inProgressOperations = new List<AssetBundleLoadOperation>();
    private bool m_initialized;

    public static AssetBundleManager Instance { get { return m_instance; } }

    public bool HasInstance { get { return m_instance != null; } }

    // The folder the bundles (and installed mods) are read from
    public string BaseDownloadingURL { get { return Application.persistentDataPath + "/AssetBundles/"; } }

    private void Awake()
    {
        m_instance = this;
        m_initialized = true;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public bool IsInitialized()
    {
        return m_initialized;
    }

    // Splits an asset reference into its bundle name and asset path
    public static void RefToBundleAndAsset(string a_ref, out string a_bundle, out string a_asset)
    {
        // The outputs are empty, never null, for an empty or null reference.
        a_bundle = string.Empty;
        a_asset = string.Empty;
        if (string.IsNullOrEmpty(a_ref))
        {
            return;
        }

        // Only the first ':' splits. For example, "cards:a:b" gives bundle "cards" and asset
        // "a:b".
        int separator = a_ref.IndexOf(k_refSeparator);
        if (separator < 0)
        {
            // With no ':', the whole reference is the bundle name and the asset path is empty.
            a_bundle = a_ref;
            return;
        }

        a_bundle = a_ref.Substring(0, separator);
        a_asset = a_ref.Substring(separator + 1);
    }

    // Puts an asset into a bundle, for the loads to find
    public void RegisterAsset(string a_bundleName, string a_assetName, UnityEngine.Object a_asset)
    {
        Dictionary<string, UnityEngine.Object> bundle;
        if (!m_bundles.TryGetValue(a_bundleName, out bundle))
        {
            bundle = new Dictionary<string, UnityEngine.Object>();
            m_bundles.Add(a_bundleName, bundle);
        }
        // The bundle is created on its first asset. Registering a name again replaces the asset
        // held under it.
        bundle[a_assetName] = a_asset;
    }

    // The bundle with the assets registered to it, or null (and why) when it holds none
    public LoadedAssetBundle GetLoadedAssetBundle(string a_bundleName, out string a_error)
    {
        Dictionary<string, UnityEngine.Object> bundle;
        if (!m_bundles.TryGetValue(a_bundleName, out bundle))
        {
            a_error = "Asset bundle " + a_bundleName + " holds no assets";
            return null;
        }

        a_error = null;
        // The asset names are copied at this call, so later registrations are not in the returned
        // bundle.
        return new LoadedAssetBundle(new AssetBundle(a_bundleName, bundle.Keys.ToArray()));
    }

    // A bundle holds its assets from their registration on: there is nothing to load or unload
    public void LoadAssetBundle(string a_bundleName, bool a_isLoadingAssetBundleManifest)
    {
    }

    public void UnloadAssetBundle(string a_bundleName)
    {
    }

    public void UnloadAssetBundle(string a_bundleName, bool a_unloadAllLoadedObjects, bool a_force)
    {
    }

    public T LoadAsset<T>(string a_ref) where T : UnityEngine.Object
    {
        string bundle, asset;
        RefToBundleAndAsset(a_ref, out bundle, out asset);
        return LoadAsset<T>(bundle, asset);
    }

    public T LoadAsset<T>(string a_bundleName, string a_assetName) where T : UnityEngine.Object
    {
        // Null when the asset is missing or is not a T.
        return FindAsset(a_bundleName, a_assetName, typeof(T)) as T;
    }

    // The asset of the reference as the given type (a component of a registered game object), else null
    public UnityEngine.Object LoadAsset(string a_ref, Type a_type)
    {
        string bundle, asset;
        RefToBundleAndAsset(a_ref, out bundle, out asset);
        return FindAsset(bundle, asset, a_type);
    }

    public AssetBundleLoadAssetOperation LoadAssetAsync<T>(string a_ref) where T : UnityEngine.Object
    {
        return new AssetBundleLoadAssetOperation(LoadAsset<T>(a_ref));
    }

    public AssetBundleLoadAssetOperation LoadAssetAsync<T>(string a_bundleName, string a_assetName) where T : UnityEngine.Object
    {
        return new AssetBundleLoadAssetOperation(LoadAsset<T>(a_bundleName, a_assetName));
    }

    public AssetBundleLoadAllAssetsOperation LoadAllAssetsAsync(string a_bundleName, Type a_type)
    {
        Dictionary<string, UnityEngine.Object> bundle;
        UnityEngine.Object[] assets = new UnityEngine.Object[0];
        if (m_bundles.TryGetValue(a_bundleName, out bundle))
        {
            // Null entries and assets of other types are dropped. An unknown bundle gives an empty
            // array, never null.
            assets = bundle.Values.Where(a => a != null && a_type.IsInstanceOfType(a)).ToArray();
        }
        return new AssetBundleLoadAllAssetsOperation(assets);
    }

    // The scene by reference: the same as by bundle and level name (the loader holds its scenes' activation back).
    public AssetBundleLoadOperation LoadLevelAsync(string a_ref, bool loadAdditive, bool allowSceneActivation = true, bool unloadAllLoadedObjects = false)
    {
        string bundle, asset;
        RefToBundleAndAsset(a_ref, out bundle, out asset);
        // The scene is named by the asset path's file name without extension. For example,
        // "scenes:Levels/Crypt.unity" loads "Crypt".
        return LoadLevelAsync(bundle, Path.GetFileNameWithoutExtension(asset), loadAdditive, allowSceneActivation);
    }

    public AssetBundleLoadOperation LoadLevelAsync(string a_bundleName, string a_levelName, bool a_isAdditive, bool a_allowSceneActivation)
    {
        AssetBundleLoadLevelOperation operation = new AssetBundleLoadLevelOperation(Path.GetFileNameWithoutExtension(a_levelName), a_isAdditive, a_allowSceneActivation);
        // The operation stays listed until LogInProgressOperations prunes finished ones.
        m_inProgressOperations.Add(operation);
        return operation;
    }

    public void LoadLevel(string a_ref, bool a_isAdditive, bool a_unloadAllLoadedObjects)
    {
        string bundle, asset;
        RefToBundleAndAsset(a_ref, out bundle, out asset);
        SceneManager.LoadScene(Path.GetFileNameWithoutExtension(asset), a_isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
    }

    public void LogInProgressOperations()
    {
        // Finished operations are pruned first, so only loads still running are logged.
        m_inProgressOperations.RemoveAll(o => o.IsDone());
        foreach (AssetBundleLoadOperation operation in m_inProgressOperations)
        {
            Debug.Log("AssetBundleManager operation in progress: " + operation);
        }
    }

    private UnityEngine.Object FindAsset(string a_bundleName, string a_assetName, Type a_type)
    {
        Dictionary<string, UnityEngine.Object> bundle;
        UnityEngine.Object asset;
        // Null names, an unknown bundle or an unknown asset all give null.
        if (a_bundleName == null || a_assetName == null || !m_bundles.TryGetValue(a_bundleName, out bundle) || !bundle.TryGetValue(a_assetName, out asset))
        {
            return null;
        }

        // a component is registered by its game object
        if (typeof(Component).IsAssignableFrom(a_type) && asset is GameObject)
        {
            return (asset as GameObject).GetComponent(a_type);
        }

        return a_type.IsInstanceOfType(asset) ? asset : null;
    }
}
