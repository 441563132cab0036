using System;
using System.Reflection;
using ParadoxNotion;

/// <summary>
/// Exposes the IAsset-type of a specific MemberInfo.
/// It's so both a serialized property and its getter/setter method can expose what type of asset they link to.
/// </summary>
public class AssetLinkTypeAttribute : Attribute
{
    public Type Type;

    public AssetLinkTypeAttribute(Type a_type)
    {
        this.Type = a_type;
    }

    public static Type Get(MemberInfo a_memberInfo)
    {
        Type assetLinkType = null;
        // Returns null when the member is null or lacks the attribute, so callers must check.
        if (a_memberInfo != null)
        {
            AssetLinkTypeAttribute assetLinkTypeAttribute = a_memberInfo.RTGetAttribute<AssetLinkTypeAttribute>(false);
            if (assetLinkTypeAttribute != null)
            {
                assetLinkType = assetLinkTypeAttribute.Type;
            }
        }
        return assetLinkType;
    }
}
