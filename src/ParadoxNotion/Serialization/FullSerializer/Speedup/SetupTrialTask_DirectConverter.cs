/*
 * Handles SetupTrialTask for the serializer by writing its outcome prefabs, dealer card lists and
 * keyword lists into a name-keyed fsData dictionary and reading them back. Writing pairs each
 * field with the field of a lazily built default task. Reading restores every listed member,
 * including _node, into an instance from CreateInstance. Results from the individual members are
 * merged so that every member is attempted.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class SetupTrialTask_DirectConverter : fsDirectConverter<SetupTrialTask>, fsIAotConverter {
        /// <summary>
        /// Describes 9 members, each with an identical JSON key and a storage type string. The
        /// first six are the trial task's own parameters, and the last three are shared with the
        /// other task converters. The public constructor flag matches the constructor used by
        /// CreateInstance.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member {MemberName = "m_successOutcomePrefab", JsonName = "m_successOutcomePrefab", StorageType = "NodeCanvas.Framework.BBParameter<TrialOutcomeLink>"},new fsAotVersionInfo.Member {MemberName = "m_failureOutcomePrefab", JsonName = "m_failureOutcomePrefab", StorageType = "NodeCanvas.Framework.BBParameter<TrialOutcomeLink>"},new fsAotVersionInfo.Member {MemberName = "m_dealerCardPrefabs", JsonName = "m_dealerCardPrefabs", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},new fsAotVersionInfo.Member {MemberName = "m_optionalDealerCardPrefabs", JsonName = "m_optionalDealerCardPrefabs", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},new fsAotVersionInfo.Member {MemberName = "m_preferredRewardKeywords", JsonName = "m_preferredRewardKeywords", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>"},new fsAotVersionInfo.Member {MemberName = "m_preferredPenaltyKeywords", JsonName = "m_preferredPenaltyKeywords", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>"},new fsAotVersionInfo.Member {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},new fsAotVersionInfo.Member {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Exposed only through the fsIAotConverter interface and returns the same field every
        /// time.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Shared static default, built at most once per converter class by the property below.
        /// </summary>
        private static SetupTrialTask _defaultModel;

        /// <summary>
        /// Uses the parameterless constructor on the first call and the cached object afterwards,
        /// so DoSerialize always sees the same default values.
        /// </summary>
        private static SetupTrialTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new SetupTrialTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Emits 8 entries, one for every listed member except _node, keyed by the member names in
        /// the version info. Each value is sent with its default counterpart and omitDefaultValue
        /// false.
        /// </summary>
        protected override fsResult DoSerialize(SetupTrialTask model, Dictionary<string, fsData> serialized) {
            // Results are added up with += rather than checked one by one, so a failing member
            // does not skip the later ones.
            fsResult __result = fsResult.Success;
            var defaults = defaultModel;
            __result += SerializeMember(serialized, null, "m_successOutcomePrefab", model.m_successOutcomePrefab, defaults.m_successOutcomePrefab, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_failureOutcomePrefab", model.m_failureOutcomePrefab, defaults.m_failureOutcomePrefab, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_dealerCardPrefabs", model.m_dealerCardPrefabs, defaults.m_dealerCardPrefabs, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_optionalDealerCardPrefabs", model.m_optionalDealerCardPrefabs, defaults.m_optionalDealerCardPrefabs, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_preferredRewardKeywords", model.m_preferredRewardKeywords, defaults.m_preferredRewardKeywords, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_preferredPenaltyKeywords", model.m_preferredPenaltyKeywords, defaults.m_preferredPenaltyKeywords, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "_isActive", model._isActive, defaults._isActive, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent, omitDefaultValue: false);
            return __result;
        }

        /// <summary>
        /// Loads 9 keys, _node included, into the model. Each step copies the field, deserializes
        /// into the copy by ref, then assigns the copy back, so a field keeps its prior value if
        /// the read leaves the copy unchanged.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetupTrialTask model) {
            fsResult __result = fsResult.Success;
            var m_successOutcomePrefabTemp = model.m_successOutcomePrefab;
            __result += DeserializeMember(data, null, "m_successOutcomePrefab", ref m_successOutcomePrefabTemp);
            model.m_successOutcomePrefab = m_successOutcomePrefabTemp;
            var m_failureOutcomePrefabTemp = model.m_failureOutcomePrefab;
            __result += DeserializeMember(data, null, "m_failureOutcomePrefab", ref m_failureOutcomePrefabTemp);
            model.m_failureOutcomePrefab = m_failureOutcomePrefabTemp;
            var m_dealerCardPrefabsTemp = model.m_dealerCardPrefabs;
            __result += DeserializeMember(data, null, "m_dealerCardPrefabs", ref m_dealerCardPrefabsTemp);
            model.m_dealerCardPrefabs = m_dealerCardPrefabsTemp;
            var m_optionalDealerCardPrefabsTemp = model.m_optionalDealerCardPrefabs;
            __result += DeserializeMember(data, null, "m_optionalDealerCardPrefabs", ref m_optionalDealerCardPrefabsTemp);
            model.m_optionalDealerCardPrefabs = m_optionalDealerCardPrefabsTemp;
            var m_preferredRewardKeywordsTemp = model.m_preferredRewardKeywords;
            __result += DeserializeMember(data, null, "m_preferredRewardKeywords", ref m_preferredRewardKeywordsTemp);
            model.m_preferredRewardKeywords = m_preferredRewardKeywordsTemp;
            var m_preferredPenaltyKeywordsTemp = model.m_preferredPenaltyKeywords;
            __result += DeserializeMember(data, null, "m_preferredPenaltyKeywords", ref m_preferredPenaltyKeywordsTemp);
            model.m_preferredPenaltyKeywords = m_preferredPenaltyKeywordsTemp;
            // _node is the one member read here but not written by DoSerialize above.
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
        /// Creates the instance with the public parameterless constructor and does not look at data
        /// or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new SetupTrialTask();
        }
    }
}
