/*
 * Handles RemoveMonsterCardTask objects for the serializer through explicit per-field calls, with
 * each field stored under its own name in a dictionary of JSON values. DoSerialize passes seven
 * fields to SerializeMember, each paired with the value from a cached default instance.
 * DoDeserialize restores eight fields, one at a time, through a local that is read by ref and then
 * assigned back. CreateInstance creates the object that the read fills, and _versionInfo describes
 * the same eight fields.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    using System;
    using System.Collections.Generic;



    public class RemoveMonsterCardTask_DirectConverter : fsDirectConverter<RemoveMonsterCardTask>, fsIAotConverter {
        /// <summary>
        /// Static and lazily filled by the defaultModel getter, so one default
        /// RemoveMonsterCardTask serves all instances of this converter.
        /// </summary>
        private static global::RemoveMonsterCardTask _defaultModel;
        /// <summary>
        /// Eight entries in all: five BBParameter fields particular to this task, then the three
        /// common task fields. m_removedCards wraps a List of CardLink rather than a single value.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
new fsAotVersionInfo.Member(){ MemberName = "m_creatureType", JsonName = "m_creatureType", StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>"}
, new fsAotVersionInfo.Member(){ MemberName = "m_num", JsonName = "m_num", StorageType = "NodeCanvas.Framework.BBParameter<int>"}
, new fsAotVersionInfo.Member(){ MemberName = "m_choice", JsonName = "m_choice", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}
, new fsAotVersionInfo.Member(){ MemberName = "m_random", JsonName = "m_random", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}
, new fsAotVersionInfo.Member(){ MemberName = "m_removedCards", JsonName = "m_removedCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"}
, new fsAotVersionInfo.Member(){ MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}
, new fsAotVersionInfo.Member(){ MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}
, new fsAotVersionInfo.Member(){ MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}
} };
        public RemoveMonsterCardTask_DirectConverter() { }
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return this._versionInfo; } }
        /// <summary>
        /// Returns the cached default, constructing it only when the backing field is still null.
        /// </summary>
        private static global::RemoveMonsterCardTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new global::RemoveMonsterCardTask();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Fields go to SerializeMember in this order: "m_creatureType", "m_num", "m_choice",
        /// "m_random", "m_removedCards", "_isActive", "overrideAgent".
        /// </summary>
        protected override fsResult DoSerialize(global::RemoveMonsterCardTask model, Dictionary<string, fsData> serialized) {
            // The running result absorbs each field's fsResult through +=. A failure on, say,
            // "m_num" stays in the returned value even though "m_choice" and the rest are still
            // written.
            var result = fsResult.Success;
            // Read once into a local, so the seven calls below share one getter call and one
            // default instance.
            var m_default_ = defaultModel;
            result += SerializeMember(serialized, null, "m_creatureType", model.m_creatureType, m_default_.m_creatureType  /* NodeCanvas.Framework.BBParameter<CreatureType> */);
            result += SerializeMember(serialized, null, "m_num", model.m_num, m_default_.m_num  /* NodeCanvas.Framework.BBParameter<int> */);
            result += SerializeMember(serialized, null, "m_choice", model.m_choice, m_default_.m_choice  /* NodeCanvas.Framework.BBParameter<bool> */);
            result += SerializeMember(serialized, null, "m_random", model.m_random, m_default_.m_random  /* NodeCanvas.Framework.BBParameter<bool> */);
            result += SerializeMember(serialized, null, "m_removedCards", model.m_removedCards, m_default_.m_removedCards  /* NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> */);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, m_default_._isActive  /* System.Boolean */);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m_default_.overrideAgent  /* NodeCanvas.Framework.Task.TaskAgent */);
            return result;
        }
        /// <summary>
        /// Reads the eight table keys in order, from "m_creatureType" to "overrideAgent", each with
        /// the same three-step copy, read and assign-back pattern.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::RemoveMonsterCardTask model) {
            var result = fsResult.Success;
            // The local holds the model's current parameter object before the ref call. The
            // assignment two lines down is what moves the read value onto the model.
            var t_m_creatureType = model.m_creatureType  /* NodeCanvas.Framework.BBParameter<CreatureType> */;
            result += DeserializeMember(data, null, "m_creatureType", ref t_m_creatureType);
            model.m_creatureType = t_m_creatureType;
            var t_m_num = model.m_num  /* NodeCanvas.Framework.BBParameter<int> */;
            result += DeserializeMember(data, null, "m_num", ref t_m_num);
            model.m_num = t_m_num;
            var t_m_choice = model.m_choice  /* NodeCanvas.Framework.BBParameter<bool> */;
            result += DeserializeMember(data, null, "m_choice", ref t_m_choice);
            model.m_choice = t_m_choice;
            var t_m_random = model.m_random  /* NodeCanvas.Framework.BBParameter<bool> */;
            result += DeserializeMember(data, null, "m_random", ref t_m_random);
            model.m_random = t_m_random;
            // The list-carrying parameter takes the same route: whatever object the local refers
            // to after DeserializeMember becomes the model's m_removedCards.
            var t_m_removedCards = model.m_removedCards  /* NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> */;
            result += DeserializeMember(data, null, "m_removedCards", ref t_m_removedCards);
            model.m_removedCards = t_m_removedCards;
            var t__node = model._node  /* NodeCanvas.Framework.Node */;
            result += DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;
            var t__isActive = model._isActive  /* System.Boolean */;
            result += DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;
            var t_overrideAgent = model.overrideAgent  /* NodeCanvas.Framework.Task.TaskAgent */;
            result += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            // Returns the combined result of all eight reads.
            return result;
        }
        /// <summary>
        /// Neither data nor storageType is used; a new RemoveMonsterCardTask is returned every
        /// time.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) { 
            return new global::RemoveMonsterCardTask();
        }
    }
}
