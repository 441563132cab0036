/*
 * Converts RandomInt objects to and from a dictionary of JSON values keyed by field name, with one
 * explicit call per field. DoSerialize hands each field to SerializeMember along with the same
 * field of a shared default instance. DoDeserialize reads each field back into the model through a
 * local copy. CreateInstance supplies the empty object that deserialization then fills, and
 * _versionInfo lists the same fields with their storage types.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    using System;
    using System.Collections.Generic;



    public class RandomInt_DirectConverter : fsDirectConverter<RandomInt>, fsIAotConverter {
        /// <summary>
        /// Built lazily by the defaultModel getter on first use and then kept; because it is
        /// static, every instance of this converter shares the one object.
        /// </summary>
        private static global::RandomInt _defaultModel;
        /// <summary>
        /// JsonName equals MemberName in each entry, so the dictionary keys are the field names
        /// themselves. IsConstructorPublic matches CreateInstance calling the public parameterless
        /// constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
new fsAotVersionInfo.Member(){ MemberName = "m_min", JsonName = "m_min", StorageType = "NodeCanvas.Framework.BBParameter<int>"}
, new fsAotVersionInfo.Member(){ MemberName = "m_max", JsonName = "m_max", StorageType = "NodeCanvas.Framework.BBParameter<int>"}
, new fsAotVersionInfo.Member(){ MemberName = "m_result", JsonName = "m_result", StorageType = "NodeCanvas.Framework.BBParameter<int>"}
, new fsAotVersionInfo.Member(){ MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}
, new fsAotVersionInfo.Member(){ MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}
, new fsAotVersionInfo.Member(){ MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}
} };
        public RandomInt_DirectConverter() { }
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return this._versionInfo; } }
        /// <summary>
        /// The null check means the constructor runs only on the first read; later reads return the
        /// same cached object.
        /// </summary>
        private static global::RandomInt defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new global::RandomInt();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Passes five fields to SerializeMember in this order: "m_min", "m_max", "m_result",
        /// "_isActive", "overrideAgent". Each value goes in beside the default instance's value for
        /// that field.
        /// </summary>
        protected override fsResult DoSerialize(global::RandomInt model, Dictionary<string, fsData> serialized) {
            // Each += merges one member's fsResult into this running result. A failure from any
            // field therefore shows in the returned value, while the later fields are still
            // processed.
            var result = fsResult.Success;
            // Read into a local once, so the getter's null check runs a single time per call.
            var m_default_ = defaultModel;
            result += SerializeMember(serialized, null, "m_min", model.m_min, m_default_.m_min  /* NodeCanvas.Framework.BBParameter<int> */);
            result += SerializeMember(serialized, null, "m_max", model.m_max, m_default_.m_max  /* NodeCanvas.Framework.BBParameter<int> */);
            result += SerializeMember(serialized, null, "m_result", model.m_result, m_default_.m_result  /* NodeCanvas.Framework.BBParameter<int> */);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, m_default_._isActive  /* System.Boolean */);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m_default_.overrideAgent  /* NodeCanvas.Framework.Task.TaskAgent */);
            return result;
        }
        /// <summary>
        /// Reads "m_min", "m_max", "m_result", "_node", "_isActive" and "overrideAgent" in that
        /// order, each through the same copy, read and assign-back steps.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::RandomInt model) {
            var result = fsResult.Success;
            // The model's current value seeds the local, DeserializeMember updates the local by
            // ref, and the next line but one copies it back. Without that copy-back the model
            // would not change.
            var t_m_min = model.m_min  /* NodeCanvas.Framework.BBParameter<int> */;
            result += DeserializeMember(data, null, "m_min", ref t_m_min);
            model.m_min = t_m_min;
            var t_m_max = model.m_max  /* NodeCanvas.Framework.BBParameter<int> */;
            result += DeserializeMember(data, null, "m_max", ref t_m_max);
            model.m_max = t_m_max;
            var t_m_result = model.m_result  /* NodeCanvas.Framework.BBParameter<int> */;
            result += DeserializeMember(data, null, "m_result", ref t_m_result);
            model.m_result = t_m_result;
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
        /// Ignores both the data and storageType and returns a new RandomInt each time;
        /// DoDeserialize then overwrites its fields.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) { 
            return new global::RandomInt();
        }
    }
}
