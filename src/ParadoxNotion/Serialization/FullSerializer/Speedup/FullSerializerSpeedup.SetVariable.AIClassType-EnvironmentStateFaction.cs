/*
 * Supplies FullSerializer direct converters for seven closed forms of NodeCanvas SetVariable, each
 * converting one element type by naming every member in code. The serializer calls CreateInstance
 * to get an empty object, and DoDeserialize then fills it from a dictionary of fsData keyed by
 * member name. DoSerialize goes the other way, writing members into such a dictionary. Each class
 * keeps one lazily built default instance in a static field, and SerializeMember receives that
 * instance's members next to the live values. VersionInfo exposes metadata naming the five
 * members, their JSON keys and storage type strings, and marks the constructor as public; the
 * classes differ only in the type argument.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converts SetVariable&lt;AIClassType&gt;; by implementing fsIAotConverter it also reports,
    /// through VersionInfo, the member layout its code was written against.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_AIClassType__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<AIClassType>>, fsIAotConverter {
        /// <summary>
        /// Backing field for defaultModel: null until the first serialize call, then one instance
        /// shared by every object of this converter class.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<AIClassType> _defaultModel;
        /// <summary>
        /// Lists five members: both BBParameter operands, _node, _isActive and overrideAgent. Each
        /// JsonName equals its MemberName, so these strings are the dictionary keys that
        /// DoSerialize and DoDeserialize use. IsConstructorPublic agrees with CreateInstance
        /// calling the public parameterless constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<AIClassType>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<AIClassType>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        /// <summary>
        /// Has an empty body; only the field initializer that builds _versionInfo runs when an
        /// instance is created.
        /// </summary>
        public NodeCanvas_Tasks_Actions_SetVariable_AIClassType__DirectConverter() {
        }

        /// <summary>
        /// Explicit interface implementation, so the metadata can be read only through an
        /// fsIAotConverter reference, not through the converter's own type.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Builds the reference instance on first access and returns that same object on every
        /// later access, so all serialize calls compare against one object.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<AIClassType> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<AIClassType>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes four members into the serialized dictionary under their JSON names. _node appears
        /// in the version info but is not written here. Each call receives both the live value and
        /// the value held by the default instance.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<AIClassType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            // Starts from Success and adds each member's result with +. Every member is therefore
            // attempted even after an earlier one reports a problem, and the returned result
            // carries all four outcomes.
            fsResult _ = fsResult.Success;
            // Reading the property once into a local means the null check, and any construction,
            // happen a single time per call instead of once per member.
            var defaultModelLocal = defaultModel;
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<AIClassType>>(serialized, null, "valueA", model.valueA, defaultModelLocal.valueA, false);
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<AIClassType>>(serialized, null, "valueB", model.valueB, defaultModelLocal.valueB, false);
            _ += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModelLocal._isActive, false);
            _ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModelLocal.overrideAgent, false);
            return _;
        }

        /// <summary>
        /// Reads all five members, including _node, into the model that CreateInstance or the
        /// caller supplied. The model is taken by ref because the base signature requires it, but
        /// it is never replaced; only its members are assigned.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<AIClassType> model) {
            fsResult _ = fsResult.Success;
            // The local starts as the model's current value and is passed by ref. Whatever
            // DeserializeMember leaves in it, either the prior value or one read from "valueA", is
            // stored back on the next line.
            NodeCanvas.Framework.BBParameter<AIClassType> valueAValue = model.valueA;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<AIClassType>>(data, null, "valueA", ref valueAValue);
            model.valueA = valueAValue;

            NodeCanvas.Framework.BBParameter<AIClassType> valueBValue = model.valueB;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<AIClassType>>(data, null, "valueB", ref valueBValue);
            model.valueB = valueBValue;

            // _node is read here although DoSerialize never writes it. A dictionary produced by
            // DoSerialize alone therefore has no "_node" entry, and the value the model keeps then
            // depends on how DeserializeMember handles a missing key.
            NodeCanvas.Framework.Node _nodeValue = model._node;
            _ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _nodeValue);
            model._node = _nodeValue;

            bool _isActiveValue = model._isActive;
            _ += this.DeserializeMember<bool>(data, null, "_isActive", ref _isActiveValue);
            model._isActive = _isActiveValue;

            NodeCanvas.Framework.Task.TaskAgent overrideAgentValue = model.overrideAgent;
            _ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgentValue);
            model.overrideAgent = overrideAgentValue;

            // Returns the sum of the five results. For example, if only the "overrideAgent" read
            // fails, the first four members have still been assigned, and the failure reaches the
            // caller through this value.
            return _;
        }

        /// <summary>
        /// Ignores both data and storageType and returns a fresh SetVariable&lt;AIClassType&gt;
        /// from its public constructor, which DoDeserialize then populates.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<AIClassType>();
        }
    }

    /// <summary>
    /// Same layout as the AIClassType converter, with CardLink as the type argument of SetVariable
    /// and of both BBParameter members.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_CardLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<CardLink>>, fsIAotConverter {
        /// <summary>
        /// Static in this class alone, so the CardLink default instance is never shared with
        /// converters for other element types.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<CardLink> _defaultModel;
        /// <summary>
        /// Storage types are given as strings (BBParameter&lt;CardLink&gt;, Node, bool, TaskAgent),
        /// not as Type objects.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        public NodeCanvas_Tasks_Actions_SetVariable_CardLink__DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Created lazily so that no SetVariable&lt;CardLink&gt; is built until the first serialize
        /// call through this converter.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<CardLink> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<CardLink>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Serializes valueA, valueB, _isActive and overrideAgent in that order. Nothing here is
        /// discovered automatically: adding a field to the model needs a call here, a block in
        /// DoDeserialize and an entry in _versionInfo.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<CardLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult _ = fsResult.Success;
            var defaultModelLocal = defaultModel;
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(serialized, null, "valueA", model.valueA, defaultModelLocal.valueA, false);
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(serialized, null, "valueB", model.valueB, defaultModelLocal.valueB, false);
            _ += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModelLocal._isActive, false);
            _ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModelLocal.overrideAgent, false);
            return _;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<CardLink> model) {
            fsResult _ = fsResult.Success;
            // Each of the five blocks below follows the same copy, read by ref, write back
            // pattern, so a member missing from data falls back to whatever DeserializeMember
            // leaves in the seeded local.
            NodeCanvas.Framework.BBParameter<CardLink> valueAValue = model.valueA;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(data, null, "valueA", ref valueAValue);
            model.valueA = valueAValue;

            NodeCanvas.Framework.BBParameter<CardLink> valueBValue = model.valueB;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(data, null, "valueB", ref valueBValue);
            model.valueB = valueBValue;

            // As in every converter in this namespace, _node is restored on read even though it is
            // not among the four members written on save.
            NodeCanvas.Framework.Node _nodeValue = model._node;
            _ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _nodeValue);
            model._node = _nodeValue;

            bool _isActiveValue = model._isActive;
            _ += this.DeserializeMember<bool>(data, null, "_isActive", ref _isActiveValue);
            model._isActive = _isActiveValue;

            NodeCanvas.Framework.Task.TaskAgent overrideAgentValue = model.overrideAgent;
            _ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgentValue);
            model.overrideAgent = overrideAgentValue;

            return _;
        }

        /// <summary>
        /// storageType is not consulted, so even when a derived type is requested the object
        /// created is exactly SetVariable&lt;CardLink&gt;.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<CardLink>();
        }
    }

    /// <summary>
    /// Converter for SetVariable&lt;CardType&gt;; its members, their keys and the order of the
    /// calls match the other converters here.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_CardType__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<CardType>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.SetVariable<CardType> _defaultModel;
        /// <summary>
        /// Keep these MemberName and JsonName strings in step with the literals in DoSerialize and
        /// DoDeserialize; the code repeats the keys rather than reading them from this table.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<CardType>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<CardType>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        public NodeCanvas_Tasks_Actions_SetVariable_CardType__DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Returns the same cached SetVariable&lt;CardType&gt; after the first call; it is never
        /// handed to callers, only read for its member values.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<CardType> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<CardType>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Each SerializeMember call pairs model's member with the cached default's member of the
        /// same name, for example model.valueA with defaultModelLocal.valueA.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<CardType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult _ = fsResult.Success;
            var defaultModelLocal = defaultModel;
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<CardType>>(serialized, null, "valueA", model.valueA, defaultModelLocal.valueA, false);
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<CardType>>(serialized, null, "valueB", model.valueB, defaultModelLocal.valueB, false);
            _ += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModelLocal._isActive, false);
            _ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModelLocal.overrideAgent, false);
            return _;
        }

        /// <summary>
        /// Populates a SetVariable&lt;CardType&gt; from data; every call's result joins the running
        /// total, so no member's outcome is dropped.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<CardType> model) {
            fsResult _ = fsResult.Success;
            NodeCanvas.Framework.BBParameter<CardType> valueAValue = model.valueA;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<CardType>>(data, null, "valueA", ref valueAValue);
            model.valueA = valueAValue;

            NodeCanvas.Framework.BBParameter<CardType> valueBValue = model.valueB;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<CardType>>(data, null, "valueB", ref valueBValue);
            model.valueB = valueBValue;

            NodeCanvas.Framework.Node _nodeValue = model._node;
            _ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _nodeValue);
            model._node = _nodeValue;

            // The bool is seeded with model._isActive, so the value already on the model is the
            // one written back unless DeserializeMember replaces it from the "_isActive" entry.
            bool _isActiveValue = model._isActive;
            _ += this.DeserializeMember<bool>(data, null, "_isActive", ref _isActiveValue);
            model._isActive = _isActiveValue;

            NodeCanvas.Framework.Task.TaskAgent overrideAgentValue = model.overrideAgent;
            _ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgentValue);
            model.overrideAgent = overrideAgentValue;

            return _;
        }

        /// <summary>
        /// Creates the empty CardType variant that the serializer hands to DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<CardType>();
        }
    }

    /// <summary>
    /// Converter for SetVariable&lt;ChanceType&gt;, identical in shape to the CardType converter
    /// above.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_ChanceType__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<ChanceType>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.SetVariable<ChanceType> _defaultModel;
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<ChanceType>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<ChanceType>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        public NodeCanvas_Tasks_Actions_SetVariable_ChanceType__DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// The first serialize call constructs the default; later calls in the same process reuse
        /// it.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<ChanceType> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<ChanceType>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Four SerializeMember calls, each adding to the result; with all four succeeding, the
        /// returned value is the initial Success.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<ChanceType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult _ = fsResult.Success;
            var defaultModelLocal = defaultModel;
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<ChanceType>>(serialized, null, "valueA", model.valueA, defaultModelLocal.valueA, false);
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<ChanceType>>(serialized, null, "valueB", model.valueB, defaultModelLocal.valueB, false);
            _ += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModelLocal._isActive, false);
            _ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModelLocal.overrideAgent, false);
            return _;
        }

        /// <summary>
        /// Deserializes five members in version-info order: valueA, valueB, _node, _isActive,
        /// overrideAgent.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<ChanceType> model) {
            fsResult _ = fsResult.Success;
            NodeCanvas.Framework.BBParameter<ChanceType> valueAValue = model.valueA;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<ChanceType>>(data, null, "valueA", ref valueAValue);
            model.valueA = valueAValue;

            NodeCanvas.Framework.BBParameter<ChanceType> valueBValue = model.valueB;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<ChanceType>>(data, null, "valueB", ref valueBValue);
            model.valueB = valueBValue;

            // The Node reference is read by ref and then assigned to model._node.
            NodeCanvas.Framework.Node _nodeValue = model._node;
            _ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _nodeValue);
            model._node = _nodeValue;

            bool _isActiveValue = model._isActive;
            _ += this.DeserializeMember<bool>(data, null, "_isActive", ref _isActiveValue);
            model._isActive = _isActiveValue;

            NodeCanvas.Framework.Task.TaskAgent overrideAgentValue = model.overrideAgent;
            _ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgentValue);
            model.overrideAgent = overrideAgentValue;

            return _;
        }

        /// <summary>
        /// Parameterless construction only; the incoming fsData is left entirely to DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<ChanceType>();
        }
    }

    /// <summary>
    /// Converter for SetVariable of the nested type ConditionTaskMonsterDeckData.DeckType. The
    /// class name uses underscores for the dots, while the storage type strings keep the dotted
    /// form.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_ConditionTaskMonsterDeckData_DeckType__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<ConditionTaskMonsterDeckData.DeckType>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.SetVariable<ConditionTaskMonsterDeckData.DeckType> _defaultModel;
        /// <summary>
        /// Version metadata for the DeckType variant: the same five members, with the nested type
        /// written out in each BBParameter storage string.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        public NodeCanvas_Tasks_Actions_SetVariable_ConditionTaskMonsterDeckData_DeckType__DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Lazily built reference instance of
        /// SetVariable&lt;ConditionTaskMonsterDeckData.DeckType&gt;.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<ConditionTaskMonsterDeckData.DeckType> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<ConditionTaskMonsterDeckData.DeckType>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes the two DeckType operands, then _isActive and overrideAgent, each next to the
        /// default instance's matching member.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<ConditionTaskMonsterDeckData.DeckType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult _ = fsResult.Success;
            var defaultModelLocal = defaultModel;
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType>>(serialized, null, "valueA", model.valueA, defaultModelLocal.valueA, false);
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType>>(serialized, null, "valueB", model.valueB, defaultModelLocal.valueB, false);
            _ += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModelLocal._isActive, false);
            _ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModelLocal.overrideAgent, false);
            return _;
        }

        /// <summary>
        /// Fills an existing DeckType variant member by member; the model reference itself stays
        /// the same object.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<ConditionTaskMonsterDeckData.DeckType> model) {
            fsResult _ = fsResult.Success;
            NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType> valueAValue = model.valueA;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType>>(data, null, "valueA", ref valueAValue);
            model.valueA = valueAValue;

            NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType> valueBValue = model.valueB;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType>>(data, null, "valueB", ref valueBValue);
            model.valueB = valueBValue;

            // Reads "_node", the one key this converter reads but does not write.
            NodeCanvas.Framework.Node _nodeValue = model._node;
            _ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _nodeValue);
            model._node = _nodeValue;

            bool _isActiveValue = model._isActive;
            _ += this.DeserializeMember<bool>(data, null, "_isActive", ref _isActiveValue);
            model._isActive = _isActiveValue;

            NodeCanvas.Framework.Task.TaskAgent overrideAgentValue = model.overrideAgent;
            _ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgentValue);
            model.overrideAgent = overrideAgentValue;

            return _;
        }

        /// <summary>
        /// Returns a new, unpopulated DeckType variant.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<ConditionTaskMonsterDeckData.DeckType>();
        }
    }

    /// <summary>
    /// Converter for SetVariable&lt;CreatureType&gt;, following the same serialize, deserialize and
    /// create pattern.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_CreatureType__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<CreatureType>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.SetVariable<CreatureType> _defaultModel;
        /// <summary>
        /// Metadata for the CreatureType variant, with the constructor flagged public to match
        /// CreateInstance.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        public NodeCanvas_Tasks_Actions_SetVariable_CreatureType__DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Built at most once per check of a null field and reused afterwards for every
        /// CreatureType serialization.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<CreatureType> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<CreatureType>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Serializes the four CreatureType members; the returned result aggregates all four calls.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<CreatureType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult _ = fsResult.Success;
            var defaultModelLocal = defaultModel;
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<CreatureType>>(serialized, null, "valueA", model.valueA, defaultModelLocal.valueA, false);
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<CreatureType>>(serialized, null, "valueB", model.valueB, defaultModelLocal.valueB, false);
            _ += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModelLocal._isActive, false);
            _ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModelLocal.overrideAgent, false);
            return _;
        }

        /// <summary>
        /// Deserializes five CreatureType members; as elsewhere, each local copy lets the member go
        /// through a by-ref call and then be assigned back.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<CreatureType> model) {
            fsResult _ = fsResult.Success;
            NodeCanvas.Framework.BBParameter<CreatureType> valueAValue = model.valueA;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<CreatureType>>(data, null, "valueA", ref valueAValue);
            model.valueA = valueAValue;

            NodeCanvas.Framework.BBParameter<CreatureType> valueBValue = model.valueB;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<CreatureType>>(data, null, "valueB", ref valueBValue);
            model.valueB = valueBValue;

            NodeCanvas.Framework.Node _nodeValue = model._node;
            _ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _nodeValue);
            model._node = _nodeValue;

            // Seeded with the model's current flag before the read.
            bool _isActiveValue = model._isActive;
            _ += this.DeserializeMember<bool>(data, null, "_isActive", ref _isActiveValue);
            model._isActive = _isActiveValue;

            NodeCanvas.Framework.Task.TaskAgent overrideAgentValue = model.overrideAgent;
            _ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgentValue);
            model.overrideAgent = overrideAgentValue;

            return _;
        }

        /// <summary>
        /// Returns a fresh CreatureType variant for DoDeserialize to fill.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<CreatureType>();
        }
    }

    /// <summary>
    /// Converter for SetVariable&lt;Fentera.EnvironmentalStates.EnvironmentStateFaction&gt;, the
    /// last of the seven, with the same member set as the others.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<Fentera.EnvironmentalStates.EnvironmentStateFaction>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.SetVariable<Fentera.EnvironmentalStates.EnvironmentStateFaction> _defaultModel;
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<Defiant.EnvironmentalStates.EnvironmentStateFaction>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<Defiant.EnvironmentalStates.EnvironmentStateFaction>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        public NodeCanvas_Tasks_Actions_SetVariable_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Cached default instance of the EnvironmentStateFaction variant, built on first use.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<Fentera.EnvironmentalStates.EnvironmentStateFaction> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<Fentera.EnvironmentalStates.EnvironmentStateFaction>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes valueA, valueB, _isActive and overrideAgent for the EnvironmentStateFaction
        /// variant, passing the default's member alongside each live value.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<Fentera.EnvironmentalStates.EnvironmentStateFaction> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult _ = fsResult.Success;
            var defaultModelLocal = defaultModel;
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction>>(serialized, null, "valueA", model.valueA, defaultModelLocal.valueA, false);
            _ += this.SerializeMember<NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction>>(serialized, null, "valueB", model.valueB, defaultModelLocal.valueB, false);
            _ += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModelLocal._isActive, false);
            _ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModelLocal.overrideAgent, false);
            return _;
        }

        /// <summary>
        /// Reads valueA, valueB, _node, _isActive and overrideAgent into the model and returns the
        /// combined result of all five reads.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<Fentera.EnvironmentalStates.EnvironmentStateFaction> model) {
            fsResult _ = fsResult.Success;
            NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction> valueAValue = model.valueA;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction>>(data, null, "valueA", ref valueAValue);
            model.valueA = valueAValue;

            NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction> valueBValue = model.valueB;
            _ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction>>(data, null, "valueB", ref valueBValue);
            model.valueB = valueBValue;

            NodeCanvas.Framework.Node _nodeValue = model._node;
            _ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _nodeValue);
            model._node = _nodeValue;

            bool _isActiveValue = model._isActive;
            _ += this.DeserializeMember<bool>(data, null, "_isActive", ref _isActiveValue);
            model._isActive = _isActiveValue;

            // overrideAgent is the last member read; its result is added before the total is
            // returned.
            NodeCanvas.Framework.Task.TaskAgent overrideAgentValue = model.overrideAgent;
            _ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgentValue);
            model.overrideAgent = overrideAgentValue;

            return _;
        }

        /// <summary>
        /// Ignores its arguments and returns a new EnvironmentStateFaction variant.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<Fentera.EnvironmentalStates.EnvironmentStateFaction>();
        }
    }
}
