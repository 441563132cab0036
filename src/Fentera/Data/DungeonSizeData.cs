using System;

namespace Fentera.Data
{
    // The saved state of a dungeon size (DungeonSize.Save / Load); each size that keeps state saves a kind
    // of its own.
    [Serializable]
    public class DungeonSizeData
    {
    }
}
