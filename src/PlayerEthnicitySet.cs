/*
 * Serialized holder for one ethnicity's head model prefab and its eye, skin and head materials,
 * set in the inspector and exposed through read-only properties. PlayerGenderSet loads instances
 * of it by asset id. The generic helper forwards a synchronous load to AssetBundleManager.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlayerEthnicitySet : MonoBehaviour
{
    [SerializeField]
    private Model m_headModelPrefab;
    [SerializeField]
    private Material m_eyeMaterial;
    [SerializeField]
    private Material m_skinMaterial;
    [SerializeField]
    private Material m_headMaterial;

    public Model HeadModelPrefab
    {
        get { return m_headModelPrefab; }
    }

    public Material EyeMaterial
    {
        get { return m_eyeMaterial; }
    }

    public Material SkinMaterial
    {
        get { return m_skinMaterial; }
    }

    public Material HeadMaterial
    {
        get { return m_headMaterial; }
    }

    private T LoadAsset<T>(string a_id) where T : Object
    {
        return AssetBundleManager.Instance.LoadAsset<T>(a_id);
    }
}
