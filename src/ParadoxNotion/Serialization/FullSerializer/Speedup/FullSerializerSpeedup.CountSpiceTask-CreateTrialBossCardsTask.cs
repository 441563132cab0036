/*
 * Five FullSerializer direct converters, one per NodeCanvas task type, map each task's members to
 * and from a dictionary of fsData keyed by member name. All five classes follow the same pattern.
 * CreateInstance supplies a blank task built with its public parameterless constructor.
 * DoDeserialize then fills that task by ref, and DoSerialize writes it back out, passing each
 * field's value from a lazily built default instance alongside the live value. Each converter also
 * exposes an fsAotVersionInfo listing its members through the fsIAotConverter interface, and every
 * member list ends with _node, _isActive and overrideAgent.
 */
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter for CountSpiceTask. Through fsIAotConverter, its member layout can also be read
    /// from VersionInfo.
    /// </summary>
    public class CountSpiceTask_DirectConverter : fsDirectConverter<CountSpiceTask>, fsIAotConverter
    {
        /// <summary>
        /// Backing store for defaultModel: null until the first read of that property, then kept
        /// and reused.
        /// </summary>
        private static CountSpiceTask _defaultModel;

        /// <summary>
        /// Eight entries, and in each one MemberName equals JsonName, so the JSON key for a member
        /// is its own name. StorageType spells out the declared type as text. IsConstructorPublic
        /// agrees with CreateInstance calling new CountSpiceTask().
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new[] {new fsAotVersionInfo.Member() {MemberName = "m_spicePrefab", JsonName = "m_spicePrefab", StorageType = "SpiceLink"},new fsAotVersionInfo.Member() {MemberName = "m_amount", JsonName = "m_amount", StorageType = "NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member() {MemberName = "m_position", JsonName = "m_position", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"},new fsAotVersionInfo.Member() {MemberName = "m_checkPositionX", JsonName = "m_checkPositionX", StorageType = "bool"},new fsAotVersionInfo.Member() {MemberName = "m_checkPositionY", JsonName = "m_checkPositionY", StorageType = "bool"},new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Implemented explicitly, so VersionInfo is reachable only through an fsIAotConverter
        /// reference and not through the converter's own type.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Empty; the only per-instance state is _versionInfo, set by its field initializer.
        /// </summary>
        public CountSpiceTask_DirectConverter()
        {
        }

        /// <summary>
        /// Creates one CountSpiceTask on first read and returns that same object afterwards. The
        /// field is static, so every instance of this converter shares it. Changing its fields
        /// would change the default values handed to SerializeMember in all later calls.
        /// </summary>
        private static CountSpiceTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new CountSpiceTask();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes seven keys in _versionInfo order, leaving out _node even though it is listed
        /// there. r starts as Success and each SerializeMember result is added in, so a failure on
        /// one member does not stop the remaining writes.
        /// </summary>
        protected override fsResult DoSerialize(CountSpiceTask model, Dictionary<string, fsData> serialized)
        {
            var r = fsResult.Success;
            // Read once per call so all seven members are paired with fields of the same default
            // instance.
            var modelDefault = defaultModel;
            r += SerializeMember(serialized, null, "m_spicePrefab", model.m_spicePrefab, modelDefault.m_spicePrefab);
            r += SerializeMember(serialized, null, "m_amount", model.m_amount, modelDefault.m_amount);
            r += SerializeMember(serialized, null, "m_position", model.m_position, modelDefault.m_position);
            r += SerializeMember(serialized, null, "m_checkPositionX", model.m_checkPositionX, modelDefault.m_checkPositionX);
            r += SerializeMember(serialized, null, "m_checkPositionY", model.m_checkPositionY, modelDefault.m_checkPositionY);
            r += SerializeMember(serialized, null, "_isActive", model._isActive, modelDefault._isActive);
            r += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, modelDefault.overrideAgent);
            return r;
        }

        /// <summary>
        /// Reads eight members, _node included. Each member passes through a local that starts as
        /// the model's current value and goes to DeserializeMember by ref. Whatever the local holds
        /// afterwards is stored back on the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CountSpiceTask model)
        {
            var r = fsResult.Success;
            // Seeding the local from the model means the write-back below stores the old value
            // again whenever DeserializeMember leaves the local untouched.
            var tempm_spicePrefab = model.m_spicePrefab;
            r += DeserializeMember(data, null, "m_spicePrefab",ref tempm_spicePrefab);
            model.m_spicePrefab = tempm_spicePrefab;
            var tempm_amount = model.m_amount;
            r += DeserializeMember(data, null, "m_amount",ref tempm_amount);
            model.m_amount = tempm_amount;
            var tempm_position = model.m_position;
            r += DeserializeMember(data, null, "m_position",ref tempm_position);
            model.m_position = tempm_position;
            var tempm_checkPositionX = model.m_checkPositionX;
            r += DeserializeMember(data, null, "m_checkPositionX",ref tempm_checkPositionX);
            model.m_checkPositionX = tempm_checkPositionX;
            var tempm_checkPositionY = model.m_checkPositionY;
            r += DeserializeMember(data, null, "m_checkPositionY",ref tempm_checkPositionY);
            model.m_checkPositionY = tempm_checkPositionY;
            var temp_node = model._node;
            r += DeserializeMember(data, null, "_node",ref temp_node);
            model._node = temp_node;
            var temp_isActive = model._isActive;
            r += DeserializeMember(data, null, "_isActive",ref temp_isActive);
            model._isActive = temp_isActive;
            var tempoverrideAgent = model.overrideAgent;
            r += DeserializeMember(data, null, "overrideAgent",ref tempoverrideAgent);
            model.overrideAgent = tempoverrideAgent;
            // r holds the combined outcome of all eight reads. No read returns early, so members
            // after a failed one are still read and assigned.
            return r;
        }

        /// <summary>
        /// Ignores both data and storageType and returns a fresh CountSpiceTask every time; member
        /// values arrive afterwards through DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new CountSpiceTask();
        }
    }

    /// <summary>
    /// Same pattern for CreateAndAddRuleChangeTask, which has the shortest member list in this
    /// file: m_target plus the three task members every converter here shares.
    /// </summary>
    public class CreateAndAddRuleChangeTask_DirectConverter : fsDirectConverter<CreateAndAddRuleChangeTask>, fsIAotConverter
    {
        private static CreateAndAddRuleChangeTask _defaultModel;

        /// <summary>
        /// Four entries; the only type-specific one, m_target, is stored as a BBParameter of
        /// RuleChangeLink.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new[] {new fsAotVersionInfo.Member() {MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<RuleChangeLink>"},new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        public CreateAndAddRuleChangeTask_DirectConverter()
        {
        }

        /// <summary>
        /// Built on first use and then shared by every instance of this converter, exactly as in
        /// the other converters.
        /// </summary>
        private static CreateAndAddRuleChangeTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new CreateAndAddRuleChangeTask();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes three keys: m_target, _isActive and overrideAgent. _node is read on the way back
        /// but never written here, so DoDeserialize finds it only in data that already holds a
        /// _node key.
        /// </summary>
        protected override fsResult DoSerialize(CreateAndAddRuleChangeTask model, Dictionary<string, fsData> serialized)
        {
            var r = fsResult.Success;
            // One default instance per call supplies the comparison value for all three members.
            var modelDefault = defaultModel;
            r += SerializeMember(serialized, null, "m_target", model.m_target, modelDefault.m_target);
            r += SerializeMember(serialized, null, "_isActive", model._isActive, modelDefault._isActive);
            r += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, modelDefault.overrideAgent);
            return r;
        }

        /// <summary>
        /// Four locals in the same order as _versionInfo. Each starts from the model, is passed by
        /// ref and is then assigned back, so the model keeps its prior value for any member the
        /// read leaves unchanged.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CreateAndAddRuleChangeTask model)
        {
            var r = fsResult.Success;
            var tempm_target = model.m_target;
            r += DeserializeMember(data, null, "m_target",ref tempm_target);
            model.m_target = tempm_target;
            var temp_node = model._node;
            r += DeserializeMember(data, null, "_node",ref temp_node);
            model._node = temp_node;
            var temp_isActive = model._isActive;
            r += DeserializeMember(data, null, "_isActive",ref temp_isActive);
            model._isActive = temp_isActive;
            var tempoverrideAgent = model.overrideAgent;
            r += DeserializeMember(data, null, "overrideAgent",ref tempoverrideAgent);
            model.overrideAgent = tempoverrideAgent;
            // Combined result of the four reads; a failed read does not undo members already
            // assigned.
            return r;
        }

        /// <summary>
        /// The incoming data plays no part in construction: the object is always a new
        /// CreateAndAddRuleChangeTask, filled afterwards by DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new CreateAndAddRuleChangeTask();
        }
    }

    /// <summary>
    /// Converter for CreateDisposableCard, whose members mix plain values with blackboard
    /// parameters.
    /// </summary>
    public class CreateDisposableCard_DirectConverter : fsDirectConverter<CreateDisposableCard>, fsIAotConverter
    {
        private static CreateDisposableCard _defaultModel;

        /// <summary>
        /// Eight entries. targetVariableName is a plain string. m_values is a List of
        /// BBParameter&lt;int&gt;, while m_bbCards is a single BBParameter wrapping a List of
        /// CardLink, so the list sits outside the parameter in one case and inside it in the other.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new[] {new fsAotVersionInfo.Member() {MemberName = "m_cardPrefab", JsonName = "m_cardPrefab", StorageType = "CardLink"},new fsAotVersionInfo.Member() {MemberName = "targetVariableName", JsonName = "targetVariableName", StorageType = "string"},new fsAotVersionInfo.Member() {MemberName = "m_values", JsonName = "m_values", StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.BBParameter<int>>"},new fsAotVersionInfo.Member() {MemberName = "m_bbCard", JsonName = "m_bbCard", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"},new fsAotVersionInfo.Member() {MemberName = "m_bbCards", JsonName = "m_bbCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        public CreateDisposableCard_DirectConverter()
        {
        }

        /// <summary>
        /// Lazily created shared instance, used only as the source of default values in
        /// DoSerialize.
        /// </summary>
        private static CreateDisposableCard defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new CreateDisposableCard();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes seven keys against eight entries in _versionInfo; the one left out is _node.
        /// Results are added into r one by one, with no early exit.
        /// </summary>
        protected override fsResult DoSerialize(CreateDisposableCard model, Dictionary<string, fsData> serialized)
        {
            var r = fsResult.Success;
            // Fetched once so every SerializeMember call below compares against the same object.
            var modelDefault = defaultModel;
            r += SerializeMember(serialized, null, "m_cardPrefab", model.m_cardPrefab, modelDefault.m_cardPrefab);
            r += SerializeMember(serialized, null, "targetVariableName", model.targetVariableName, modelDefault.targetVariableName);
            r += SerializeMember(serialized, null, "m_values", model.m_values, modelDefault.m_values);
            r += SerializeMember(serialized, null, "m_bbCard", model.m_bbCard, modelDefault.m_bbCard);
            r += SerializeMember(serialized, null, "m_bbCards", model.m_bbCards, modelDefault.m_bbCards);
            r += SerializeMember(serialized, null, "_isActive", model._isActive, modelDefault._isActive);
            r += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, modelDefault.overrideAgent);
            return r;
        }

        /// <summary>
        /// Reads all eight members through the seed, read-by-ref and write-back pattern, in
        /// _versionInfo order.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CreateDisposableCard model)
        {
            var r = fsResult.Success;
            var tempm_cardPrefab = model.m_cardPrefab;
            r += DeserializeMember(data, null, "m_cardPrefab",ref tempm_cardPrefab);
            model.m_cardPrefab = tempm_cardPrefab;
            var temptargetVariableName = model.targetVariableName;
            r += DeserializeMember(data, null, "targetVariableName",ref temptargetVariableName);
            model.targetVariableName = temptargetVariableName;
            // For the list-typed members, the write-back assigns whatever list object the local
            // refers to after the read, whether that is the model's original list or another one.
            var tempm_values = model.m_values;
            r += DeserializeMember(data, null, "m_values",ref tempm_values);
            model.m_values = tempm_values;
            var tempm_bbCard = model.m_bbCard;
            r += DeserializeMember(data, null, "m_bbCard",ref tempm_bbCard);
            model.m_bbCard = tempm_bbCard;
            var tempm_bbCards = model.m_bbCards;
            r += DeserializeMember(data, null, "m_bbCards",ref tempm_bbCards);
            model.m_bbCards = tempm_bbCards;
            // _node is read here like any other member, although DoSerialize never writes it.
            var temp_node = model._node;
            r += DeserializeMember(data, null, "_node",ref temp_node);
            model._node = temp_node;
            var temp_isActive = model._isActive;
            r += DeserializeMember(data, null, "_isActive",ref temp_isActive);
            model._isActive = temp_isActive;
            var tempoverrideAgent = model.overrideAgent;
            r += DeserializeMember(data, null, "overrideAgent",ref tempoverrideAgent);
            model.overrideAgent = tempoverrideAgent;
            // Combined outcome of all eight reads.
            return r;
        }

        /// <summary>
        /// Always returns a new CreateDisposableCard, built with its public constructor as
        /// IsConstructorPublic states.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new CreateDisposableCard();
        }
    }

    /// <summary>
    /// Converter for CreateSpiceTask; apart from the shared task members, its members are all
    /// blackboard parameters.
    /// </summary>
    public class CreateSpiceTask_DirectConverter : fsDirectConverter<CreateSpiceTask>, fsIAotConverter
    {
        private static CreateSpiceTask _defaultModel;

        /// <summary>
        /// Six entries. m_slot, m_rotation and m_target are BBParameters of MapLayoutSlot,
        /// Spice.Direction and SpiceLink respectively, followed by _node, _isActive and
        /// overrideAgent.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new[] {new fsAotVersionInfo.Member() {MemberName = "m_slot", JsonName = "m_slot", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>"},new fsAotVersionInfo.Member() {MemberName = "m_rotation", JsonName = "m_rotation", StorageType = "NodeCanvas.Framework.BBParameter<Spice.Direction>"},new fsAotVersionInfo.Member() {MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<SpiceLink>"},new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        public CreateSpiceTask_DirectConverter()
        {
        }

        /// <summary>
        /// Created on first access and then cached in the static field for all later calls.
        /// </summary>
        private static CreateSpiceTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new CreateSpiceTask();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes five of the six listed members; _node is the one not written. Each
        /// SerializeMember receives the live value and the matching field from defaultModel.
        /// </summary>
        protected override fsResult DoSerialize(CreateSpiceTask model, Dictionary<string, fsData> serialized)
        {
            var r = fsResult.Success;
            var modelDefault = defaultModel;
            r += SerializeMember(serialized, null, "m_slot", model.m_slot, modelDefault.m_slot);
            r += SerializeMember(serialized, null, "m_rotation", model.m_rotation, modelDefault.m_rotation);
            r += SerializeMember(serialized, null, "m_target", model.m_target, modelDefault.m_target);
            r += SerializeMember(serialized, null, "_isActive", model._isActive, modelDefault._isActive);
            r += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, modelDefault.overrideAgent);
            return r;
        }

        /// <summary>
        /// Reads all six members. The local-then-assign steps are kept per member, so each
        /// assignment back to the model happens right after its own read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CreateSpiceTask model)
        {
            var r = fsResult.Success;
            var tempm_slot = model.m_slot;
            r += DeserializeMember(data, null, "m_slot",ref tempm_slot);
            model.m_slot = tempm_slot;
            var tempm_rotation = model.m_rotation;
            r += DeserializeMember(data, null, "m_rotation",ref tempm_rotation);
            model.m_rotation = tempm_rotation;
            var tempm_target = model.m_target;
            r += DeserializeMember(data, null, "m_target",ref tempm_target);
            model.m_target = tempm_target;
            var temp_node = model._node;
            r += DeserializeMember(data, null, "_node",ref temp_node);
            model._node = temp_node;
            var temp_isActive = model._isActive;
            r += DeserializeMember(data, null, "_isActive",ref temp_isActive);
            model._isActive = temp_isActive;
            var tempoverrideAgent = model.overrideAgent;
            r += DeserializeMember(data, null, "overrideAgent",ref tempoverrideAgent);
            model.overrideAgent = tempoverrideAgent;
            // The summed fsResult reports every read, not just the last.
            return r;
        }

        /// <summary>
        /// The data and storageType arguments are not consulted; the result is always a new
        /// CreateSpiceTask.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new CreateSpiceTask();
        }
    }

    /// <summary>
    /// Converter for CreateTrialBossCardsTask, which has the longest member list in this file.
    /// </summary>
    public class CreateTrialBossCardsTask_DirectConverter : fsDirectConverter<CreateTrialBossCardsTask>, fsIAotConverter
    {
        private static CreateTrialBossCardsTask _defaultModel;

        /// <summary>
        /// Nine entries. m_faction, m_supportFaction and m_supportFactionOutput share the storage
        /// type BBParameter&lt;CreatureType&gt;, so only their keys tell them apart.
        /// m_bossCardTarget holds one CardLink and m_supportCardsTarget a List of CardLink.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new[] {new fsAotVersionInfo.Member() {MemberName = "m_faction", JsonName = "m_faction", StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>"},new fsAotVersionInfo.Member() {MemberName = "m_supportFaction", JsonName = "m_supportFaction", StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>"},new fsAotVersionInfo.Member() {MemberName = "m_difficulty", JsonName = "m_difficulty", StorageType = "NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member() {MemberName = "m_bossCardTarget", JsonName = "m_bossCardTarget", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"},new fsAotVersionInfo.Member() {MemberName = "m_supportCardsTarget", JsonName = "m_supportCardsTarget", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},new fsAotVersionInfo.Member() {MemberName = "m_supportFactionOutput", JsonName = "m_supportFactionOutput", StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>"},new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"},new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        public CreateTrialBossCardsTask_DirectConverter()
        {
        }

        /// <summary>
        /// Shared default instance, built on the first read and returned unchanged on each read
        /// after that.
        /// </summary>
        private static CreateTrialBossCardsTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new CreateTrialBossCardsTask();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes eight keys against nine entries in _versionInfo; as in every converter here,
        /// _node is the one left out. Swapping two of the three CreatureType keys would still
        /// compile, because they have the same type.
        /// </summary>
        protected override fsResult DoSerialize(CreateTrialBossCardsTask model, Dictionary<string, fsData> serialized)
        {
            var r = fsResult.Success;
            // A single default instance supplies the comparison value for all eight members.
            var modelDefault = defaultModel;
            r += SerializeMember(serialized, null, "m_faction", model.m_faction, modelDefault.m_faction);
            r += SerializeMember(serialized, null, "m_supportFaction", model.m_supportFaction, modelDefault.m_supportFaction);
            r += SerializeMember(serialized, null, "m_difficulty", model.m_difficulty, modelDefault.m_difficulty);
            r += SerializeMember(serialized, null, "m_bossCardTarget", model.m_bossCardTarget, modelDefault.m_bossCardTarget);
            r += SerializeMember(serialized, null, "m_supportCardsTarget", model.m_supportCardsTarget, modelDefault.m_supportCardsTarget);
            r += SerializeMember(serialized, null, "m_supportFactionOutput", model.m_supportFactionOutput, modelDefault.m_supportFactionOutput);
            r += SerializeMember(serialized, null, "_isActive", model._isActive, modelDefault._isActive);
            r += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, modelDefault.overrideAgent);
            return r;
        }

        /// <summary>
        /// Reads all nine members in _versionInfo order. A key missing from data affects only its
        /// own member; the rest are still read and assigned.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CreateTrialBossCardsTask model)
        {
            var r = fsResult.Success;
            // Seeded from the model so an unchanged local writes the model's existing value back.
            var tempm_faction = model.m_faction;
            r += DeserializeMember(data, null, "m_faction",ref tempm_faction);
            model.m_faction = tempm_faction;
            var tempm_supportFaction = model.m_supportFaction;
            r += DeserializeMember(data, null, "m_supportFaction",ref tempm_supportFaction);
            model.m_supportFaction = tempm_supportFaction;
            var tempm_difficulty = model.m_difficulty;
            r += DeserializeMember(data, null, "m_difficulty",ref tempm_difficulty);
            model.m_difficulty = tempm_difficulty;
            var tempm_bossCardTarget = model.m_bossCardTarget;
            r += DeserializeMember(data, null, "m_bossCardTarget",ref tempm_bossCardTarget);
            model.m_bossCardTarget = tempm_bossCardTarget;
            var tempm_supportCardsTarget = model.m_supportCardsTarget;
            r += DeserializeMember(data, null, "m_supportCardsTarget",ref tempm_supportCardsTarget);
            model.m_supportCardsTarget = tempm_supportCardsTarget;
            var tempm_supportFactionOutput = model.m_supportFactionOutput;
            r += DeserializeMember(data, null, "m_supportFactionOutput",ref tempm_supportFactionOutput);
            model.m_supportFactionOutput = tempm_supportFactionOutput;
            // _node is read as the seventh member, even though DoSerialize does not produce that
            // key.
            var temp_node = model._node;
            r += DeserializeMember(data, null, "_node",ref temp_node);
            model._node = temp_node;
            var temp_isActive = model._isActive;
            r += DeserializeMember(data, null, "_isActive",ref temp_isActive);
            model._isActive = temp_isActive;
            var tempoverrideAgent = model.overrideAgent;
            r += DeserializeMember(data, null, "overrideAgent",ref tempoverrideAgent);
            model.overrideAgent = tempoverrideAgent;
            // r carries the combined result of all nine reads back to the base converter.
            return r;
        }

        /// <summary>
        /// Returns a fresh CreateTrialBossCardsTask without looking at data or storageType;
        /// DoDeserialize fills its members afterwards.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new CreateTrialBossCardsTask();
        }
    }
}
