/*
 * Maps SetupAdventureDungeonTask fields to and from fsData entries whose keys are the field names,
 * using one explicit call per field. Serialization walks the fields in a fixed order, passing each
 * value alongside the value held by one shared default instance. Deserialization walks the same
 * order, adds _node, and writes each value back onto a model that CreateInstance creates without
 * looking at the data. The per-field results are combined into a single fsResult rather than
 * ending early.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class SetupAdventureDungeonTask_DirectConverter : fsDirectConverter<SetupAdventureDungeonTask>, fsIAotConverter {
        /// <summary>
        /// Holds 12 members: nine task-specific blackboard parameters and the three shared task
        /// members _node, _isActive and overrideAgent. Every JSON key repeats its member name, and
        /// each storage type is kept as a type-name string. IsConstructorPublic is set to true, in
        /// line with CreateInstance calling the public constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member {MemberName = "m_mapLayoutSets", JsonName = "m_mapLayoutSets", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSetLink>>"},new fsAotVersionInfo.Member {MemberName = "m_dealerCards", JsonName = "m_dealerCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},new fsAotVersionInfo.Member {MemberName = "m_optionalDealerCardPrefabs", JsonName = "m_optionalDealerCardPrefabs", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},new fsAotVersionInfo.Member {MemberName = "m_optionalDealerCardLimit", JsonName = "m_optionalDealerCardLimit", StorageType = "NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member {MemberName = "m_fillerCards", JsonName = "m_fillerCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},new fsAotVersionInfo.Member {MemberName = "m_endEncounterPrefab", JsonName = "m_endEncounterPrefab", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"},new fsAotVersionInfo.Member {MemberName = "m_endEncounterNames", JsonName = "m_endEncounterNames", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>>"},new fsAotVersionInfo.Member {MemberName = "m_exitEncounterPrefab", JsonName = "m_exitEncounterPrefab", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"},new fsAotVersionInfo.Member {MemberName = "m_exitEncounterNames", JsonName = "m_exitEncounterNames", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>>"},new fsAotVersionInfo.Member {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},new fsAotVersionInfo.Member {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Reachable only by casting the converter to fsIAotConverter, because the property is
        /// implemented explicitly; the getter returns the single stored info object.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// One default dungeon task per converter class, kept in a static field.
        /// </summary>
        private static SetupAdventureDungeonTask _defaultModel;

        /// <summary>
        /// The first access builds the default with the parameterless constructor, and every later
        /// access returns that same object. Nothing in this class writes to its fields.
        /// </summary>
        private static SetupAdventureDungeonTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new SetupAdventureDungeonTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Produces 11 entries: the 12 listed members minus _node. Each SerializeMember call
        /// receives the key, the model's value, the default's value and omitDefaultValue false.
        /// </summary>
        protected override fsResult DoSerialize(SetupAdventureDungeonTask model, Dictionary<string, fsData> serialized) {
            // Each call's result is folded into this value with +=. The calls carry on after a
            // failure, so all 11 fields are attempted and the caller sees the combined outcome.
            fsResult __result = fsResult.Success;
            // Read once into a local so that every member below compares against the same default
            // object.
            var defaults = defaultModel;
            __result += SerializeMember(serialized, null, "m_mapLayoutSets", model.m_mapLayoutSets, defaults.m_mapLayoutSets, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_dealerCards", model.m_dealerCards, defaults.m_dealerCards, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_optionalDealerCardPrefabs", model.m_optionalDealerCardPrefabs, defaults.m_optionalDealerCardPrefabs, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_optionalDealerCardLimit", model.m_optionalDealerCardLimit, defaults.m_optionalDealerCardLimit, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_fillerCards", model.m_fillerCards, defaults.m_fillerCards, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_endEncounterPrefab", model.m_endEncounterPrefab, defaults.m_endEncounterPrefab, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_endEncounterNames", model.m_endEncounterNames, defaults.m_endEncounterNames, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_exitEncounterPrefab", model.m_exitEncounterPrefab, defaults.m_exitEncounterPrefab, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_exitEncounterNames", model.m_exitEncounterNames, defaults.m_exitEncounterNames, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "_isActive", model._isActive, defaults._isActive, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent, omitDefaultValue: false);
            return __result;
        }

        /// <summary>
        /// Restores all 12 listed keys in the same order as the version info, _node included. It
        /// returns the merged result of every read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetupAdventureDungeonTask model) {
            fsResult __result = fsResult.Success;
            // Each member goes through a local because a ref argument must be a variable. The
            // local holds the current field value, so the field gets back either the read value or
            // the value it already had.
            var m_mapLayoutSetsTemp = model.m_mapLayoutSets;
            __result += DeserializeMember(data, null, "m_mapLayoutSets", ref m_mapLayoutSetsTemp);
            model.m_mapLayoutSets = m_mapLayoutSetsTemp;
            var m_dealerCardsTemp = model.m_dealerCards;
            __result += DeserializeMember(data, null, "m_dealerCards", ref m_dealerCardsTemp);
            model.m_dealerCards = m_dealerCardsTemp;
            var m_optionalDealerCardPrefabsTemp = model.m_optionalDealerCardPrefabs;
            __result += DeserializeMember(data, null, "m_optionalDealerCardPrefabs", ref m_optionalDealerCardPrefabsTemp);
            model.m_optionalDealerCardPrefabs = m_optionalDealerCardPrefabsTemp;
            var m_optionalDealerCardLimitTemp = model.m_optionalDealerCardLimit;
            __result += DeserializeMember(data, null, "m_optionalDealerCardLimit", ref m_optionalDealerCardLimitTemp);
            model.m_optionalDealerCardLimit = m_optionalDealerCardLimitTemp;
            var m_fillerCardsTemp = model.m_fillerCards;
            __result += DeserializeMember(data, null, "m_fillerCards", ref m_fillerCardsTemp);
            model.m_fillerCards = m_fillerCardsTemp;
            var m_endEncounterPrefabTemp = model.m_endEncounterPrefab;
            __result += DeserializeMember(data, null, "m_endEncounterPrefab", ref m_endEncounterPrefabTemp);
            model.m_endEncounterPrefab = m_endEncounterPrefabTemp;
            var m_endEncounterNamesTemp = model.m_endEncounterNames;
            __result += DeserializeMember(data, null, "m_endEncounterNames", ref m_endEncounterNamesTemp);
            model.m_endEncounterNames = m_endEncounterNamesTemp;
            var m_exitEncounterPrefabTemp = model.m_exitEncounterPrefab;
            __result += DeserializeMember(data, null, "m_exitEncounterPrefab", ref m_exitEncounterPrefabTemp);
            model.m_exitEncounterPrefab = m_exitEncounterPrefabTemp;
            var m_exitEncounterNamesTemp = model.m_exitEncounterNames;
            __result += DeserializeMember(data, null, "m_exitEncounterNames", ref m_exitEncounterNamesTemp);
            model.m_exitEncounterNames = m_exitEncounterNamesTemp;
            // The model's current _node seeds the local, so it stays unless data has a "_node"
            // entry, which this converter's DoSerialize does not write.
            var _node_ = model._node;
            __result += DeserializeMember(data, null, "_node", ref _node_);
            model._node = _node_;
            // Typed as bool explicitly, unlike the var locals above. The read-and-assign pattern
            // is the same.
            bool _isActiveTemp = model._isActive;
            __result += DeserializeMember(data, null, "_isActive", ref _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgent_ = model.overrideAgent;
            __result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent_);
            model.overrideAgent = overrideAgent_;
            return __result;
        }

        /// <summary>
        /// Always returns a new, empty dungeon task. The data and storageType arguments are not
        /// used, and DoDeserialize sets the fields afterwards.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new SetupAdventureDungeonTask();
        }
    }
}
