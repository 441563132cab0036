using System;

/// <summary>
/// Marks a string field that names an asset of the given type in an asset bundle.
/// The bundle name may hold a {0} for a part of the asset path.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class AssetBundleLinkAttribute : Attribute
{
    public Type Type;
    public string BundleName;
    public bool IncludeDependencies;

    public AssetBundleLinkAttribute(Type a_type, string a_bundleName = null, bool a_includeDependencies = false)
    {
        this.Type = a_type;
        this.BundleName = a_bundleName;
        this.IncludeDependencies = a_includeDependencies;
    }

    // True when a link names no asset
    public static bool IsNull(string a_link)
    {
        return string.IsNullOrEmpty(a_link);
    }

    // The asset a link names, from the asset bundle manager
    public static T Resolve<T>(string a_link) where T : UnityEngine.Object
    {
        // Null for an empty link, or when no manager exists, as before its Awake or after its
        // destroy.
        if (IsNull(a_link) || AssetBundleManager.Instance == null)
            return null;
        // A link with no ':' is taken as a bundle name with an empty asset path.
        return AssetBundleManager.Instance.LoadAsset<T>(a_link);
    }
}
