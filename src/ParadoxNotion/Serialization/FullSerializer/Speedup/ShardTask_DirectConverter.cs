/*
 * Serializes ShardTask by writing its action parameter, its allow-reserved flag and the common
 * task members as named fsData entries, and reads them back in the same order. A single default
 * ShardTask, created on first use, supplies the comparison values during writing. CreateInstance
 * provides the empty object that reading fills, and all member results are merged into one
 * fsResult.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class ShardTask_DirectConverter : fsDirectConverter<ShardTask>, fsIAotConverter {
        /// <summary>
        /// Lists 5 members; m_allowReserved is stored as a plain bool rather than a blackboard
        /// parameter. Every JSON key matches its member name.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member {MemberName = "m_shardAction", JsonName = "m_shardAction", StorageType = "NodeCanvas.Framework.BBParameter<ShardTask.Action>"},new fsAotVersionInfo.Member {MemberName = "m_allowReserved", JsonName = "m_allowReserved", StorageType = "bool"},new fsAotVersionInfo.Member {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},new fsAotVersionInfo.Member {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        private static ShardTask _defaultModel;

        /// <summary>
        /// Lazily constructs and caches one default ShardTask, reused by every DoSerialize call.
        /// </summary>
        private static ShardTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ShardTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes 4 entries, skipping _node, each with the default's value and omitDefaultValue
        /// false; the results are merged so every entry is attempted.
        /// </summary>
        protected override fsResult DoSerialize(ShardTask model, Dictionary<string, fsData> serialized) {
            fsResult __result = fsResult.Success;
            var defaults = defaultModel;
            __result += SerializeMember(serialized, null, "m_shardAction", model.m_shardAction, defaults.m_shardAction, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_allowReserved", model.m_allowReserved, defaults.m_allowReserved, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "_isActive", model._isActive, defaults._isActive, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent, omitDefaultValue: false);
            return __result;
        }

        /// <summary>
        /// Reads all 5 keys, including _node, through locals seeded from the current fields. The
        /// model therefore keeps its existing value for any member the read leaves unchanged.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ShardTask model) {
            fsResult __result = fsResult.Success;
            var m_shardActionTemp = model.m_shardAction;
            __result += DeserializeMember(data, null, "m_shardAction", ref m_shardActionTemp);
            model.m_shardAction = m_shardActionTemp;
            bool m_allowReservedTemp = model.m_allowReserved;
            __result += DeserializeMember(data, null, "m_allowReserved", ref m_allowReservedTemp);
            model.m_allowReserved = m_allowReservedTemp;
            var _node_ = model._node;
            __result += DeserializeMember(data, null, "_node", ref _node_);
            model._node = _node_;
            bool _isActiveTemp = model._isActive;
            __result += DeserializeMember(data, null, "_isActive", ref _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgent_ = model.overrideAgent;
            __result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent_);
            model.overrideAgent = overrideAgent_;
            return __result;
        }

        /// <summary>
        /// Returns a new ShardTask regardless of the data or storageType passed in.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ShardTask();
        }
    }
}
