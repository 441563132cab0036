/*
 * Converts GetCardsByConditionTask objects to and from FullSerializer's key-to-fsData dictionary
 * without reflection, handling one named member at a time. DoSerialize pairs each task field with
 * the same field of a lazily built shared default instance and passes both to SerializeMember.
 * DoDeserialize reads the same keys back into the model that CreateInstance produced. A failure in
 * one member is folded into a single fsResult and does not stop the pass.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class GetCardsByConditionTask_DirectConverter : fsDirectConverter<global::GetCardsByConditionTask>, fsIAotConverter {
        /// <summary>
        /// Stays null until defaultModel is first read. Because it is static, one default task is
        /// then shared by every converter object of this class.
        /// </summary>
        private static global::GetCardsByConditionTask _defaultModel;
        /// <summary>
        /// Describes the eleven members this converter maps. Each JsonName equals its MemberName,
        /// so the JSON keys are the field names verbatim. IsConstructorPublic agrees with
        /// CreateInstance, which uses the public parameterless constructor. Renaming or adding a
        /// task field needs the same change here, in DoSerialize and in DoDeserialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "m_cardType", JsonName = "m_cardType", StorageType = "NodeCanvas.Framework.BBParameter<CardType>"},
                new fsAotVersionInfo.Member() { MemberName = "m_condition", JsonName = "m_condition", StorageType = "NodeCanvas.Framework.ConditionTask"},
                new fsAotVersionInfo.Member() { MemberName = "m_includeFallback", JsonName = "m_includeFallback", StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member() { MemberName = "m_num", JsonName = "m_num", StorageType = "NodeCanvas.Framework.BBParameter<int>"},
                new fsAotVersionInfo.Member() { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"},
                new fsAotVersionInfo.Member() { MemberName = "m_targetList", JsonName = "m_targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},
                new fsAotVersionInfo.Member() { MemberName = "m_optimisedSearch", JsonName = "m_optimisedSearch", StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member() { MemberName = "m_resultFilters", JsonName = "m_resultFilters", StorageType = "System.Collections.Generic.List<GetCardsTask.ResultFilter>"},
                new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},
                new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},
                new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}
            }
        };
        /// <summary>
        /// This is an explicit interface implementation, so the table can only be reached through
        /// an fsIAotConverter reference.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
        /// <summary>
        /// Builds the default task with the parameterless constructor on first access and returns
        /// that same object afterwards.
        /// </summary>
        private static global::GetCardsByConditionTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new global::GetCardsByConditionTask();
                }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(global::GetCardsByConditionTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultInstance = defaultModel;
            // No call returns early, so all members are attempted. Each += folds the returned
            // fsResult into one, so two failing members both show up in the value returned.
            result += SerializeMember(serialized, null, "m_cardType", model.m_cardType, defaultInstance.m_cardType, false);
            result += SerializeMember(serialized, null, "m_condition", model.m_condition, defaultInstance.m_condition, false);
            result += SerializeMember(serialized, null, "m_includeFallback", model.m_includeFallback, defaultInstance.m_includeFallback, false);
            result += SerializeMember(serialized, null, "m_num", model.m_num, defaultInstance.m_num, false);
            result += SerializeMember(serialized, null, "m_target", model.m_target, defaultInstance.m_target, false);
            result += SerializeMember(serialized, null, "m_targetList", model.m_targetList, defaultInstance.m_targetList, false);
            result += SerializeMember(serialized, null, "m_optimisedSearch", model.m_optimisedSearch, defaultInstance.m_optimisedSearch, false);
            result += SerializeMember(serialized, null, "m_resultFilters", model.m_resultFilters, defaultInstance.m_resultFilters, false);
            // Ten members are written; _node is in the version info and is read in DoDeserialize,
            // but this method writes no _node entry.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GetCardsByConditionTask model) {
            fsResult result = fsResult.Success;
            // Every member uses this temporary pattern. The temporary starts as the current value,
            // but since it is passed as out, DeserializeMember must assign it, so the field takes
            // whatever that call produces. The temporary also lets the same code work whether the
            // member is a field or a property, since a property cannot be passed as out.
            var tmp_m_cardType = model.m_cardType;
            result += DeserializeMember(data, null, "m_cardType", out tmp_m_cardType);
            model.m_cardType = tmp_m_cardType;
            var tmp_m_condition = model.m_condition;
            result += DeserializeMember(data, null, "m_condition", out tmp_m_condition);
            model.m_condition = tmp_m_condition;
            var tmp_m_includeFallback = model.m_includeFallback;
            result += DeserializeMember(data, null, "m_includeFallback", out tmp_m_includeFallback);
            model.m_includeFallback = tmp_m_includeFallback;
            var tmp_m_num = model.m_num;
            result += DeserializeMember(data, null, "m_num", out tmp_m_num);
            model.m_num = tmp_m_num;
            var tmp_m_target = model.m_target;
            result += DeserializeMember(data, null, "m_target", out tmp_m_target);
            model.m_target = tmp_m_target;
            var tmp_m_targetList = model.m_targetList;
            result += DeserializeMember(data, null, "m_targetList", out tmp_m_targetList);
            model.m_targetList = tmp_m_targetList;
            var tmp_m_optimisedSearch = model.m_optimisedSearch;
            result += DeserializeMember(data, null, "m_optimisedSearch", out tmp_m_optimisedSearch);
            model.m_optimisedSearch = tmp_m_optimisedSearch;
            var tmp_m_resultFilters = model.m_resultFilters;
            result += DeserializeMember(data, null, "m_resultFilters", out tmp_m_resultFilters);
            model.m_resultFilters = tmp_m_resultFilters;
            var tmp__node = model._node;
            // Its result depends on the incoming dictionary, because DoSerialize in this class
            // never puts a _node key into it.
            result += DeserializeMember(data, null, "_node", out tmp__node);
            model._node = tmp__node;
            var tmp__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out tmp__isActive);
            model._isActive = tmp__isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;
            return result;
        }
        /// <summary>
        /// Ignores both the data and the requested storage type and always returns a fresh task.
        /// DoDeserialize fills in its fields afterwards.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new global::GetCardsByConditionTask();
        }
    }
}
