using System.Collections.Generic;

/// <summary>
/// Looks up the assets of one library.
/// </summary>
public interface IAssetQuery<T> where T : UnityEngine.Object, IAsset
{
    IEnumerable<T> Assets { get; }

    T GetById(string a_key);
    T GetByGuid(string a_key);
    T Get(string a_id, string a_guid);

    // Whether the asset was in the library when it was last bookmarked (before mods were loaded)
    bool IsBookmarked(IAsset a_asset);
}
