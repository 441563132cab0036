/// <summary>
/// An asset the asset manager's libraries hold, known by its id and its asset guid.
/// </summary>
public interface IAsset
{
    string AssetId { get; }
    string AssetGuid { get; }
}
