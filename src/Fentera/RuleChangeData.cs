using System;

namespace Fentera
{
    // A rule change the player holds in a run in progress (RuleChange.Save / Load): which rule change, and
    // which instance.
    [Serializable]
    public class RuleChangeData
    {
        /// <summary>
        /// Public fields, because the serializer writes only the public fields of a [Serializable]
        /// class.
        /// </summary>
        public string Id;
        public string InstanceId;
    }
}
