/*
 * Reads and writes a ConditionTaskCheckStringLink as a set of named JSON members, field by field.
 * DoSerialize emits m_valueA, m_valueB, _invert, _isActive and overrideAgent, each beside the
 * matching value of a single cached default instance. DoDeserialize restores those plus _node into
 * the model it receives. CreateInstance returns a new object and reads nothing from the data.
 */
using System;
using System.Collections.Generic;
using Debug=UnityEngine.Debug;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Auto-generated Direct Converter for type ConditionTaskCheckStringLink
    /// </summary>
    public class ConditionTaskCheckStringLink_DirectConverter : fsDirectConverter<global::ConditionTaskCheckStringLink>, fsIAotConverter {
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// Six members, each stored under a key identical to its member name; m_valueA and m_valueB
        /// share the same BBParameter storage type.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member { MemberName = "m_valueA", JsonName = "m_valueA", StorageType = "NodeCanvas.Framework.BBParameter<StringLink>" },
                new fsAotVersionInfo.Member { MemberName = "m_valueB", JsonName = "m_valueB", StorageType = "NodeCanvas.Framework.BBParameter<StringLink>" },
                new fsAotVersionInfo.Member { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };

        /// <summary>
        /// Shared static cache behind defaultModel.
        /// </summary>
        private static global::ConditionTaskCheckStringLink _defaultModel;
        private static global::ConditionTaskCheckStringLink defaultModel {
            get {
                // Built lazily, once. Every later DoSerialize call reads its fields from this same
                // object, so it must stay unmodified.
                if (_defaultModel == null) {
                    _defaultModel = new global::ConditionTaskCheckStringLink();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// defaultValue is fetched once per call, so the getter runs once and all five members use
        /// the same instance.
        /// </summary>
        protected override fsResult DoSerialize(global::ConditionTaskCheckStringLink model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultValue = defaultModel;

            // Each call's outcome is merged into result with +=, so a failure here still lets the
            // remaining members be written.
            result += SerializeMember(serialized, null, "m_valueA", model.m_valueA, defaultValue.m_valueA);
            result += SerializeMember(serialized, null, "m_valueB", model.m_valueB, defaultValue.m_valueB);
            result += SerializeMember(serialized, null, "_invert", model._invert, defaultValue._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultValue._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ConditionTaskCheckStringLink model) {
            var result = fsResult.Success;

            {
                // Copy to a local, deserialize through ref, then assign back. The local route
                // works for fields and properties alike and starts from the value already on the
                // model.
                var t = model.m_valueA;
                result += DeserializeMember(data, null, "m_valueA", ref t);
                model.m_valueA = t;
            }
            {
                var t = model.m_valueB;
                result += DeserializeMember(data, null, "m_valueB", ref t);
                model.m_valueB = t;
            }
            {
                var t = model._invert;
                result += DeserializeMember(data, null, "_invert", ref t);
                model._invert = t;
            }
            {
                // Read here, though DoSerialize writes no _node entry.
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
        /// Returns a fresh instance whatever the data or storageType, matching IsConstructorPublic
        /// = true.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new global::ConditionTaskCheckStringLink();
        }
    }
}

#pragma warning restore 1591
