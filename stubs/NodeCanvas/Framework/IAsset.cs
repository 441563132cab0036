// Not a stand-in: the game's own interface of an asset that the asset manager's libraries hold, known by its id
// and its asset guid. It is declared here, beside the stand-in for the game's fork of NodeCanvas, because that
// fork's GlobalBlackboard implements it and the stand-ins cannot see the game's code.

/// <summary>
/// An asset the asset manager's libraries hold, known by its id and its asset guid.
/// </summary>
public interface IAsset
{
    string AssetId { get; }
    string AssetGuid { get; }
}
