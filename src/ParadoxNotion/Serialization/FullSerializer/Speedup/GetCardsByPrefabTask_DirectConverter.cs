/*
 * Maps GetCardsByPrefabTask to and from FullSerializer's dictionary form through explicit
 * per-member calls instead of reflection. Serialization walks fourteen fields and pairs each one
 * with its counterpart on a shared default task, which is created lazily. Deserialization reads
 * fifteen keys back, including _node, into an instance that CreateInstance made with the
 * parameterless constructor. Every member's outcome is merged into one fsResult that is returned
 * at the end. The member table exposed through fsIAotConverter records which names and storage
 * types this mapping assumes.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class GetCardsByPrefabTask_DirectConverter : fsDirectConverter<global::GetCardsByPrefabTask>, fsIAotConverter {
        /// <summary>
        /// Null until the first serialization, then reused for the lifetime of the type, since the
        /// field is static.
        /// </summary>
        private static global::GetCardsByPrefabTask _defaultModel;
        /// <summary>
        /// Fifteen entries, with each JSON key identical to its member name. m_sourceType is stored
        /// as a plain GetCardsByPrefabTask.SourceType and m_resultFilters as a plain list, while
        /// most other task fields are BBParameter wrappers. m_resultFilters holds
        /// GetCardsTask.ResultFilter, the type GetCardsTask_ResultFilter_DirectConverter is
        /// declared for. This table, DoSerialize and DoDeserialize must list the same members for
        /// the mapping to stay consistent.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "m_sourceType", JsonName = "m_sourceType", StorageType = "GetCardsByPrefabTask.SourceType"},
                new fsAotVersionInfo.Member() { MemberName = "m_cardPrefab", JsonName = "m_cardPrefab", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"},
                new fsAotVersionInfo.Member() { MemberName = "m_cardPrefabList", JsonName = "m_cardPrefabList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},
                new fsAotVersionInfo.Member() { MemberName = "m_random", JsonName = "m_random", StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member() { MemberName = "m_exhaustive", JsonName = "m_exhaustive", StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member() { MemberName = "m_createBackup", JsonName = "m_createBackup", StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member() { MemberName = "m_backupIsTransient", JsonName = "m_backupIsTransient", StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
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
        /// Explicit implementation, so the version info is reachable only when the converter is
        /// treated as an fsIAotConverter.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
        /// <summary>
        /// Creates the default task on first access with the public parameterless constructor and
        /// hands back that one object on every later call.
        /// </summary>
        private static global::GetCardsByPrefabTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new global::GetCardsByPrefabTask();
                }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(global::GetCardsByPrefabTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // Fetched once, so every SerializeMember call below pairs its value with a field of
            // the same default instance.
            var defaultInstance = defaultModel;
            // Each call's fsResult is added to the running result rather than checked. For
            // example, if m_num and m_target both fail, both problems are carried in the value
            // returned, and the remaining members are still written.
            result += SerializeMember(serialized, null, "m_sourceType", model.m_sourceType, defaultInstance.m_sourceType, false);
            result += SerializeMember(serialized, null, "m_cardPrefab", model.m_cardPrefab, defaultInstance.m_cardPrefab, false);
            result += SerializeMember(serialized, null, "m_cardPrefabList", model.m_cardPrefabList, defaultInstance.m_cardPrefabList, false);
            result += SerializeMember(serialized, null, "m_random", model.m_random, defaultInstance.m_random, false);
            result += SerializeMember(serialized, null, "m_exhaustive", model.m_exhaustive, defaultInstance.m_exhaustive, false);
            result += SerializeMember(serialized, null, "m_createBackup", model.m_createBackup, defaultInstance.m_createBackup, false);
            result += SerializeMember(serialized, null, "m_backupIsTransient", model.m_backupIsTransient, defaultInstance.m_backupIsTransient, false);
            result += SerializeMember(serialized, null, "m_num", model.m_num, defaultInstance.m_num, false);
            result += SerializeMember(serialized, null, "m_target", model.m_target, defaultInstance.m_target, false);
            result += SerializeMember(serialized, null, "m_targetList", model.m_targetList, defaultInstance.m_targetList, false);
            result += SerializeMember(serialized, null, "m_optimisedSearch", model.m_optimisedSearch, defaultInstance.m_optimisedSearch, false);
            result += SerializeMember(serialized, null, "m_resultFilters", model.m_resultFilters, defaultInstance.m_resultFilters, false);
            // Fourteen keys are written here, against fifteen in the version info; _node is the
            // one not written.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::GetCardsByPrefabTask model) {
            fsResult result = fsResult.Success;
            // The temporary is overwritten by the out argument, because C# requires
            // DeserializeMember to assign it. As a result, the previous field value survives only
            // if that call assigns it back.
            var tmp_m_sourceType = model.m_sourceType;
            result += DeserializeMember(data, null, "m_sourceType", out tmp_m_sourceType);
            model.m_sourceType = tmp_m_sourceType;
            var tmp_m_cardPrefab = model.m_cardPrefab;
            result += DeserializeMember(data, null, "m_cardPrefab", out tmp_m_cardPrefab);
            model.m_cardPrefab = tmp_m_cardPrefab;
            var tmp_m_cardPrefabList = model.m_cardPrefabList;
            result += DeserializeMember(data, null, "m_cardPrefabList", out tmp_m_cardPrefabList);
            model.m_cardPrefabList = tmp_m_cardPrefabList;
            var tmp_m_random = model.m_random;
            result += DeserializeMember(data, null, "m_random", out tmp_m_random);
            model.m_random = tmp_m_random;
            var tmp_m_exhaustive = model.m_exhaustive;
            result += DeserializeMember(data, null, "m_exhaustive", out tmp_m_exhaustive);
            model.m_exhaustive = tmp_m_exhaustive;
            var tmp_m_createBackup = model.m_createBackup;
            result += DeserializeMember(data, null, "m_createBackup", out tmp_m_createBackup);
            model.m_createBackup = tmp_m_createBackup;
            var tmp_m_backupIsTransient = model.m_backupIsTransient;
            result += DeserializeMember(data, null, "m_backupIsTransient", out tmp_m_backupIsTransient);
            model.m_backupIsTransient = tmp_m_backupIsTransient;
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
            // This is read even though this class's DoSerialize writes no _node key, so the value
            // comes from whatever dictionary is supplied.
            result += DeserializeMember(data, null, "_node", out tmp__node);
            model._node = tmp__node;
            var tmp__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out tmp__isActive);
            model._isActive = tmp__isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;
            // Returns the combined result. Fields assigned before a failing member keep their new
            // values, since nothing is rolled back.
            return result;
        }
        /// <summary>
        /// Both parameters are unused, and each call yields a new task for DoDeserialize to
        /// populate.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new global::GetCardsByPrefabTask();
        }
    }
}
