/*
 * Converts a ConditionTaskChance to and from a dictionary of named JSON members by reading and
 * writing each field directly. DoSerialize writes five fields, passing each one with the same
 * field of a single shared default instance. DoDeserialize reads those five plus _node into the
 * model it is given, and CreateInstance builds that model with the parameterless constructor. The
 * VersionInfo table lists the same six fields.
 */
using System;
using System.Collections.Generic;
using Debug=UnityEngine.Debug;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Auto-generated Direct Converter for type ConditionTaskChance
    /// </summary>
    public class ConditionTaskChance_DirectConverter : fsDirectConverter<global::ConditionTaskChance>, fsIAotConverter {
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// Every JsonName equals its MemberName, so these entries match the key strings used in
        /// both methods. A field added to or removed from the target type needs a matching edit
        /// here and in both methods.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member { MemberName = "m_sourceChanceType", JsonName = "m_sourceChanceType", StorageType = "NodeCanvas.Framework.BBParameter<ChanceType>" },
                new fsAotVersionInfo.Member { MemberName = "m_chanceType", JsonName = "m_chanceType", StorageType = "ChanceType" },
                new fsAotVersionInfo.Member { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };

        private static global::ConditionTaskChance _defaultModel;
        private static global::ConditionTaskChance defaultModel {
            get {
                // Created on first access and reused afterwards, so its fields must not be
                // modified.
                if (_defaultModel == null) {
                    _defaultModel = new global::ConditionTaskChance();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// += merges each member's outcome into result, and nothing returns early, so a failing
        /// member still lets the rest be written.
        /// </summary>
        protected override fsResult DoSerialize(global::ConditionTaskChance model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultValue = defaultModel;

            result += SerializeMember(serialized, null, "m_sourceChanceType", model.m_sourceChanceType, defaultValue.m_sourceChanceType);
            result += SerializeMember(serialized, null, "m_chanceType", model.m_chanceType, defaultValue.m_chanceType);
            result += SerializeMember(serialized, null, "_invert", model._invert, defaultValue._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultValue._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ConditionTaskChance model) {
            var result = fsResult.Success;

            {
                // The field is copied to a local, passed by ref and copied back, because a
                // property cannot be passed by ref. The call starts from the model's current
                // value.
                var t = model.m_sourceChanceType;
                result += DeserializeMember(data, null, "m_sourceChanceType", ref t);
                model.m_sourceChanceType = t;
            }
            {
                var t = model.m_chanceType;
                result += DeserializeMember(data, null, "m_chanceType", ref t);
                model.m_chanceType = t;
            }
            {
                var t = model._invert;
                result += DeserializeMember(data, null, "_invert", ref t);
                model._invert = t;
            }
            {
                // _node is read here, although DoSerialize has no line that writes it.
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
        /// Ignores data and storageType and always returns a new instance, consistent with
        /// IsConstructorPublic = true.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new global::ConditionTaskChance();
        }
    }
}

#pragma warning restore 1591
