/*
 * Converts RotateSpiceTask objects to and from a dictionary of fsData values keyed by member name,
 * reading and writing each field directly. DoSerialize hands every field of the model to
 * SerializeMember together with the same field of one shared default instance. CreateInstance
 * builds a blank task, which DoDeserialize then fills through its ref parameter. The key strings
 * in both methods have to match the JsonName entries in the VersionInfo table.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class RotateSpiceTask_DirectConverter : fsDirectConverter<RotateSpiceTask>, fsIAotConverter
    {
        /// <summary>
        /// Static, so once created the single default task is shared by every instance of this
        /// converter.
        /// </summary>
        private static RotateSpiceTask _defaultModel;
        /// <summary>
        /// Seven entries, each with JsonName equal to MemberName; StorageType is only a type name
        /// string, such as the BBParameter of Vector2 given for m_vec2.
        /// </summary>
        private fsAotVersionInfo _versionInfo =
            new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[7] { new fsAotVersionInfo.Member() { MemberName = "m_rotationMethod", JsonName = "m_rotationMethod", StorageType = "NodeCanvas.Framework.BBParameter<RotateSpiceTask.RotationMethod>" }, new fsAotVersionInfo.Member() { MemberName = "m_rotation", JsonName = "m_rotation", StorageType = "NodeCanvas.Framework.BBParameter<Spice.Direction>" }, new fsAotVersionInfo.Member() { MemberName = "m_vec2", JsonName = "m_vec2", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>" }, new fsAotVersionInfo.Member() { MemberName = "m_mapLayoutSlot", JsonName = "m_mapLayoutSlot", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
};

        public RotateSpiceTask_DirectConverter()
        {
        }

        /// <summary>
        /// Explicit interface member, reachable only through an fsIAotConverter reference; it hands
        /// back the same table object on every call.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Built on first read and kept; DoSerialize only reads it, and any change to its fields
        /// would alter the value passed beside every later model.
        /// </summary>
        private static RotateSpiceTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new RotateSpiceTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Six keys are written; each SerializeMember result is added into success without an early
        /// return, so a failing member still lets the remaining ones be written.
        /// </summary>
        protected override fsResult DoSerialize(RotateSpiceTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            fsResult success = fsResult.Success;
            RotateSpiceTask other = defaultModel;

            success += SerializeMember(serialized, null, "m_rotationMethod", model.m_rotationMethod, other.m_rotationMethod);
            success += SerializeMember(serialized, null, "m_rotation", model.m_rotation, other.m_rotation);
            success += SerializeMember(serialized, null, "m_vec2", model.m_vec2, other.m_vec2);
            success += SerializeMember(serialized, null, "m_mapLayoutSlot", model.m_mapLayoutSlot, other.m_mapLayoutSlot);
            success += SerializeMember(serialized, null, "_isActive", model._isActive, other._isActive);
            success += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, other.overrideAgent);
            return success;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref RotateSpiceTask model)
        {
            fsResult success = fsResult.Success;

            // DeserializeMember takes an out argument, so it must assign t_m_rotationMethod itself
            // and the field always receives that value, even when data has no "m_rotationMethod"
            // key; the same holds for each block below.
            var t_m_rotationMethod = model.m_rotationMethod;
            success += DeserializeMember(data, null, "m_rotationMethod", out t_m_rotationMethod);
            model.m_rotationMethod = t_m_rotationMethod;

            var t_m_rotation = model.m_rotation;
            success += DeserializeMember(data, null, "m_rotation", out t_m_rotation);
            model.m_rotation = t_m_rotation;

            var t_m_vec2 = model.m_vec2;
            success += DeserializeMember(data, null, "m_vec2", out t_m_vec2);
            model.m_vec2 = t_m_vec2;

            var t_m_mapLayoutSlot = model.m_mapLayoutSlot;
            success += DeserializeMember(data, null, "m_mapLayoutSlot", out t_m_mapLayoutSlot);
            model.m_mapLayoutSlot = t_m_mapLayoutSlot;

            var t__node = model._node;
            success += DeserializeMember(data, null, "_node", out t__node);
            model._node = t__node;

            var t__isActive = model._isActive;
            success += DeserializeMember(data, null, "_isActive", out t__isActive);
            model._isActive = t__isActive;

            var t_overrideAgent = model.overrideAgent;
            success += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
            model.overrideAgent = t_overrideAgent;

            return success;
        }

        /// <summary>
        /// Ignores both data and storageType and always returns a fresh task from the parameterless
        /// constructor, leaving the stored values to DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new RotateSpiceTask();
        }
    }
}
