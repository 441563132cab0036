/*
 * Collects a list of map layout definitions under one id and turns what they reference into live
 * objects. Every entry's definition is walked slot by slot, and each card and spice id found in
 * the slot data is looked up through CardManager or AssetManager. The lookups are lazy iterators,
 * so they run only as the caller enumerates. Entries without a resolvable definition, blank ids
 * and ids the managers don't return are skipped. The set also acts as an asset through AssetId and
 * AssetGuid, and MapLayoutSetLink lets serialized data refer to it through the manager's
 * MapLayoutSets library.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
public class MapLayoutSet : MonoBehaviour, ICardHolder, ITaskHolderProxy, IAsset, ISerializationCallbackReceiver
{
    /// <summary>
    /// Holds one layout definition reference in two serialized forms: a link that is tried first,
    /// and a direct prefab reference used only as a fallback.
    /// </summary>
    [Serializable]
    public class Entry
    {
        /// <summary>
        /// The FormerlySerializedAs attributes let data saved under the field names Data or
        /// Definition still load into this field.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("Data")]
        [FormerlySerializedAs("Definition")]
        private MapLayoutDefinition m_definitionPrefab;

        [SerializeField]
        private MapLayoutDefinitionLink m_definitionLink;

        public MapLayoutDefinition Definition
        {
            get
            {
                // The link is resolved first; if it yields null, the prefab field is returned
                // instead, which can itself be null.
                MapLayoutDefinition mapLayoutDefinition = m_definitionLink.Resolve();
                if (mapLayoutDefinition != null)
                {
                    return mapLayoutDefinition;
                }
                return m_definitionPrefab;
            }
            set
            {
                // Setting always switches the entry to the link form and clears the prefab, so the
                // getter's fallback can't return an older value afterwards.
                m_definitionLink = new MapLayoutDefinitionLink(value);
                m_definitionPrefab = null;
            }
        }
    }

    [SerializeField]
    private string m_id;

    [SerializeField]
    [HideInInspector]
    private string m_assetGuid;

    [SerializeField]
    private bool m_assetVisible;

    [SerializeField]
    private List<Entry> m_entries = new List<Entry>();

    public string Id
    {
        get
        {
            return m_id;
        }
        set
        {
            m_id = value;
        }
    }

    public List<Entry> Entries
    {
        get
        {
            return m_entries;
        }
    }

    /// <summary>
    /// Yields cards in entry order, then slot order, then card order. A card id listed twice yields
    /// the card twice, and nothing is yielded while CardManager has no instance.
    /// </summary>
    public IEnumerable<Card> GetCards()
    {
        for (int i = 0; i < m_entries.Count; i++)
        {
            Entry entry = m_entries[i];
            if (entry.Definition == null)
            {
                continue;
            }
            foreach (Fentera.Data.MapSlotData slotData in entry.Definition.Data.SlotData)
            {
                List<Fentera.Data.CardData> slotCardData = slotData.CardData;
                for (int k = 0; k < slotCardData.Count; k++)
                {
                    Fentera.Data.CardData cardData = slotCardData[k];
                    string cardId = cardData.Id;
                    if (string.IsNullOrEmpty(cardId))
                    {
                        continue;
                    }
                    Card card = null;
                    if (CardManager.Instance != null)
                    {
                        card = CardManager.Instance.GetCardById(cardId);
                    }
                    if (card != null)
                    {
                        yield return card;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spices serve as both task holders and task holder proxies, so this method and the next
    /// return the same sequence from EnumerateSpices.
    /// </summary>
    public IEnumerable<ITaskHolder> GetTaskHolders()
    {
        foreach (Spice spice in EnumerateSpices())
        {
            yield return spice;
        }
    }

    public IEnumerable<ITaskHolderProxy> GetTaskHolderProxies()
    {
        foreach (Spice spice in EnumerateSpices())
        {
            yield return spice;
        }
    }

    /// <summary>
    /// Mirrors GetCards for spice data, resolving each id through the AssetManager's spice library
    /// instead of CardManager.
    /// </summary>
    private IEnumerable<Spice> EnumerateSpices()
    {
        for (int i = 0; i < m_entries.Count; i++)
        {
            Entry entry = m_entries[i];
            if (entry.Definition == null)
            {
                continue;
            }
            foreach (Fentera.Data.MapSlotData slotData in entry.Definition.Data.SlotData)
            {
                List<Fentera.Data.SpiceData> slotSpiceData = slotData.SpiceData;
                for (int k = 0; k < slotSpiceData.Count; k++)
                {
                    Fentera.Data.SpiceData spiceData = slotSpiceData[k];
                    string spiceId = spiceData.Id;
                    if (string.IsNullOrEmpty(spiceId))
                    {
                        continue;
                    }
                    Spice spice = null;
                    if (AssetManager.Instance != null)
                    {
                        spice = AssetManager.Instance.Spices.GetById(spiceId);
                    }
                    if (spice != null)
                    {
                        yield return spice;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The asset id is the same string as Id, so changing Id also changes the id this set is known
    /// by as an asset.
    /// </summary>
    public string AssetId
    {
        get
        {
            return m_id;
        }
    }

    public string AssetGuid
    {
        get
        {
            return m_assetGuid;
        }
    }

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }
}
/// <summary>
/// Serializable reference to a MapLayoutSet, resolved through the asset manager's MapLayoutSets
/// query.
/// </summary>
[Serializable]
public class MapLayoutSetLink : AssetLink<MapLayoutSet>
{
    public MapLayoutSetLink()
    {
    }

    public MapLayoutSetLink(MapLayoutSet a_mapLayoutSet)
    {
        Set(a_mapLayoutSet);
    }

    public override Type Type
    {
        get
        {
            return typeof(MapLayoutSet);
        }
    }

    public override IAssetQuery<MapLayoutSet> AssetLibrary
    {
        get
        {
            // Reads AssetManager.Instance directly, so the manager must exist whenever the library
            // is queried.
            return AssetManager.Instance.MapLayoutSets;
        }
    }
}
