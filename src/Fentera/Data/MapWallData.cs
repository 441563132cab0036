using System;

namespace Fentera.Data
{
    // One wall place between two map slots: whether a wall stands there, which wall model, and whether it is
    // shown yet.
    [Serializable]
    public class MapWallData
    {
        public bool HasWall;
        public bool Visible;
        /// <summary>
        /// Null until a model is set.
        /// </summary>
        public string WallModel;

        public MapWallData()
        {
        }

        /// <summary>
        /// A null source leaves no wall, not visible and no model.
        /// </summary>
        public MapWallData(MapWallData a_data)
        {
            if (a_data != null)
            {
                HasWall = a_data.HasWall;
                Visible = a_data.Visible;
                WallModel = a_data.WallModel;
            }
        }
    }
}
