/*
 * An asset link to a RuleChange that points either at a prefab in the asset library or at one live
 * instance. Set stores the instance id when it is given a registered instance; otherwise it clears
 * the id and falls back to the base asset link. Resolve follows the same split, and equality and
 * hashing include the instance id, so links to different copies of one asset are not equal.
 */
using System;
using UnityEngine;
using Fentera;

[Serializable]
public class RuleChangeLink : AssetLink<RuleChange>, NodeCanvas.Framework.IAgentComponent
{
    public string m_instanceId;

    public RuleChangeLink()
    {
    }

    public RuleChangeLink(RuleChange a_ruleChange)
    {
        Set(a_ruleChange);
    }

    public override Type Type { get { return typeof(RuleChange); } }

    public override IAssetQuery<RuleChange> AssetLibrary { get { return AssetManager.Instance.RuleChanges; } }

    public override void Set(RuleChange a_ruleChange)
    {
        if (a_ruleChange != null)
        {
            RuleChange equippedRuleChange = RuleChange.GetInstanceByInstanceId(a_ruleChange.InstanceId);
            if (equippedRuleChange != null)
            {
                m_instanceId = equippedRuleChange.InstanceId;
                m_id = equippedRuleChange.AssetId;
                // Clearing the guid leaves the asset id and the instance id as the identity of an
                // instance link.
                m_assetGuid = null;
                return;
            }
        }
        m_instanceId = null;
        base.Set(a_ruleChange);
    }

    public override RuleChange Resolve()
    {
        if (!string.IsNullOrEmpty(m_instanceId))
        {
            // An instance link resolves to null once that instance is destroyed; it does not fall
            // back to the prefab.
            return RuleChange.GetInstanceByInstanceId(m_instanceId);
        }
        return base.Resolve();
    }

    public override bool Equals(AssetLink a_other)
    {
        RuleChangeLink other = a_other as RuleChangeLink;
        return base.Equals(a_other) && m_instanceId == other.m_instanceId;
    }

    public override bool Equals(System.Object a_obj)
    {
        if (System.Object.ReferenceEquals(this, null) || a_obj == null)
            return System.Object.Equals(this, a_obj);

        var link = a_obj as RuleChangeLink;
        if (link == null)
            return false;

        return Equals(link);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hash = base.GetHashCode();
            // Example: two links to the same asset with instance ids A and B share the base hash
            // but differ after this step.
            hash = hash * 31 + (m_instanceId ?? string.Empty).GetHashCode();
            return hash;
        }
    }

    public UnityEngine.Component Component { get { return Resolve(); } }
}
