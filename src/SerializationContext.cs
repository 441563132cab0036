/*
 * Collects asset links in a form Unity can serialize, grouped by each link's exact runtime type.
 * AddReference files a link under the group for its type and creates the group on first use.
 * GetReferences<T> reads back the links of one type. Each group stores its type and a list of
 * serializable link wrappers, and Assets rebuilds AssetLink objects from them on every
 * enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SerializationContext
{
    [Serializable]
    private class AssetReferenceSet
    {
        [SerializeField]
        private SerializableSystemType m_type;

        [SerializeField]
        private List<SerializableAssetLink> m_assets = new List<SerializableAssetLink>();

        public AssetReferenceSet(Type a_type)
        {
            m_type = new SerializableSystemType(a_type);
        }

        public Type Type { get { return m_type.SystemType; } }
        public IEnumerable<AssetLink> Assets { get { for (int i = 0; i < m_assets.Count; ++i) { yield return m_assets[i].Get(Type); } } }

        public void Add(AssetLink a_asset)
        {
            m_assets.Add(new SerializableAssetLink(a_asset));
        }

        public bool Contains(AssetLink a_asset)
        {
            // Two links count as duplicates when their AssetGuid values match, whatever other data
            // they hold.
            return m_assets.Any(a => a.AssetGuid == a_asset.AssetGuid);
        }
    }
    
    [SerializeField]
    private List<AssetReferenceSet> m_assetReferences = new List<AssetReferenceSet>();

    public IEnumerable<T> GetReferences<T>() where T : AssetLink, new()
    {
        Type type = typeof(T);
        for(int i = 0; i < m_assetReferences.Count; ++i)
        {
            var ars = m_assetReferences[i];
            // Matching uses type equality, so links of a subclass of T, which are filed under
            // their own type, are not returned. The loop stops at the first match because
            // AddReference keeps one group per type.
            if(type == ars.Type)
            {
                foreach(AssetLink asset in ars.Assets)
                {
                    yield return asset as T;
                }
                break;
            }
        }
    }

    public void AddReference(AssetLink a_asset)
    {
        // A null link is ignored and does not create a group.
        if(a_asset.IsNull)
        {
            return;
        }

        var type = a_asset.GetType();
        var refs = GetReferenceSet(type);
        if(refs == null)
        {
            var newRefs = new AssetReferenceSet(type);
            m_assetReferences.Add(newRefs);
            refs = newRefs;
        }

        if(!refs.Contains(a_asset))
        {
            refs.Add(a_asset);
        }
    }

    public void Clear()
    {
        m_assetReferences.Clear();
    }

    private AssetReferenceSet GetReferenceSet(Type a_type)
    {
        for (int i = 0; i < m_assetReferences.Count; ++i)
        {
            var ars = m_assetReferences[i];
            if(ars.Type == a_type)
            {
                return ars;
            }
        }

        return null;
    }
}
