using System;

namespace Fentera.Data
{
    // An objective's state (ObjectiveChannel.Objective.Save / Load): an Objective.StateType as an int.
    [Serializable]
    public class ObjectiveData
    {
        /// <summary>
        /// Stored as an int, so reordering Objective.StateType changes what saves load as.
        /// </summary>
        public int State;
    }
}
