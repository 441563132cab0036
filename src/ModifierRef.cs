/*
 * Resolves a stored asset-bundle name to its Modifier prefab component, loading the asset again on
 * every call.
 */
using UnityEngine;

public class ModifierRef : MonoBehaviour
{
    [SerializeField]
    [AssetBundleLink(typeof(Modifier), "modifier_{0}", true)]
    private string m_modifier;

    public Modifier ResolveModifierPrefab()
    {
        var prefabObject = AssetBundleManager.Instance.LoadAsset<GameObject>(m_modifier);
        return prefabObject.GetComponent<Modifier>();
    }
}
