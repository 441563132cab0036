/*
 * Spawns a wall's visual model: Create instantiates a wall prefab under a parent, and Spawn loads
 * one randomly chosen model from an asset bundle and instantiates it as a child. If the new
 * instance is inactive, SpawnOnLoad defers spawning until OnEnable runs. Destroy can play an
 * effect on the loaded model before the wall's GameObject goes.
 */
using UnityEngine;
using System.Collections;
using System.Security;
using Fentera;
using System;

public class MapWall : MonoBehaviour, IAsset, ISerializationCallbackReceiver
{
  public enum Direction
  {
    Horizontal,
    Vertical
  }

  [SerializeField]
  private string m_id;
  [SerializeField, HideInInspector]
  private string m_assetGuid;
  [SerializeField, AssetBundleLinkAttribute(typeof(SpiceModel), "spicemodels", true)]
  private string[] m_models;
  [SerializeField]
  private bool m_assetVisible;
  
  SpiceModel m_spiceModel;
  public bool HasModel
  {
    get
    {
      return m_spiceModel != null && m_spiceModel.gameObject.activeInHierarchy;
    }
  }

  public bool SpawnOnLoad
  {
    get;
    set;
  }
  
  public static MapWall Create (MapWall a_prefab, Transform a_parent, bool a_spawnAnimation)
  {
    MapWall wall = (MapWall)Instantiate(a_prefab);
    wall.transform.parent = a_parent;
    wall.transform.localPosition = Vector3.zero;
    wall.transform.localRotation = Quaternion.identity;
    wall.transform.localScale = Vector3.one;

    // About half of the instances are turned 180 degrees about the Y axis, which varies the wall's
    // look.
    if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f)
    {
      wall.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
    }
    
    // A coroutine can't be started on an inactive object, so an inactive instance only sets
    // SpawnOnLoad, and OnEnable starts the load later without spawn effects.
    if (wall.isActiveAndEnabled)
    {
      wall.StartCoroutine(wall.Spawn(a_spawnAnimation));
    }
    else
    {
      wall.SpawnOnLoad = true;
    }
    
    return wall;
  }

  void OnEnable()
  {
    if (SpawnOnLoad)
    {
      SpawnOnLoad = false;
      // Skips loading when a model already exists, so re-enabling never spawns a second one.
      if (m_spiceModel == null)
      {
        StartCoroutine(Spawn(false));
      }
    }
  }

  IEnumerator Spawn(bool a_triggerSpawnEffects)
  {
    if (m_models != null && m_models.Length > 0)
    {
      // Integer Random.Range excludes its upper bound, so the index stays within 0 to Length-1.
      string randomModel = m_models[UnityEngine.Random.Range(0, m_models.Length)];
      
      AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync<GameObject>(randomModel);
      if (request != null)
      {
        // Drives the asynchronous load by hand, yielding each step back to Unity until the request
        // finishes.
        while (request.MoveNext())
        {
          yield return request.Current;
        }

        GameObject spiceModelObject = request.GetAsset<GameObject>();

        SpiceModel spiceModelPrefab = spiceModelObject.GetComponent<SpiceModel>();
        m_spiceModel = ObjectUtils.Instantiate<SpiceModel>(spiceModelPrefab, this.transform, true);
        
        m_spiceModel.gameObject.SetActive(true);
        
        if (a_triggerSpawnEffects)
        {
          m_spiceModel.Spawn();
        }
      }
    }
    
    yield break;
  }
  
  public void Destroy(string a_effect = "spice_destroyed")
  {
    if (HasModel  && !string.IsNullOrEmpty(a_effect))
    {
      m_spiceModel.TriggerEffect(a_effect);
    }

    // This calls the static UnityEngine.Object.Destroy, not this method; removal happens at the
    // end of the frame, after the effect has been triggered.
    Destroy(gameObject);
  }
  
  public void OnBeforeSerialize()
  {
  }

  public void OnAfterDeserialize()
  {
  }

  public string AssetId
  {
    get { return m_id; }
  }

  public string AssetGuid
  {
    get { return m_assetGuid; }
  }
}
