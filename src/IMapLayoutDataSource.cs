using Fentera.Data;

// What a dungeon asks for the layout of its next map and the card that leads out of it: the dungeon
// itself, its size, or an adventure.
public interface IMapLayoutDataSource
{
    MapLayoutData GetMapLayoutData(Dungeon a_dungeon);

    /// <summary>
    /// Called with a layout already chosen, so the card can depend on that map.
    /// </summary>
    EncounterCard GetTransitionCardPrefab(Dungeon a_dungeon, MapLayoutData a_mapLayoutData);
}
