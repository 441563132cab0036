/*
 * Converts a DebugLogTask to and from a JSON object: the m_log string, an m_params list of
 * blackboard parameters, and _node, _isActive and overrideAgent. DoSerialize writes four keys and
 * omits _node, while DoDeserialize reads all five into an instance from CreateInstance. The member
 * table, the key strings and the task's fields have to match.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for DebugLogTask exposing a five-member table through fsIAotConverter.VersionInfo.
    /// </summary>
    public class DebugLogTask_DirectConverter : fsDirectConverter<DebugLogTask>, fsIAotConverter {
        fsAotVersionInfo
        _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member(){ MemberName = "m_log", JsonName = "m_log",StorageType = "string"},
                new fsAotVersionInfo.Member(){ MemberName = "m_params", JsonName = "m_params",StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.BBParameter>"},
                new fsAotVersionInfo.Member(){ MemberName = "_node", JsonName = "_node",StorageType = "NodeCanvas.Framework.Node"},
                new fsAotVersionInfo.Member(){ MemberName = "_isActive", JsonName = "_isActive",StorageType = "bool"},
                new fsAotVersionInfo.Member(){ MemberName = "overrideAgent", JsonName = "overrideAgent",StorageType = "NodeCanvas.Framework.Task.TaskAgent"},
            }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        static DebugLogTask _defaultModel;

        /// <summary>
        /// Creates the shared default DebugLogTask on the first read only; later reads return the
        /// same object.
        /// </summary>
        static DebugLogTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new DebugLogTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Results for each member are added together, and the method returns after attempting all
        /// four.
        /// </summary>
        protected override fsResult DoSerialize(DebugLogTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            DebugLogTask defaultModel = DebugLogTask_DirectConverter.defaultModel;
            result += this.SerializeMember(serialized, null, "m_log", model.m_log, defaultModel.m_log);
            // The whole parameter list is handed over as one member, with the default model's list
            // as its reference value.
            result += this.SerializeMember(serialized, null, "m_params", model.m_params, defaultModel.m_params);
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }

        /// <summary>
        /// Fills the existing model member by member through locals, writing each local back after
        /// its DeserializeMember call.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DebugLogTask model) {
            fsResult result = fsResult.Success;
            var t_m_log = model.m_log;
            result += this.DeserializeMember(data, null, "m_log", ref t_m_log);
            model.m_log = t_m_log;
            // The list currently on the model is passed in by ref; the field afterwards holds
            // whichever list DeserializeMember left in the local.
            var t_m_params = model.m_params;
            result += this.DeserializeMember(data, null, "m_params", ref t_m_params);
            model.m_params = t_m_params;
            // Reads _node even though DoSerialize produces no _node entry.
            var t__node = model._node;
            result += this.DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;
            var t__isActive = model._isActive;
            result += this.DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;
            var t_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }

        /// <summary>
        /// Returns a new DebugLogTask and ignores data and storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new DebugLogTask();
        }
    }
}
