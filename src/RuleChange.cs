/*
 * A rule-change component that carries an asset id and a modifier reference, with a static
 * registry of the live instances so links can find them by instance id. Create instantiates a
 * prefab, restores a saved instance id or generates a new GUID, and registers the copy; OnDestroy
 * unregisters it. Save and Load carry only the asset id and the instance id.
 */
using System.Collections.Generic;
using Fentera;
using NodeCanvas.Framework;
using UnityEngine;

public class RuleChange : MonoBehaviour, IModifierOwner, IAsset, ISerializationCallbackReceiver
{
    [SerializeField] private string m_id;
    [SerializeField, HideInInspector]
    private string m_assetGuid;
    [SerializeField] private ModifierRef m_modifier;
    [SerializeField] private bool m_assetVisible = false;
	private string m_instanceId;
    public string InstanceId { get { return m_instanceId; } }

    /// <summary>
    /// A linear-search list filled only by Create, so prefabs and copies instantiated by other
    /// means are never found by GetInstanceByInstanceId.
    /// </summary>
    private static List<RuleChange> m_allInstances = new List<RuleChange>();
    public static RuleChange GetInstanceByInstanceId(string a_instanceId)
    {
        for (int i = 0; i < m_allInstances.Count; ++i)
        {
            RuleChange ruleChange = m_allInstances[i];
            if (ruleChange.InstanceId == a_instanceId)
            {
                return ruleChange;
            }
        }
        return null;
    }

    public static RuleChange GetPrefabById(string a_id)
    {
        RuleChange consumablePrefab = AssetManager.Instance.RuleChanges.GetById(a_id);
        return consumablePrefab;
    }

    public static RuleChange Create(RuleChange a_prefab, RuleChangeData a_data)
    {
        RuleChange ruleChange = Instantiate<RuleChange>(a_prefab);
        if (a_data != null)
        {
            ruleChange.Load(a_data);
        }
        else
        {
            // A new GUID gives each fresh copy its own identity even when several come from one
            // prefab, which lets RuleChangeLink tell the copies apart.
            ruleChange.m_instanceId = System.Guid.NewGuid().ToString();
        }
        m_allInstances.Add(ruleChange);
        return ruleChange;
    }

    private void OnDestroy()
    {
        m_allInstances.Remove(this);
    }

    public RuleChangeData Save()
    {
        RuleChangeData data = new RuleChangeData();
        data.Id = AssetId;
        data.InstanceId = m_instanceId;
        return data;
    }

    public void Load(RuleChangeData a_data)
    {
        // Only the instance id is restored; the asset id comes from the prefab that was
        // instantiated.
        m_instanceId = a_data.InstanceId;
    }


    public ModifierRef Modifier { get { return m_modifier; } }

    public string AssetId { get { return m_id; } }

    public string AssetGuid { get { return m_assetGuid; } }

    public void EditorSetAssetGuid(string a_guid)
    {
        m_assetGuid = a_guid;
    }

    public bool IsAssetVisible
    {
        get { return m_assetVisible; }
        set { m_assetVisible = value; }
    }

    public void OnAfterDeserialize() { }

    public void OnBeforeSerialize() { }
}
