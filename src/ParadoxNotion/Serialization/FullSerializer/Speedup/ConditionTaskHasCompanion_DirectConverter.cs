/*
 * Converts a ConditionTaskHasCompanion to and from named fsData entries. DoSerialize writes eight
 * members, each paired with the same member of a cached default instance. The eight are five
 * companion settings (condition type, companion type, card prefab array, out-of-action check and
 * companion state) and the three shared task flags. DoDeserialize reads those eight plus "_node"
 * into the instance from CreateInstance, and the version table records all nine with their storage
 * types.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class ConditionTaskHasCompanion_DirectConverter : fsDirectConverter<ConditionTaskHasCompanion>, fsIAotConverter {
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        private static ConditionTaskHasCompanion _defaultModel;
        private static ConditionTaskHasCompanion defaultModel {
            get {
                // On the first access the cache is null, so the default model is constructed. Each
                // later access returns it.
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskHasCompanion();
                }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(ConditionTaskHasCompanion model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // The five companion members come first and the shared task flags after. "_node" is
            // not written, so at most eight keys reach the dictionary.
            var _default = defaultModel;
            result += SerializeMember(serialized, null, "m_conditionType", model.m_conditionType, _default.m_conditionType, false);
            result += SerializeMember(serialized, null, "m_companionType", model.m_companionType, _default.m_companionType, false);
            // The CardLink array is compared against the default instance's array, whatever that
            // default holds.
            result += SerializeMember(serialized, null, "m_cardPrefabs", model.m_cardPrefabs, _default.m_cardPrefabs, false);
            result += SerializeMember(serialized, null, "m_checkOutOfAction", model.m_checkOutOfAction, _default.m_checkOutOfAction, false);
            result += SerializeMember(serialized, null, "m_companionState", model.m_companionState, _default.m_companionState, false);
            result += SerializeMember(serialized, null, "_invert", model._invert, _default._invert, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _default._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _default.overrideAgent, false);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskHasCompanion model) {
            fsResult result = fsResult.Success;
            // Each member is copied to a local, filled through the ref and then assigned back. If
            // the call leaves the local untouched, the assignment simply restores the model's
            // prior value.
            var _m_conditionType = model.m_conditionType;
            result += DeserializeMember(data, null, "m_conditionType", ref _m_conditionType);
            model.m_conditionType = _m_conditionType;
            var _m_companionType = model.m_companionType;
            result += DeserializeMember(data, null, "m_companionType", ref _m_companionType);
            model.m_companionType = _m_companionType;
            // For the array member, the assignment back replaces the model's array reference with
            // whatever the ref holds after the call.
            var _m_cardPrefabs = model.m_cardPrefabs;
            result += DeserializeMember(data, null, "m_cardPrefabs", ref _m_cardPrefabs);
            model.m_cardPrefabs = _m_cardPrefabs;
            var _m_checkOutOfAction = model.m_checkOutOfAction;
            result += DeserializeMember(data, null, "m_checkOutOfAction", ref _m_checkOutOfAction);
            model.m_checkOutOfAction = _m_checkOutOfAction;
            // The companion state enum follows the same local, ref and assign-back steps.
            var _m_companionState = model.m_companionState;
            result += DeserializeMember(data, null, "m_companionState", ref _m_companionState);
            model.m_companionState = _m_companionState;
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            // "_node" is read here even though DoSerialize writes no such key.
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
        /// data and storageType are not consulted. A new instance is returned and then filled by
        /// DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskHasCompanion();
        }
        /// <summary>
        /// There are nine entries, in the same order DoDeserialize reads them. The storage types
        /// include BBParameter wrappers for the condition type and the out-of-action flag, and a
        /// CardLink[] for the prefabs.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member { MemberName = "m_conditionType", JsonName = "m_conditionType", StorageType = "NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE>" },
                new fsAotVersionInfo.Member { MemberName = "m_companionType", JsonName = "m_companionType", StorageType = "CompanionType" },
                new fsAotVersionInfo.Member { MemberName = "m_cardPrefabs", JsonName = "m_cardPrefabs", StorageType = "CardLink[]" },
                new fsAotVersionInfo.Member { MemberName = "m_checkOutOfAction", JsonName = "m_checkOutOfAction", StorageType = "NodeCanvas.Framework.BBParameter<bool>" },
                new fsAotVersionInfo.Member { MemberName = "m_companionState", JsonName = "m_companionState", StorageType = "ConditionTaskCardCompanion.CompanionStateType" },
                new fsAotVersionInfo.Member { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };
    }
}
