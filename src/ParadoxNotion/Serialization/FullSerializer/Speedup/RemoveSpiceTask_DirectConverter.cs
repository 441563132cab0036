/*
 * Writes RemoveSpiceTask objects into a dictionary of JSON values keyed by field name, and reads
 * them back, through one explicit call per field. DoSerialize pairs each of its six fields with
 * the same field of a lazily cached default instance. DoDeserialize fills seven fields through
 * local copies that are assigned back after each read. CreateInstance supplies the object being
 * filled, and _versionInfo lists those seven fields with their storage types.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    using System;
    using System.Collections.Generic;



    public class RemoveSpiceTask_DirectConverter : fsDirectConverter<RemoveSpiceTask>, fsIAotConverter {
        /// <summary>
        /// Set on the first defaultModel read and reused from then on; every instance of this
        /// converter sees the same object.
        /// </summary>
        private static global::RemoveSpiceTask _defaultModel;
        /// <summary>
        /// m_spicePrefab is a SpiceLink held directly rather than in a BBParameter, and
        /// m_checkPositionX and m_checkPositionY are plain bools. m_position wraps a UnityEngine
        /// Vector2 in a BBParameter.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
new fsAotVersionInfo.Member(){ MemberName = "m_spicePrefab", JsonName = "m_spicePrefab", StorageType = "SpiceLink"}
, new fsAotVersionInfo.Member(){ MemberName = "m_position", JsonName = "m_position", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"}
, new fsAotVersionInfo.Member(){ MemberName = "m_checkPositionX", JsonName = "m_checkPositionX", StorageType = "bool"}
, new fsAotVersionInfo.Member(){ MemberName = "m_checkPositionY", JsonName = "m_checkPositionY", StorageType = "bool"}
, new fsAotVersionInfo.Member(){ MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}
, new fsAotVersionInfo.Member(){ MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}
, new fsAotVersionInfo.Member(){ MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}
} };
        public RemoveSpiceTask_DirectConverter() { }
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return this._versionInfo; } }
        private static global::RemoveSpiceTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new global::RemoveSpiceTask();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes six fields in this order: "m_spicePrefab", "m_position", "m_checkPositionX",
        /// "m_checkPositionY", "_isActive", "overrideAgent".
        /// </summary>
        protected override fsResult DoSerialize(global::RemoveSpiceTask model, Dictionary<string, fsData> serialized) {
            // Each += merges one field's fsResult, so an error on any of the six fields appears in
            // the return value while the remaining fields are still written.
            var result = fsResult.Success;
            // One getter call per serialization; all six calls then compare against this same
            // default instance.
            var m_default_ = defaultModel;
            result += SerializeMember(serialized, null, "m_spicePrefab", model.m_spicePrefab, m_default_.m_spicePrefab  /* SpiceLink */);
            result += SerializeMember(serialized, null, "m_position", model.m_position, m_default_.m_position  /* NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> */);
            result += SerializeMember(serialized, null, "m_checkPositionX", model.m_checkPositionX, m_default_.m_checkPositionX  /* System.Boolean */);
            result += SerializeMember(serialized, null, "m_checkPositionY", model.m_checkPositionY, m_default_.m_checkPositionY  /* System.Boolean */);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, m_default_._isActive  /* System.Boolean */);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m_default_.overrideAgent  /* NodeCanvas.Framework.Task.TaskAgent */);
            return result;
        }
        /// <summary>
        /// Reads the seven keys listed in _versionInfo, in the same order as that list.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::RemoveSpiceTask model) {
            var result = fsResult.Success;
            // The local begins as the current SpiceLink value; DeserializeMember updates it by ref
            // and the assignment below stores it on the model.
            var t_m_spicePrefab = model.m_spicePrefab  /* SpiceLink */;
            result += DeserializeMember(data, null, "m_spicePrefab", ref t_m_spicePrefab);
            model.m_spicePrefab = t_m_spicePrefab;
            var t_m_position = model.m_position  /* NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> */;
            result += DeserializeMember(data, null, "m_position", ref t_m_position);
            model.m_position = t_m_position;
            // For a bool the local is an independent copy, so the assignment after the call is the
            // only way the read value reaches the model's field.
            var t_m_checkPositionX = model.m_checkPositionX  /* System.Boolean */;
            result += DeserializeMember(data, null, "m_checkPositionX", ref t_m_checkPositionX);
            model.m_checkPositionX = t_m_checkPositionX;
            var t_m_checkPositionY = model.m_checkPositionY  /* System.Boolean */;
            result += DeserializeMember(data, null, "m_checkPositionY", ref t_m_checkPositionY);
            model.m_checkPositionY = t_m_checkPositionY;
            var t__node = model._node  /* NodeCanvas.Framework.Node */;
            result += DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;
            var t__isActive = model._isActive  /* System.Boolean */;
            result += DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;
            var t_overrideAgent = model.overrideAgent  /* NodeCanvas.Framework.Task.TaskAgent */;
            result += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }
        /// <summary>
        /// Returns a new RemoveSpiceTask without looking at data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) { 
            return new global::RemoveSpiceTask();
        }
    }
}
