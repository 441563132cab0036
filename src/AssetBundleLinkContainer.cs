using System;

/// <summary>
/// An asset bundle link ("bundle:asset path") held by a node, serialized as the link's string.
/// </summary>
[Serializable]
public class AssetBundleLinkContainer
{
	public string AssetBundleLink;

	// The asset the link names, from the asset bundle manager
	public T Resolve<T>() where T : UnityEngine.Object
	{
		// The link is used as given; no default bundle is added here.
		return AssetBundleLinkAttribute.Resolve<T>(AssetBundleLink);
	}
}
