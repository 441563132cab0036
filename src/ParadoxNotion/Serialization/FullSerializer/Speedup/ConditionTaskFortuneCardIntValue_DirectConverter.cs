/*
 * Converts a ConditionTaskFortuneCardIntValue to and from a dictionary of named fsData entries,
 * one member at a time. DoSerialize writes six members, each paired with the value from one lazily
 * built default instance. DoDeserialize reads seven (those six plus "_node") into a model that
 * CreateInstance builds with the public parameterless constructor. The version table lists the
 * same seven members in the order DoDeserialize reads them.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class ConditionTaskFortuneCardIntValue_DirectConverter : fsDirectConverter<ConditionTaskFortuneCardIntValue>, fsIAotConverter {
        /// <summary>
        /// This is an explicit interface implementation, so callers reach the table only through an
        /// fsIAotConverter reference.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        private static ConditionTaskFortuneCardIntValue _defaultModel;
        private static ConditionTaskFortuneCardIntValue defaultModel {
            get {
                // On first access the cache is null and one instance is built. Later accesses
                // return that same object.
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskFortuneCardIntValue();
                }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(ConditionTaskFortuneCardIntValue model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // Each member's current value goes in beside the default instance's value for that
            // member. The six results are summed into one fsResult.
            var _default = defaultModel;
            result += SerializeMember(serialized, null, "m_statType", model.m_statType, _default.m_statType, false);
            result += SerializeMember(serialized, null, "m_checkType", model.m_checkType, _default.m_checkType, false);
            result += SerializeMember(serialized, null, "m_value", model.m_value, _default.m_value, false);
            result += SerializeMember(serialized, null, "_invert", model._invert, _default._invert, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _default._isActive, false);
            // There is no "_node" call in this list, so the written dictionary gets no "_node"
            // key, although DoDeserialize reads one.
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _default.overrideAgent, false);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskFortuneCardIntValue model) {
            fsResult result = fsResult.Success;
            // Each member is copied into a local, passed by ref and then written back. The local
            // starts as the model's current value, and the pattern compiles whether the member is
            // a field or a property.
            var _m_statType = model.m_statType;
            result += DeserializeMember(data, null, "m_statType", ref _m_statType);
            model.m_statType = _m_statType;
            var _m_checkType = model.m_checkType;
            result += DeserializeMember(data, null, "m_checkType", ref _m_checkType);
            model.m_checkType = _m_checkType;
            var _m_value = model.m_value;
            result += DeserializeMember(data, null, "m_value", ref _m_value);
            model.m_value = _m_value;
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            var __node = model._node;
            result += DeserializeMember(data, null, "_node", ref __node);
            model._node = __node;
            var __isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref __isActive);
            model._isActive = __isActive;
            var _overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref _overrideAgent);
            model.overrideAgent = _overrideAgent;
            return result;
        }
        /// <summary>
        /// data and storageType are not used. Every call returns a fresh instance, which is what
        /// IsConstructorPublic in the table records.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskFortuneCardIntValue();
        }
        /// <summary>
        /// This is an instance field, so each converter object holds its own table. Each JsonName
        /// equals its MemberName and matches the string keys used above.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member { MemberName = "m_statType", JsonName = "m_statType", StorageType = "ConditionTaskFortuneCardIntValue.StatType" },
                new fsAotVersionInfo.Member { MemberName = "m_checkType", JsonName = "m_checkType", StorageType = "ConditionTaskFortuneCardIntValue.CheckType" },
                new fsAotVersionInfo.Member { MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<int>" },
                new fsAotVersionInfo.Member { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };
    }
}
