using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // An objective channel's state (ObjectiveChannel.Save / Load): the current objective and each objective's.
    [Serializable]
    public class ObjectiveChannelData
    {
        /// <summary>
        /// The index into ObjectiveData of the current objective.
        /// </summary>
        public int Index;
        public List<ObjectiveData> ObjectiveData = new List<ObjectiveData>();
    }
}
