/*
 * Converts nine task types to and from FullSerializer's fsData dictionaries by direct field
 * access, with one nested direct converter per type. When reading, FullSerializer calls
 * CreateInstance for an empty model, then DoDeserialize fills that model through its ref
 * parameter, one JSON key at a time. When writing, DoSerialize reads each member from the model
 * and passes it along with the same member from a lazily built static default instance of that
 * type. Each converter also lists its members in an fsAotVersionInfo. Every method merges the
 * per-member fsResult values into one result instead of stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Direct converter for PutDefenceValueInBB. It handles six members: three BBParameter fields
    /// holding int, float and bool, plus the _node, _isActive and overrideAgent members that every
    /// converter in this file handles.
    /// </summary>
    public class PutDefenceValueInBB_DirectConverter : fsDirectConverter<PutDefenceValueInBB>, fsIAotConverter
    {
        /// <summary>
        /// Static, so all instances of this converter class share it. It stays null until the
        /// defaultModel getter first runs, then holds one PutDefenceValueInBB that is reused by
        /// later calls.
        /// </summary>
        private static PutDefenceValueInBB _defaultModel;
        /// <summary>
        /// Lists the handled members in the order DoDeserialize reads them, each with its field
        /// name, JSON key (the same text for every entry here) and storage type as a plain string.
        /// Renaming or retyping a field on PutDefenceValueInBB means changing this entry, its
        /// SerializeMember call and its DeserializeMember block together, because the strings are
        /// not checked by the compiler. IsConstructorPublic matches CreateInstance, which calls the
        /// public parameterless constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member(){MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member(){MemberName = "m_floatValue", JsonName = "m_floatValue", StorageType = "NodeCanvas.Framework.BBParameter<float>"}, new fsAotVersionInfo.Member(){MemberName = "m_original", JsonName = "m_original", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member(){MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member(){MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"} } };

        /// <summary>
        /// Takes no arguments and sets nothing. The only per-instance state is _versionInfo, built
        /// by its field initializer.
        /// </summary>
        public PutDefenceValueInBB_DirectConverter() { }

        /// <summary>
        /// Explicit interface implementation, so VersionInfo is reachable only through an
        /// fsIAotConverter reference, not on the converter type directly.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Creates the reference instance on first access and returns that same object on every
        /// later access. Changing its fields would change the default values passed by every later
        /// DoSerialize of this class.
        /// </summary>
        private static PutDefenceValueInBB defaultModel
        {
            get
            {
                if(_defaultModel == null)
                {
                    _defaultModel = new PutDefenceValueInBB();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes five members into serialized under their JSON keys, each paired with the matching
        /// value from the default instance. _node appears in _versionInfo and is read by
        /// DoDeserialize, but it has no SerializeMember call here, so no _node key is produced.
        /// </summary>
        protected override fsResult DoSerialize(PutDefenceValueInBB model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            // Fetched once into a local, so the getter's null check runs once per call instead of
            // once per member.
            var defaultModelRef = defaultModel;
            // The null second argument gives no override converter type. The += merges this
            // member's fsResult into result, so a failure on m_value does not stop the later
            // members from being written, and the returned result still carries it.
            result += SerializeMember(serialized, null, "m_value", model.m_value, defaultModelRef.m_value, false);
            result += SerializeMember(serialized, null, "m_floatValue", model.m_floatValue, defaultModelRef.m_floatValue, false);
            result += SerializeMember(serialized, null, "m_original", model.m_original, defaultModelRef.m_original, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelRef._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelRef.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Fills the model, normally the fresh object from CreateInstance, from data. It reads six
        /// keys, including _node, in the same order as _versionInfo.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutDefenceValueInBB model)  {
            var result = fsResult.Success;
            // The local is seeded from the model, but DeserializeMember takes it as an out
            // parameter and so never sees that seed. model.m_value ends up with whatever
            // DeserializeMember assigns, including when data has no m_value key.
            var m_valueTemp = model.m_value;
            result += DeserializeMember(data, null, "m_value", out m_valueTemp);
            // Assigned back before the next read. For example, if the m_floatValue read below
            // reports a failure, m_value is already updated, the remaining members are still read,
            // and the failure is returned in result.
            model.m_value = m_valueTemp;
            var m_floatValueTemp = model.m_floatValue;
            result += DeserializeMember(data, null, "m_floatValue", out m_floatValueTemp);
            model.m_floatValue = m_floatValueTemp;
            var m_originalTemp = model.m_original;
            result += DeserializeMember(data, null, "m_original", out m_originalTemp);
            model.m_original = m_originalTemp;
            var _nodeTemp = model._node;
            // _node is read although DoSerialize writes no _node key. The field takes whatever
            // DeserializeMember assigns for that key in either case.
            result += DeserializeMember(data, null, "_node", out _nodeTemp);
            model._node = _nodeTemp;
            var _isActiveTemp = model._isActive;
            // Holds the _isActive flag under the same key DoSerialize writes it to, so a round
            // trip through this converter preserves it.
            result += DeserializeMember(data, null, "_isActive", out _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgentTemp = model.overrideAgent;
            // overrideAgent is declared as NodeCanvas.Framework.Task.TaskAgent in _versionInfo.
            // Its contents go through whatever DeserializeMember uses for that type.
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgentTemp);
            model.overrideAgent = overrideAgentTemp;
            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and always returns a new PutDefenceValueInBB from its
        /// parameterless constructor. The object holds only constructor defaults until
        /// DoDeserialize fills it.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)  {
            return new PutDefenceValueInBB();
        }
    }

    /// <summary>
    /// Same shape as the converter above, but for PutEquipmentFameReqInBB, which has a single int
    /// BBParameter named m_value beside the _node, _isActive and overrideAgent members.
    /// </summary>
    public class PutEquipmentFameReqInBB_DirectConverter : fsDirectConverter<PutEquipmentFameReqInBB>, fsIAotConverter
    {
        /// <summary>
        /// Separate from the other converters' defaults because each class declares its own static
        /// field. It holds a PutEquipmentFameReqInBB once defaultModel first runs.
        /// </summary>
        private static PutEquipmentFameReqInBB _defaultModel;
        /// <summary>
        /// Four entries, in the order DoDeserialize reads them. For each one the JSON key equals
        /// the field name.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member(){MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member(){MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member(){MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"} } };

        public PutEquipmentFameReqInBB_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Built on first access and reused by every later DoSerialize of this converter class.
        /// </summary>
        private static PutEquipmentFameReqInBB defaultModel
        {
            get
            {
                if(_defaultModel == null)
                {
                    _defaultModel = new PutEquipmentFameReqInBB();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes three keys: m_value, _isActive and overrideAgent. _node is not written, matching
        /// the other converters in this file.
        /// </summary>
        protected override fsResult DoSerialize(PutEquipmentFameReqInBB model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var defaultModelRef = defaultModel;
            result += SerializeMember(serialized, null, "m_value", model.m_value, defaultModelRef.m_value, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelRef._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelRef.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads four keys and assigns each field right after its read. Fields earlier in the
        /// sequence are therefore already updated if a later read reports a failure.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutEquipmentFameReqInBB model)  {
            var result = fsResult.Success;
            var m_valueTemp = model.m_value;
            result += DeserializeMember(data, null, "m_value", out m_valueTemp);
            model.m_value = m_valueTemp;
            // As in every DoDeserialize here, the seeded local is replaced by the out argument, so
            // a missing key does not leave the previous field value in place unless
            // DeserializeMember assigns it back.
            var _nodeTemp = model._node;
            result += DeserializeMember(data, null, "_node", out _nodeTemp);
            model._node = _nodeTemp;
            var _isActiveTemp = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgentTemp = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgentTemp);
            model.overrideAgent = overrideAgentTemp;
            return result;
        }

        /// <summary>
        /// Does not consult data or storageType. The returned object is filled only by the
        /// DoDeserialize that follows.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)  {
            return new PutEquipmentFameReqInBB();
        }
    }

    /// <summary>
    /// Converter for PutEquipmentTypeInBB, whose m_value is a BBParameter of
    /// Equipment.EquipmentType rather than int. The rest of its member set matches the
    /// PutEquipmentFameReqInBB converter.
    /// </summary>
    public class PutEquipmentTypeInBB_DirectConverter : fsDirectConverter<PutEquipmentTypeInBB>, fsIAotConverter
    {
        private static PutEquipmentTypeInBB _defaultModel;
        /// <summary>
        /// The StorageType strings are plain text, so renaming or moving Equipment.EquipmentType
        /// would leave this entry naming the old type without a compile error.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member(){MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<Equipment.EquipmentType>"}, new fsAotVersionInfo.Member(){MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member(){MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"} } };

        public PutEquipmentTypeInBB_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Lazily creates a PutEquipmentTypeInBB and keeps it in the static field for later calls.
        /// </summary>
        private static PutEquipmentTypeInBB defaultModel
        {
            get
            {
                if(_defaultModel == null)
                {
                    _defaultModel = new PutEquipmentTypeInBB();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Three SerializeMember calls, each merged into result with +=. Any new serialized member
        /// added to PutEquipmentTypeInBB needs its own call here, a read in DoDeserialize and an
        /// entry in _versionInfo.
        /// </summary>
        protected override fsResult DoSerialize(PutEquipmentTypeInBB model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var defaultModelRef = defaultModel;
            result += SerializeMember(serialized, null, "m_value", model.m_value, defaultModelRef.m_value, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelRef._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelRef.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads m_value, _node, _isActive and overrideAgent in that order, writing each straight
        /// back to the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutEquipmentTypeInBB model)  {
            var result = fsResult.Success;
            var m_valueTemp = model.m_value;
            result += DeserializeMember(data, null, "m_value", out m_valueTemp);
            model.m_value = m_valueTemp;
            var _nodeTemp = model._node;
            result += DeserializeMember(data, null, "_node", out _nodeTemp);
            model._node = _nodeTemp;
            var _isActiveTemp = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgentTemp = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgentTemp);
            model.overrideAgent = overrideAgentTemp;
            return result;
        }

        /// <summary>
        /// Returns a new PutEquipmentTypeInBB regardless of the incoming data.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)  {
            return new PutEquipmentTypeInBB();
        }
    }

    /// <summary>
    /// Converter for PutKeywordsInBB, which adds m_bbField, a BBParameter holding a List of
    /// Keyword, next to the single-Keyword m_value.
    /// </summary>
    public class PutKeywordsInBB_DirectConverter : fsDirectConverter<PutKeywordsInBB>, fsIAotConverter
    {
        private static PutKeywordsInBB _defaultModel;
        /// <summary>
        /// Five entries. The list member's storage type string spells out
        /// System.Collections.Generic.List&lt;Keyword&gt; in full.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member(){MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<Keyword>"}, new fsAotVersionInfo.Member(){MemberName = "m_bbField", JsonName = "m_bbField", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>"}, new fsAotVersionInfo.Member(){MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member(){MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"} } };

        public PutKeywordsInBB_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Shared default PutKeywordsInBB, built on first access. Its m_bbField is the value paired
        /// with the model's list in DoSerialize.
        /// </summary>
        private static PutKeywordsInBB defaultModel
        {
            get
            {
                if(_defaultModel == null)
                {
                    _defaultModel = new PutKeywordsInBB();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes four members, including the list-valued m_bbField, each paired with the same
        /// member of the default instance.
        /// </summary>
        protected override fsResult DoSerialize(PutKeywordsInBB model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var defaultModelRef = defaultModel;
            result += SerializeMember(serialized, null, "m_value", model.m_value, defaultModelRef.m_value, false);
            // m_bbField is passed as the BBParameter itself, not the list inside it, so how the
            // list is stored depends on how SerializeMember handles the BBParameter type.
            result += SerializeMember(serialized, null, "m_bbField", model.m_bbField, defaultModelRef.m_bbField, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelRef._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelRef.overrideAgent, false);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutKeywordsInBB model)  {
            var result = fsResult.Success;
            var m_valueTemp = model.m_value;
            result += DeserializeMember(data, null, "m_value", out m_valueTemp);
            model.m_value = m_valueTemp;
            // Same out-parameter pattern as the other members: the whole m_bbField BBParameter is
            // replaced by what DeserializeMember assigns.
            var m_bbFieldTemp = model.m_bbField;
            result += DeserializeMember(data, null, "m_bbField", out m_bbFieldTemp);
            model.m_bbField = m_bbFieldTemp;
            var _nodeTemp = model._node;
            result += DeserializeMember(data, null, "_node", out _nodeTemp);
            model._node = _nodeTemp;
            var _isActiveTemp = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgentTemp = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgentTemp);
            model.overrideAgent = overrideAgentTemp;
            return result;
        }

        /// <summary>
        /// Creates an empty PutKeywordsInBB. Both BBParameter fields are filled afterwards by
        /// DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)  {
            return new PutKeywordsInBB();
        }
    }

    /// <summary>
    /// Converter for PutMapEncountersInBB. It is the only type here with a ConditionTask member,
    /// m_condition, and it also has a BBParameter holding a List of CardLink and a plain bool,
    /// m_includeCurrentSlot.
    /// </summary>
    public class PutMapEncountersInBB_DirectConverter : fsDirectConverter<PutMapEncountersInBB>, fsIAotConverter
    {
        private static PutMapEncountersInBB _defaultModel;
        /// <summary>
        /// Six entries. m_condition and m_includeCurrentSlot are stored as their own types,
        /// ConditionTask and bool, rather than wrapped in a BBParameter.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member(){MemberName = "m_condition", JsonName = "m_condition", StorageType = "NodeCanvas.Framework.ConditionTask"}, new fsAotVersionInfo.Member(){MemberName = "m_bbEncounterCards", JsonName = "m_bbEncounterCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"}, new fsAotVersionInfo.Member(){MemberName = "m_includeCurrentSlot", JsonName = "m_includeCurrentSlot", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member(){MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"} } };

        public PutMapEncountersInBB_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Lazily built PutMapEncountersInBB whose m_condition, list parameter and bool supply the
        /// paired defaults in DoSerialize.
        /// </summary>
        private static PutMapEncountersInBB defaultModel
        {
            get
            {
                if(_defaultModel == null)
                {
                    _defaultModel = new PutMapEncountersInBB();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes five keys, following _versionInfo order without _node. m_condition is written
        /// under its own key, so any task it refers to is stored inside this converter's output.
        /// </summary>
        protected override fsResult DoSerialize(PutMapEncountersInBB model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var defaultModelRef = defaultModel;
            // m_condition is declared as ConditionTask in _versionInfo. Whatever object it holds
            // goes to SerializeMember under that declared type.
            result += SerializeMember(serialized, null, "m_condition", model.m_condition, defaultModelRef.m_condition, false);
            result += SerializeMember(serialized, null, "m_bbEncounterCards", model.m_bbEncounterCards, defaultModelRef.m_bbEncounterCards, false);
            result += SerializeMember(serialized, null, "m_includeCurrentSlot", model.m_includeCurrentSlot, defaultModelRef.m_includeCurrentSlot, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelRef._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelRef.overrideAgent, false);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutMapEncountersInBB model)  {
            var result = fsResult.Success;
            // Reads the nested ConditionTask first. The remaining members are read even if this
            // read reports a failure.
            var m_conditionTemp = model.m_condition;
            result += DeserializeMember(data, null, "m_condition", out m_conditionTemp);
            model.m_condition = m_conditionTemp;
            var m_bbEncounterCardsTemp = model.m_bbEncounterCards;
            result += DeserializeMember(data, null, "m_bbEncounterCards", out m_bbEncounterCardsTemp);
            model.m_bbEncounterCards = m_bbEncounterCardsTemp;
            // m_includeCurrentSlot is a plain bool here, so it is read without any BBParameter
            // wrapper.
            var m_includeCurrentSlotTemp = model.m_includeCurrentSlot;
            result += DeserializeMember(data, null, "m_includeCurrentSlot", out m_includeCurrentSlotTemp);
            model.m_includeCurrentSlot = m_includeCurrentSlotTemp;
            var _nodeTemp = model._node;
            result += DeserializeMember(data, null, "_node", out _nodeTemp);
            model._node = _nodeTemp;
            var _isActiveTemp = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgentTemp = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgentTemp);
            model.overrideAgent = overrideAgentTemp;
            return result;
        }

        /// <summary>
        /// Returns a new PutMapEncountersInBB. Its condition and list are set only by the
        /// DoDeserialize that follows.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)  {
            return new PutMapEncountersInBB();
        }
    }

    /// <summary>
    /// Converter for PutValueInBB. Its member list, JSON keys and method bodies match the
    /// PutEquipmentFameReqInBB converter apart from the model type.
    /// </summary>
    public class PutValueInBB_DirectConverter : fsDirectConverter<PutValueInBB>, fsIAotConverter
    {
        private static PutValueInBB _defaultModel;
        /// <summary>
        /// Four entries, with m_value as an int BBParameter.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member(){MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member(){MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member(){MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"} } };

        public PutValueInBB_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Shared default PutValueInBB, built once on first access.
        /// </summary>
        private static PutValueInBB defaultModel
        {
            get
            {
                if(_defaultModel == null)
                {
                    _defaultModel = new PutValueInBB();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes m_value, _isActive and overrideAgent. As elsewhere in this file, _node is left
        /// out.
        /// </summary>
        protected override fsResult DoSerialize(PutValueInBB model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var defaultModelRef = defaultModel;
            result += SerializeMember(serialized, null, "m_value", model.m_value, defaultModelRef.m_value, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelRef._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelRef.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads four keys in _versionInfo order and assigns each one straight after its read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutValueInBB model)  {
            var result = fsResult.Success;
            var m_valueTemp = model.m_value;
            result += DeserializeMember(data, null, "m_value", out m_valueTemp);
            model.m_value = m_valueTemp;
            var _nodeTemp = model._node;
            result += DeserializeMember(data, null, "_node", out _nodeTemp);
            model._node = _nodeTemp;
            var _isActiveTemp = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgentTemp = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgentTemp);
            model.overrideAgent = overrideAgentTemp;
            return result;
        }

        /// <summary>
        /// Data is not consulted. The result is a fresh PutValueInBB for DoDeserialize to fill.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)  {
            return new PutValueInBB();
        }
    }

    /// <summary>
    /// Converter for PutWeaponDamageInBB, with the same six members and order as the
    /// PutDefenceValueInBB converter.
    /// </summary>
    public class PutWeaponDamageInBB_DirectConverter : fsDirectConverter<PutWeaponDamageInBB>, fsIAotConverter
    {
        private static PutWeaponDamageInBB _defaultModel;
        /// <summary>
        /// int, float and bool BBParameters followed by the three members common to every converter
        /// here. Changing this order would leave it out of line with the reads in DoDeserialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member(){MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member(){MemberName = "m_floatValue", JsonName = "m_floatValue", StorageType = "NodeCanvas.Framework.BBParameter<float>"}, new fsAotVersionInfo.Member(){MemberName = "m_original", JsonName = "m_original", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member(){MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member(){MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"} } };

        public PutWeaponDamageInBB_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Lazily built PutWeaponDamageInBB that supplies the paired defaults for all five
        /// serialized members.
        /// </summary>
        private static PutWeaponDamageInBB defaultModel
        {
            get
            {
                if(_defaultModel == null)
                {
                    _defaultModel = new PutWeaponDamageInBB();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes five keys. A failure on any one of them is merged into result, and the later keys
        /// are still written.
        /// </summary>
        protected override fsResult DoSerialize(PutWeaponDamageInBB model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var defaultModelRef = defaultModel;
            result += SerializeMember(serialized, null, "m_value", model.m_value, defaultModelRef.m_value, false);
            result += SerializeMember(serialized, null, "m_floatValue", model.m_floatValue, defaultModelRef.m_floatValue, false);
            result += SerializeMember(serialized, null, "m_original", model.m_original, defaultModelRef.m_original, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelRef._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelRef.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads six keys. For example, with data holding only m_value and _isActive, every other
        /// field still receives what its DeserializeMember call assigns, and the missing keys show
        /// up only through result.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutWeaponDamageInBB model)  {
            var result = fsResult.Success;
            var m_valueTemp = model.m_value;
            result += DeserializeMember(data, null, "m_value", out m_valueTemp);
            model.m_value = m_valueTemp;
            var m_floatValueTemp = model.m_floatValue;
            result += DeserializeMember(data, null, "m_floatValue", out m_floatValueTemp);
            model.m_floatValue = m_floatValueTemp;
            var m_originalTemp = model.m_original;
            result += DeserializeMember(data, null, "m_original", out m_originalTemp);
            model.m_original = m_originalTemp;
            var _nodeTemp = model._node;
            result += DeserializeMember(data, null, "_node", out _nodeTemp);
            model._node = _nodeTemp;
            var _isActiveTemp = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgentTemp = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgentTemp);
            model.overrideAgent = overrideAgentTemp;
            return result;
        }

        /// <summary>
        /// Returns an empty PutWeaponDamageInBB without looking at data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)  {
            return new PutWeaponDamageInBB();
        }
    }

    /// <summary>
    /// Converter for QueryCardFoodModIntTask. Its one type-specific member is m_diff, an int
    /// BBParameter, rather than m_value.
    /// </summary>
    public class QueryCardFoodModIntTask_DirectConverter : fsDirectConverter<QueryCardFoodModIntTask>, fsIAotConverter
    {
        private static QueryCardFoodModIntTask _defaultModel;
        /// <summary>
        /// Four entries, with m_diff first. The key text must match both the SerializeMember and
        /// DeserializeMember strings below, or a round trip loses the value.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member(){MemberName = "m_diff", JsonName = "m_diff", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member(){MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member(){MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"} } };

        public QueryCardFoodModIntTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Shared default QueryCardFoodModIntTask, built on first access.
        /// </summary>
        private static QueryCardFoodModIntTask defaultModel
        {
            get
            {
                if(_defaultModel == null)
                {
                    _defaultModel = new QueryCardFoodModIntTask();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes m_diff, _isActive and overrideAgent under keys equal to their field names.
        /// </summary>
        protected override fsResult DoSerialize(QueryCardFoodModIntTask model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var defaultModelRef = defaultModel;
            result += SerializeMember(serialized, null, "m_diff", model.m_diff, defaultModelRef.m_diff, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelRef._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelRef.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads m_diff, _node, _isActive and overrideAgent, assigning each field before moving to
        /// the next.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref QueryCardFoodModIntTask model)  {
            var result = fsResult.Success;
            var m_diffTemp = model.m_diff;
            result += DeserializeMember(data, null, "m_diff", out m_diffTemp);
            model.m_diff = m_diffTemp;
            var _nodeTemp = model._node;
            result += DeserializeMember(data, null, "_node", out _nodeTemp);
            model._node = _nodeTemp;
            var _isActiveTemp = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgentTemp = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgentTemp);
            model.overrideAgent = overrideAgentTemp;
            return result;
        }

        /// <summary>
        /// Always builds a new QueryCardFoodModIntTask for DoDeserialize to populate.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)  {
            return new QueryCardFoodModIntTask();
        }
    }

    /// <summary>
    /// Converter for QueryCardGoldModIntTask. Its members, keys and steps match the
    /// QueryCardFoodModIntTask converter, and it differs only in the model type it creates and
    /// fills.
    /// </summary>
    public class QueryCardGoldModIntTask_DirectConverter : fsDirectConverter<QueryCardGoldModIntTask>, fsIAotConverter
    {
        private static QueryCardGoldModIntTask _defaultModel;
        /// <summary>
        /// Same four entries as the previous converter: m_diff, _node, _isActive, overrideAgent.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member(){MemberName = "m_diff", JsonName = "m_diff", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member(){MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member(){MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"} } };

        public QueryCardGoldModIntTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Built on the first serialization and then reused. The null check is the only guard, and
        /// it runs on each access.
        /// </summary>
        private static QueryCardGoldModIntTask defaultModel
        {
            get
            {
                if(_defaultModel == null)
                {
                    _defaultModel = new QueryCardGoldModIntTask();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes three keys, pairing each with the default instance's value and merging the
        /// results.
        /// </summary>
        protected override fsResult DoSerialize(QueryCardGoldModIntTask model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var defaultModelRef = defaultModel;
            result += SerializeMember(serialized, null, "m_diff", model.m_diff, defaultModelRef.m_diff, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelRef._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelRef.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Fills a QueryCardGoldModIntTask from data key by key. Every field is assigned regardless
        /// of earlier failures, and all failures end up in the returned result.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref QueryCardGoldModIntTask model)  {
            var result = fsResult.Success;
            var m_diffTemp = model.m_diff;
            result += DeserializeMember(data, null, "m_diff", out m_diffTemp);
            model.m_diff = m_diffTemp;
            var _nodeTemp = model._node;
            result += DeserializeMember(data, null, "_node", out _nodeTemp);
            model._node = _nodeTemp;
            var _isActiveTemp = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out _isActiveTemp);
            model._isActive = _isActiveTemp;
            var overrideAgentTemp = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgentTemp);
            model.overrideAgent = overrideAgentTemp;
            return result;
        }

        /// <summary>
        /// Returns a new QueryCardGoldModIntTask. Neither parameter affects which type or state is
        /// produced.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)  {
            return new QueryCardGoldModIntTask();
        }
    }
}
