using System;
using UnityEngine;

/// <summary>
/// Sets the asset bundle link for LevelProp objects, with a default bundle name and the link marked
/// as required.
/// </summary>
public class LevelPropAssetBundleLink : AssetBundleLinkDefinition
{
    protected override Type LinkType
    {
        get { return typeof(LevelProp); }
    }

    protected override string LinkDefaultBundle
    {
        get { return "levelprops"; }
    }
    protected override bool LinkRequired
    {
        get { return true; }
    }
}
