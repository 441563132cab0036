/*
 * Converts SetupAdventureDeckBuilderTask objects to and from a dictionary of fsData entries keyed
 * by member name, reading and writing each field with direct calls instead of reflection.
 * DoSerialize writes the task's fields one call at a time and pairs each value with the matching
 * value from a cached default task. DoDeserialize reads the same keys, plus _node, back into a
 * model that CreateInstance supplies empty. Each per-member result is merged into one fsResult, so
 * a failure on one member does not stop the rest.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class SetupAdventureDeckBuilderTask_DirectConverter : fsDirectConverter<SetupAdventureDeckBuilderTask>, fsIAotConverter {
        /// <summary>
        /// Lists 10 members, each with a JSON key equal to its member name and its storage type
        /// written as a string. IsConstructorPublic agrees with CreateInstance, which calls the
        /// public parameterless constructor. _node is listed here and read by DoDeserialize, but
        /// DoSerialize writes no entry for it.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member {MemberName = "m_optionalTrialCards", JsonName = "m_optionalTrialCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},new fsAotVersionInfo.Member {MemberName = "m_requiredEncounterCards", JsonName = "m_requiredEncounterCards", StorageType = "NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member {MemberName = "m_encounterCardPool", JsonName = "m_encounterCardPool", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},new fsAotVersionInfo.Member {MemberName = "m_requiredEquipmentCards", JsonName = "m_requiredEquipmentCards", StorageType = "NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member {MemberName = "m_equipmentCardPool", JsonName = "m_equipmentCardPool", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},new fsAotVersionInfo.Member {MemberName = "m_baseTrialDifficulty", JsonName = "m_baseTrialDifficulty", StorageType = "NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member {MemberName = "m_trialDifficultyOffset", JsonName = "m_trialDifficultyOffset", StorageType = "NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},new fsAotVersionInfo.Member {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Explicit interface implementation, so callers reach this only through an fsIAotConverter
        /// reference; it returns the same info object on every call.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Static, so every instance of this converter shares one default task.
        /// </summary>
        private static SetupAdventureDeckBuilderTask _defaultModel;

        /// <summary>
        /// Created with the parameterless constructor on first access and then reused, so its field
        /// values act as fixed reference values for DoSerialize.
        /// </summary>
        private static SetupAdventureDeckBuilderTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new SetupAdventureDeckBuilderTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes 9 entries, one for each listed member except _node, in the order shown. Each call
        /// passes the model's value, the default task's value and omitDefaultValue false.
        /// </summary>
        protected override fsResult DoSerialize(SetupAdventureDeckBuilderTask model, Dictionary<string, fsData> serialized) {
            // Starts from Success and merges each member's result with +=, so all 9 calls run even
            // if an earlier one fails, and the returned result carries every failure.
            fsResult __result = fsResult.Success;
            var defaults = defaultModel;
            __result += SerializeMember(serialized, null, "m_optionalTrialCards", model.m_optionalTrialCards, defaults.m_optionalTrialCards, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_requiredEncounterCards", model.m_requiredEncounterCards, defaults.m_requiredEncounterCards, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_encounterCardPool", model.m_encounterCardPool, defaults.m_encounterCardPool, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_requiredEquipmentCards", model.m_requiredEquipmentCards, defaults.m_requiredEquipmentCards, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_equipmentCardPool", model.m_equipmentCardPool, defaults.m_equipmentCardPool, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_baseTrialDifficulty", model.m_baseTrialDifficulty, defaults.m_baseTrialDifficulty, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "m_trialDifficultyOffset", model.m_trialDifficultyOffset, defaults.m_trialDifficultyOffset, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "_isActive", model._isActive, defaults._isActive, omitDefaultValue: false);
            __result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent, omitDefaultValue: false);
            return __result;
        }

        /// <summary>
        /// Reads all 10 listed keys, including _node, into the model and returns the merged result
        /// of every read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetupAdventureDeckBuilderTask model) {
            fsResult __result = fsResult.Success;
            // A ref argument needs a variable, so each field is copied into a local first. The
            // local starts with the model's current value, and whatever DeserializeMember leaves
            // in it, changed or not, is assigned back. The same three-step pattern repeats for
            // each member below.
            var m_optionalTrialCardsTemp = model.m_optionalTrialCards;
            __result += DeserializeMember(data, null, "m_optionalTrialCards", ref m_optionalTrialCardsTemp);
            model.m_optionalTrialCards = m_optionalTrialCardsTemp;
            var m_requiredEncounterCardsTemp = model.m_requiredEncounterCards;
            __result += DeserializeMember(data, null, "m_requiredEncounterCards", ref m_requiredEncounterCardsTemp);
            model.m_requiredEncounterCards = m_requiredEncounterCardsTemp;
            var m_encounterCardPoolTemp = model.m_encounterCardPool;
            __result += DeserializeMember(data, null, "m_encounterCardPool", ref m_encounterCardPoolTemp);
            model.m_encounterCardPool = m_encounterCardPoolTemp;
            var m_requiredEquipmentCardsTemp = model.m_requiredEquipmentCards;
            __result += DeserializeMember(data, null, "m_requiredEquipmentCards", ref m_requiredEquipmentCardsTemp);
            model.m_requiredEquipmentCards = m_requiredEquipmentCardsTemp;
            var m_equipmentCardPoolTemp = model.m_equipmentCardPool;
            __result += DeserializeMember(data, null, "m_equipmentCardPool", ref m_equipmentCardPoolTemp);
            model.m_equipmentCardPool = m_equipmentCardPoolTemp;
            var m_baseTrialDifficultyTemp = model.m_baseTrialDifficulty;
            __result += DeserializeMember(data, null, "m_baseTrialDifficulty", ref m_baseTrialDifficultyTemp);
            model.m_baseTrialDifficulty = m_baseTrialDifficultyTemp;
            var m_trialDifficultyOffsetTemp = model.m_trialDifficultyOffset;
            __result += DeserializeMember(data, null, "m_trialDifficultyOffset", ref m_trialDifficultyOffsetTemp);
            model.m_trialDifficultyOffset = m_trialDifficultyOffsetTemp;
            // _node is read from data here even though DoSerialize never writes it, so the model
            // keeps its current _node unless data carries that key.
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
        /// Ignores data and storageType and always returns a new task from the parameterless
        /// constructor, which DoDeserialize then fills.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new SetupAdventureDeckBuilderTask();
        }
    }
}
