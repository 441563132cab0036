/*
 * Gives GetEnemyAIKilledChallengeStat a reflection-free FullSerializer converter built from
 * explicit per-member calls. It maps the same five member names and storage types as the
 * creature-kill task converter. DoSerialize writes four of them alongside values from one shared,
 * lazily created default object. DoDeserialize reads all five into the model via out temporaries.
 * Every member's outcome is accumulated into a single fsResult.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class GetEnemyAIKilledChallengeStat_DirectConverter : fsDirectConverter<global::GetEnemyAIKilledChallengeStat>, fsIAotConverter {
        /// <summary>
        /// Static cache for the default object; null only until defaultModel is first read.
        /// </summary>
        private static global::GetEnemyAIKilledChallengeStat _defaultModel;
        /// <summary>
        /// Five members, each with a JSON key identical to its name; m_creatureType is a
        /// BBParameter&lt;CreatureType&gt; and m_target a BBParameter&lt;int&gt;.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "m_creatureType", JsonName = "m_creatureType", StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>"},
                new fsAotVersionInfo.Member() { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<int>"},
                new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},
                new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},
                new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
        /// <summary>
        /// Lazily constructs the default instance and then keeps returning that same reference.
        /// </summary>
        private static global::GetEnemyAIKilledChallengeStat defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new global::GetEnemyAIKilledChallengeStat();
                }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(global::GetEnemyAIKilledChallengeStat model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultInstance = defaultModel;
            // Each SerializeMember result is added in, so one failing member does not stop the
            // rest from being written.
            result += SerializeMember(serialized, null, "m_creatureType", model.m_creatureType, defaultInstance.m_creatureType, false);
            result += SerializeMember(serialized, null, "m_target", model.m_target, defaultInstance.m_target, false);
            // Only four keys are produced; _node, though listed and deserialized, is not written
            // by this method.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GetEnemyAIKilledChallengeStat model) {
            fsResult result = fsResult.Success;
            // The current value placed in the temporary is discarded once the out argument is
            // assigned, so the field gets exactly what DeserializeMember supplies.
            var tmp_m_creatureType = model.m_creatureType;
            result += DeserializeMember(data, null, "m_creatureType", out tmp_m_creatureType);
            model.m_creatureType = tmp_m_creatureType;
            var tmp_m_target = model.m_target;
            result += DeserializeMember(data, null, "m_target", out tmp_m_target);
            model.m_target = tmp_m_target;
            var tmp__node = model._node;
            result += DeserializeMember(data, null, "_node", out tmp__node);
            model._node = tmp__node;
            var tmp__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out tmp__isActive);
            model._isActive = tmp__isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;
            // The single merged result is returned after all five members have been attempted.
            return result;
        }
        /// <summary>
        /// Ignores both arguments and returns a new object from the public parameterless
        /// constructor, ready for DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new global::GetEnemyAIKilledChallengeStat();
        }
    }
}
