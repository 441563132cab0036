/*
 * Maps a ConditionTaskCheckObjectiveChannelIndex onto named JSON members without reflection.
 * DoSerialize emits six fields, passing each with its counterpart on a lazily created default
 * instance. DoDeserialize reads seven, the same six plus _node, into the model passed by
 * reference. The member table returned as VersionInfo names all seven with their storage types.
 */
using System;
using System.Collections.Generic;
using Debug=UnityEngine.Debug;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Auto-generated Direct Converter for type ConditionTaskCheckObjectiveChannelIndex
    /// </summary>
    public class ConditionTaskCheckObjectiveChannelIndex_DirectConverter : fsDirectConverter<global::ConditionTaskCheckObjectiveChannelIndex>, fsIAotConverter {
        /// <summary>
        /// Implemented explicitly, so this property is visible only through the fsIAotConverter
        /// interface.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// Seven entries, listed in the same order the two methods process them. JSON keys equal
        /// member names, so renaming a field means updating the key strings in both methods as
        /// well.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member { MemberName = "m_channel", JsonName = "m_channel", StorageType = "NodeCanvas.Framework.BBParameter<ObjectiveChannel>" },
                new fsAotVersionInfo.Member { MemberName = "m_checkType", JsonName = "m_checkType", StorageType = "ParadoxNotion.CompareMethod" },
                new fsAotVersionInfo.Member { MemberName = "m_index", JsonName = "m_index", StorageType = "NodeCanvas.Framework.BBParameter<int>" },
                new fsAotVersionInfo.Member { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };

        /// <summary>
        /// Static, so one default instance serves every converter of this class.
        /// </summary>
        private static global::ConditionTaskCheckObjectiveChannelIndex _defaultModel;
        private static global::ConditionTaskCheckObjectiveChannelIndex defaultModel {
            get {
                // Null only before the first access; after that the same object is returned every
                // time.
                if (_defaultModel == null) {
                    _defaultModel = new global::ConditionTaskCheckObjectiveChannelIndex();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// All six calls share one pattern: += folds each outcome into result, and nothing returns
        /// early, so a failing member does not stop later ones.
        /// </summary>
        protected override fsResult DoSerialize(global::ConditionTaskCheckObjectiveChannelIndex model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultValue = defaultModel;

            result += SerializeMember(serialized, null, "m_channel", model.m_channel, defaultValue.m_channel);
            result += SerializeMember(serialized, null, "m_checkType", model.m_checkType, defaultValue.m_checkType);
            result += SerializeMember(serialized, null, "m_index", model.m_index, defaultValue.m_index);
            result += SerializeMember(serialized, null, "_invert", model._invert, defaultValue._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultValue._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent);

            return result;
        }

        /// <summary>
        /// Each of the seven blocks runs regardless of earlier outcomes, and the merged result is
        /// returned at the end.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ConditionTaskCheckObjectiveChannelIndex model) {
            var result = fsResult.Success;

            {
                // Every block repeats the same steps: local copy, ref call, write-back. This is
                // needed because a property cannot be a ref argument, and it hands
                // DeserializeMember the current value first.
                var t = model.m_channel;
                result += DeserializeMember(data, null, "m_channel", ref t);
                model.m_channel = t;
            }
            {
                var t = model.m_checkType;
                result += DeserializeMember(data, null, "m_checkType", ref t);
                model.m_checkType = t;
            }
            {
                var t = model.m_index;
                result += DeserializeMember(data, null, "m_index", ref t);
                model.m_index = t;
            }
            {
                var t = model._invert;
                result += DeserializeMember(data, null, "_invert", ref t);
                model._invert = t;
            }
            {
                // This is the only member read here that DoSerialize does not write.
                var t = model._node;
                result += DeserializeMember(data, null, "_node", ref t);
                model._node = t;
            }
            {
                var t = model._isActive;
                result += DeserializeMember(data, null, "_isActive", ref t);
                model._isActive = t;
            }
            {
                var t = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", ref t);
                model.overrideAgent = t;
            }

            return result;
        }

        /// <summary>
        /// data and storageType are unused; the result is always a new
        /// ConditionTaskCheckObjectiveChannelIndex from its public parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new global::ConditionTaskCheckObjectiveChannelIndex();
        }
    }
}

#pragma warning restore 1591
