/*
 * Boots the game from asset bundles: Unity runs Start as a coroutine, which creates a persistent
 * AssetBundleManager, waits until it reports itself initialised, loads the start scene, requests
 * the shared UI atlas and finally loads the UI scene, driving each scene load step by step until
 * it ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Fentera;
using System.Collections;

public class ModLauncher : MonoBehaviour
{
  private IEnumerator Start()
  {
    GameObject assetBundleManagerGO = new GameObject("AssetBundleManager");
    DontDestroyOnLoad(assetBundleManagerGO);
    AssetBundleManager assetBundleManager = assetBundleManagerGO.AddComponent<AssetBundleManager>();

    while (!assetBundleManager.IsInitialized())
    {
      yield return null;
    }

    // Loading starts only after the wait above, so the manager is initialised before any bundle
    // request.
    AssetBundleLoadLevelOperation startSceneLoadOperation = AssetBundleManager.Instance.LoadLevelAsync("scene/start_scene", "Assets/Scenes/Start/start_scene.unity", true, false) as AssetBundleLoadLevelOperation;
    startSceneLoadOperation.AllowSceneActivation = true;
    while (startSceneLoadOperation.MoveNext())
    {
      yield return startSceneLoadOperation.Current;
    }
    
    AssetBundleManager.Instance.LoadAsset<UIAtlas>("shared_uiatlas", "Assets/Sprite Atlases/UIAtlas.prefab");
    
    AssetBundleLoadLevelOperation uiSceneLoadOperation = AssetBundleManager.Instance.LoadLevelAsync("scene/ui", "Assets/Scenes/UI.unity", true, false) as AssetBundleLoadLevelOperation;
    uiSceneLoadOperation.AllowSceneActivation = true;
    while (uiSceneLoadOperation.MoveNext())
    {
      yield return uiSceneLoadOperation.Current;
    }
  }
}
