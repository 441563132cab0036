/*
 * Reads and writes RemoveFixedCameraTask objects as dictionaries of JSON values whose keys are
 * field names. DoSerialize visits two fields and gives SerializeMember each one together with the
 * value from a cached default instance. DoDeserialize walks three fields in a copy, read and
 * assign-back pattern, and CreateInstance provides the object to fill.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    using System;
    using System.Collections.Generic;



    public class RemoveFixedCameraTask_DirectConverter : fsDirectConverter<RemoveFixedCameraTask>, fsIAotConverter {
        /// <summary>
        /// Holds one default RemoveFixedCameraTask, built by the defaultModel getter on its first
        /// call and shared across converter instances.
        /// </summary>
        private static global::RemoveFixedCameraTask _defaultModel;
        /// <summary>
        /// JsonName matches MemberName in all three entries, so the keys in the dictionary are the
        /// field names.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
new fsAotVersionInfo.Member(){ MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}
, new fsAotVersionInfo.Member(){ MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}
, new fsAotVersionInfo.Member(){ MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}
} };
        public RemoveFixedCameraTask_DirectConverter() { }
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return this._versionInfo; } }
        private static global::RemoveFixedCameraTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new global::RemoveFixedCameraTask();
                }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(global::RemoveFixedCameraTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // Cached in a local so both SerializeMember calls read the same instance through a
            // single getter call.
            var m_default_ = defaultModel;
            result += SerializeMember(serialized, null, "_isActive", model._isActive, m_default_._isActive  /* System.Boolean */);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m_default_.overrideAgent  /* NodeCanvas.Framework.Task.TaskAgent */);
            return result;
        }
        /// <summary>
        /// Fields are read in the order _node, _isActive, overrideAgent, and each result is added
        /// to the running total before the next field is read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::RemoveFixedCameraTask model) {
            var result = fsResult.Success;
            // The local starts as the model's value; after the ref call, the next line but one
            // stores whatever the local then holds back on the model.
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
        /// Does not consult data or storageType; the result is a new RemoveFixedCameraTask on every
        /// call.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) { 
            return new global::RemoveFixedCameraTask();
        }
    }
}
