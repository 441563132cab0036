/*
 * Reads and writes a ConditionTaskCreatureType as named JSON members without reflection.
 * DoSerialize emits six fields: two BBParameter values of CreatureType, the nested comparison
 * value, and _invert, _isActive and overrideAgent. Each is passed beside its counterpart on a
 * lazily created default instance. DoDeserialize reads the same six plus _node into the model
 * passed by reference, and CreateInstance builds a new object with the parameterless constructor.
 */
using System;
using System.Collections.Generic;
using Debug=UnityEngine.Debug;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Auto-generated Direct Converter for type ConditionTaskCreatureType
    /// </summary>
    public class ConditionTaskCreatureType_DirectConverter : fsDirectConverter<global::ConditionTaskCreatureType>, fsIAotConverter {
        /// <summary>
        /// Exposed only through the fsIAotConverter interface, because it is implemented
        /// explicitly.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// Seven entries with JSON keys equal to member names. m_creatureTypeA and m_creatureTypeB
        /// share one storage type, and m_comparison uses a type nested in the target class.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member { MemberName = "m_creatureTypeA", JsonName = "m_creatureTypeA", StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>" },
                new fsAotVersionInfo.Member { MemberName = "m_creatureTypeB", JsonName = "m_creatureTypeB", StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>" },
                new fsAotVersionInfo.Member { MemberName = "m_comparison", JsonName = "m_comparison", StorageType = "ConditionTaskCreatureType.Comparison" },
                new fsAotVersionInfo.Member { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };

        /// <summary>
        /// Static cache, so one default object serves every converter of this class.
        /// </summary>
        private static global::ConditionTaskCreatureType _defaultModel;
        private static global::ConditionTaskCreatureType defaultModel {
            get {
                // Null only until the first access creates the instance; every later call returns
                // that same object.
                if (_defaultModel == null) {
                    _defaultModel = new global::ConditionTaskCreatureType();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// defaultValue is read once, so all six members pair with fields of the same object. +=
        /// merges each outcome, and nothing returns early.
        /// </summary>
        protected override fsResult DoSerialize(global::ConditionTaskCreatureType model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultValue = defaultModel;

            result += SerializeMember(serialized, null, "m_creatureTypeA", model.m_creatureTypeA, defaultValue.m_creatureTypeA);
            result += SerializeMember(serialized, null, "m_creatureTypeB", model.m_creatureTypeB, defaultValue.m_creatureTypeB);
            result += SerializeMember(serialized, null, "m_comparison", model.m_comparison, defaultValue.m_comparison);
            result += SerializeMember(serialized, null, "_invert", model._invert, defaultValue._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultValue._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultValue.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ConditionTaskCreatureType model) {
            var result = fsResult.Success;

            {
                // Copy out, deserialize by ref, copy back. The local works whether the member is a
                // field or a property, and DeserializeMember starts from the current value.
                var t = model.m_creatureTypeA;
                result += DeserializeMember(data, null, "m_creatureTypeA", ref t);
                model.m_creatureTypeA = t;
            }
            {
                var t = model.m_creatureTypeB;
                result += DeserializeMember(data, null, "m_creatureTypeB", ref t);
                model.m_creatureTypeB = t;
            }
            {
                var t = model.m_comparison;
                result += DeserializeMember(data, null, "m_comparison", ref t);
                model.m_comparison = t;
            }
            {
                var t = model._invert;
                result += DeserializeMember(data, null, "_invert", ref t);
                model._invert = t;
            }
            {
                // Read here, although no line in DoSerialize writes _node.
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

            // Returns the merged result of all seven reads. A failure in one does not undo values
            // already assigned to the model.
            return result;
        }

        /// <summary>
        /// Both arguments are unused; the result is always a new instance, matching
        /// IsConstructorPublic = true.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new global::ConditionTaskCreatureType();
        }
    }
}

#pragma warning restore 1591
