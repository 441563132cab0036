/*
 * Asset link whose target type and lookup library are the rule changes held by the asset manager.
 */
using System;
using UnityEngine;

[Serializable]
public class ModifierContainerLink : AssetLink<RuleChange>
{
    public override Type Type
    {
        get
        {
            return typeof(RuleChange);
        }
    }

    public override IAssetQuery<RuleChange> AssetLibrary
    {
        get
        {
            return AssetManager.Instance.RuleChanges;
        }
    }
}
