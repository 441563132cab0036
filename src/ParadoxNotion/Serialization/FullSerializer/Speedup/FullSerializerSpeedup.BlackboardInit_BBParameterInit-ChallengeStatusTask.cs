/*
 * Reads and writes ten types to and from FullSerializer fsData dictionaries, with one direct
 * converter class per type that names each member explicitly. Every converter follows the same
 * pattern. An fsAotVersionInfo table records the members with their JSON keys and storage types. A
 * lazily built static default instance supplies a per-field default to SerializeMember.
 * DoSerialize writes each listed field except _node, and DoDeserialize reads every listed field
 * back into the instance that CreateInstance built with the parameterless constructor. The
 * converters share no state with one another, and the results of all member calls are summed into
 * one fsResult.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	using System;
	using System.Collections.Generic;
	using NodeCanvas.Framework;

	/// <summary>
	/// Converter for BlackboardInit.BBParameterInit. The generic base fsDirectConverter&lt;T&gt;
	/// hands DoSerialize and DoDeserialize a model already typed as BBParameterInit, and
	/// fsIAotConverter exposes the member table below.
	/// </summary>
	public class BlackboardInit_BBParameterInit_DirectConverter : fsDirectConverter<BlackboardInit.BBParameterInit>, fsIAotConverter
	{
        /// <summary>
        /// Backing field for defaultModel. It stays null until the first DoSerialize call, then
        /// holds one instance that every instance of this converter class shares, because the field
        /// is static.
        /// </summary>
        private static BlackboardInit.BBParameterInit _defaultModel;

        /// <summary>
        /// Member table reported through fsIAotConverter.VersionInfo. It lists the fields in the
        /// same order DoSerialize writes them, each JsonName equals its MemberName, and each
        /// StorageType is a type name string. IsConstructorPublic set to true agrees with
        /// CreateInstance calling the parameterless constructor directly from this class.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        { 
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member()
                {
                    // Renaming or retyping a field on BBParameterInit means this entry, the string
                    // keys in both Do methods and the casts in DoDeserialize all have to change
                    // together. DoDeserialize finds a value only by looking up these exact key
                    // strings in the data dictionary.
                    MemberName = "Parameter", 
                    JsonName = "Parameter", 
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Object>"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "Values", 
                    JsonName = "Values", 
                    StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.BBParameter>"
                }
                }
        };

        /// <summary>
        /// Explicit interface implementation, so VersionInfo is reachable only through an
        /// fsIAotConverter reference. It returns the same table object on every call.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		/// <summary>
		/// Lazily created template instance whose field values are passed to SerializeMember as
		/// each member's default. Those values are whatever the parameterless constructor and field
		/// initializers produce.
		/// </summary>
		private static BlackboardInit.BBParameterInit defaultModel
		{
			get
			{
				// The first access constructs the instance and later accesses reuse it, so the
				// constructor's work is not repeated on every serialization.
				if (_defaultModel == null)
				{
					_defaultModel = new BlackboardInit.BBParameterInit();
				}
				return _defaultModel;
			}
		}

            /// <summary>
            /// Writes each member under its JSON key into the serialized dictionary, passing both
            /// the live value and the default instance's value for that member. Null as the second
            /// argument leaves the choice of converter to the serializer's normal lookup for the
            /// member's type. The final false is passed the same way for every member.
            /// </summary>
            protected override fsResult DoSerialize(BlackboardInit.BBParameterInit model, Dictionary<string, fsData> serialized)
            {
                // Starts from success, and each += merges in one member call's result. The
                // returned result therefore fails if any member failed and keeps the messages of
                // all of them. For example, a failing Parameter followed by a successful Values
                // still returns a failure.
                var ___result = fsResult.Success;
                // Read once into a local so the lazy getter runs a single null check per call
                // rather than one per member.
                var ___model = defaultModel;
                ___result += SerializeMember(serialized, null, "Parameter", model.Parameter, ___model.Parameter, false);
                ___result += SerializeMember(serialized, null, "Values", model.Values, ___model.Values, false);
                return ___result;
            }

            /// <summary>
            /// Fills the existing model in place. For each member, the current field value is
            /// copied into a local and handed by ref to DeserializeMember, which may replace it
            /// from the data under the matching key. The local is then written back to the field.
            /// </summary>
            protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BlackboardInit.BBParameterInit model)
            {
                var ___result = fsResult.Success;
                // Seeding the local from the field means that whatever DeserializeMember leaves
                // unchanged keeps the value the instance already had, such as the one its
                // constructor set in CreateInstance.
                var Parameter = model.Parameter;
                ___result += DeserializeMember(data, null, "Parameter", ref Parameter);
                model.Parameter = (NodeCanvas.Framework.BBParameter<System.Object>)Parameter;
                var Values = model.Values;
                // Values is read regardless of how the Parameter read went. Any failure reported
                // for Parameter is merged into the result while this member is still restored.
                ___result += DeserializeMember(data, null, "Values", ref Values);
                model.Values = (List<NodeCanvas.Framework.BBParameter>)Values;
                return ___result;
            }

            /// <summary>
            /// Ignores both the data and the requested storage type and returns a fresh instance
            /// from the parameterless constructor, which DoDeserialize then populates. It never
            /// hands out the static default model, so deserializing cannot alter the defaults that
            /// later serialization passes to SerializeMember.
            /// </summary>
            public override object CreateInstance(fsData data, Type storageType) { return new BlackboardInit.BBParameterInit(); }
	}

	/// <summary>
	/// Converter for BlackboardPrimer, whose table has a single member. The list elements are of
	/// the BlackboardPrimer.Binding type that the next converter in this namespace handles.
	/// </summary>
	public class BlackboardPrimer_DirectConverter : fsDirectConverter<BlackboardPrimer>, fsIAotConverter
	{
        private static BlackboardPrimer _defaultModel;

        /// <summary>
        /// One-entry member table. StorageType names a list of BlackboardPrimer.Binding elements,
        /// matching the cast in DoDeserialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        { 
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member()
                {
                    MemberName = "m_bindings", 
                    JsonName = "m_bindings", 
                    StorageType = "System.Collections.Generic.List<BlackboardPrimer.Binding>"
                }
                }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static BlackboardPrimer defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new BlackboardPrimer();
				}
				return _defaultModel;
			}
		}

            protected override fsResult DoSerialize(BlackboardPrimer model, Dictionary<string, fsData> serialized)
            {
                var ___result = fsResult.Success;
                var ___model = defaultModel;
                // The whole list is one member. SerializeMember receives the list object itself,
                // and the default instance's list is passed alongside as its default.
                ___result += SerializeMember(serialized, null, "m_bindings", model.m_bindings, ___model.m_bindings, false);
                return ___result;
            }

            protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BlackboardPrimer model)
            {
                var ___result = fsResult.Success;
                // The local starts as the instance's current list. If DeserializeMember assigns a
                // different list through ref, the write-back replaces the field; otherwise the
                // original list object stays in place.
                var m_bindings = model.m_bindings;
                ___result += DeserializeMember(data, null, "m_bindings", ref m_bindings);
                model.m_bindings = (List<BlackboardPrimer.Binding>)m_bindings;
                return ___result;
            }

            /// <summary>
            /// Returns a bare BlackboardPrimer, so whatever its constructor assigns to m_bindings
            /// is what DoDeserialize starts from.
            /// </summary>
            public override object CreateInstance(fsData data, Type storageType) { return new BlackboardPrimer(); }
	}

	/// <summary>
	/// Converter for BlackboardPrimer.Binding, which pairs a string Name with a non-generic
	/// BBParameter.
	/// </summary>
	public class BlackboardPrimer_Binding_DirectConverter : fsDirectConverter<BlackboardPrimer.Binding>, fsIAotConverter
	{
        private static BlackboardPrimer.Binding _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        { 
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member()
                {
                    // Name is stored as string and BBParameter as the non-generic
                    // NodeCanvas.Framework.BBParameter. BBParameterInit above uses
                    // BBParameter<System.Object> for its Parameter member instead.
                    MemberName = "Name", 
                    JsonName = "Name", 
                    StorageType = "string"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "BBParameter", 
                    JsonName = "BBParameter", 
                    StorageType = "NodeCanvas.Framework.BBParameter"
                }
                }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static BlackboardPrimer.Binding defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new BlackboardPrimer.Binding();
				}
				return _defaultModel;
			}
		}

            protected override fsResult DoSerialize(BlackboardPrimer.Binding model, Dictionary<string, fsData> serialized)
            {
                var ___result = fsResult.Success;
                var ___model = defaultModel;
                // Name is written before BBParameter, the same order as in the member table and in
                // DoDeserialize.
                ___result += SerializeMember(serialized, null, "Name", model.Name, ___model.Name, false);
                ___result += SerializeMember(serialized, null, "BBParameter", model.BBParameter, ___model.BBParameter, false);
                return ___result;
            }

            protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BlackboardPrimer.Binding model)
            {
                var ___result = fsResult.Success;
                var Name = model.Name;
                ___result += DeserializeMember(data, null, "Name", ref Name);
                // System.String is the same type as the string alias in the member table, and a
                // null Name passes through the cast unchanged.
                model.Name = (System.String)Name;
                var BBParameter = model.BBParameter;
                ___result += DeserializeMember(data, null, "BBParameter", ref BBParameter);
                model.BBParameter = (NodeCanvas.Framework.BBParameter)BBParameter;
                return ___result;
            }

            /// <summary>
            /// Returns a new Binding whatever the incoming data holds, so each deserialized binding
            /// gets its own object.
            /// </summary>
            public override object CreateInstance(fsData data, Type storageType) { return new BlackboardPrimer.Binding(); }
	}

	/// <summary>
	/// Converter for BlockCampfireAccessTask. Its table lists the task's own m_mode plus _node,
	/// _isActive and overrideAgent, three members that appear in every converter here whose model
	/// type name ends in Task.
	/// </summary>
	public class BlockCampfireAccessTask_DirectConverter : fsDirectConverter<BlockCampfireAccessTask>, fsIAotConverter
	{
        private static BlockCampfireAccessTask _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        { 
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member()
                {
                    // m_mode's StorageType is the nested type BlockCampfireAccessTask.Mode, and
                    // DoDeserialize casts back to that same type.
                    MemberName = "m_mode", 
                    JsonName = "m_mode", 
                    StorageType = "BlockCampfireAccessTask.Mode"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_node", 
                    JsonName = "_node", 
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_isActive", 
                    JsonName = "_isActive", 
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "overrideAgent", 
                    JsonName = "overrideAgent", 
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
                }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static BlockCampfireAccessTask defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new BlockCampfireAccessTask();
				}
				return _defaultModel;
			}
		}

            /// <summary>
            /// Writes m_mode, _isActive and overrideAgent in table order but skips _node, so the
            /// serialized dictionary gets three keys for this task rather than four.
            /// </summary>
            protected override fsResult DoSerialize(BlockCampfireAccessTask model, Dictionary<string, fsData> serialized)
            {
                var ___result = fsResult.Success;
                var ___model = defaultModel;
                ___result += SerializeMember(serialized, null, "m_mode", model.m_mode, ___model.m_mode, false);
                ___result += SerializeMember(serialized, null, "_isActive", model._isActive, ___model._isActive, false);
                // overrideAgent goes through the serializer's normal lookup for Task.TaskAgent,
                // because the override converter argument is null.
                ___result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, ___model.overrideAgent, false);
                return ___result;
            }

            /// <summary>
            /// Reads all four table members in table order, including _node, and each read starts
            /// from the field's current value.
            /// </summary>
            protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BlockCampfireAccessTask model)
            {
                var ___result = fsResult.Success;
                var m_mode = model.m_mode;
                ___result += DeserializeMember(data, null, "m_mode", ref m_mode);
                model.m_mode = (BlockCampfireAccessTask.Mode)m_mode;
                // _node has a read here but no matching write in DoSerialize, so data produced by
                // DoSerialize alone carries no _node key.
                var _node = model._node;
                ___result += DeserializeMember(data, null, "_node", ref _node);
                model._node = (NodeCanvas.Framework.Node)_node;
                // _isActive goes through a local just like the reference-typed fields. The bool
                // keeps the instance's value unless DeserializeMember assigns a new one.
                var _isActive = model._isActive;
                ___result += DeserializeMember(data, null, "_isActive", ref _isActive);
                model._isActive = (System.Boolean)_isActive;
                var overrideAgent = model.overrideAgent;
                ___result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = (NodeCanvas.Framework.Task.TaskAgent)overrideAgent;
                return ___result;
            }

            /// <summary>
            /// Parameterless construction here matches IsConstructorPublic = true in the table
            /// above.
            /// </summary>
            public override object CreateInstance(fsData data, Type storageType) { return new BlockCampfireAccessTask(); }
	}

	/// <summary>
	/// Same four-member shape as the campfire converter, with m_category of type SelectionCategory
	/// as the task-specific field.
	/// </summary>
	public class BlockSelectionTask_DirectConverter : fsDirectConverter<BlockSelectionTask>, fsIAotConverter
	{
        private static BlockSelectionTask _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        { 
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member()
                {
                    MemberName = "m_category", 
                    JsonName = "m_category", 
                    StorageType = "SelectionCategory"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_node", 
                    JsonName = "_node", 
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_isActive", 
                    JsonName = "_isActive", 
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "overrideAgent", 
                    JsonName = "overrideAgent", 
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
                }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static BlockSelectionTask defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new BlockSelectionTask();
				}
				return _defaultModel;
			}
		}

            protected override fsResult DoSerialize(BlockSelectionTask model, Dictionary<string, fsData> serialized)
            {
                var ___result = fsResult.Success;
                var ___model = defaultModel;
                // m_category is written first, followed by the shared _isActive and overrideAgent.
                // _node is again left out of the written keys.
                ___result += SerializeMember(serialized, null, "m_category", model.m_category, ___model.m_category, false);
                ___result += SerializeMember(serialized, null, "_isActive", model._isActive, ___model._isActive, false);
                ___result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, ___model.overrideAgent, false);
                return ___result;
            }

            protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BlockSelectionTask model)
            {
                var ___result = fsResult.Success;
                var m_category = model.m_category;
                ___result += DeserializeMember(data, null, "m_category", ref m_category);
                // The value is cast back to SelectionCategory before being stored, matching the
                // StorageType in the member table.
                model.m_category = (SelectionCategory)m_category;
                // _node is read back at the same position it holds in the table, even though
                // DoSerialize does not write it.
                var _node = model._node;
                ___result += DeserializeMember(data, null, "_node", ref _node);
                model._node = (NodeCanvas.Framework.Node)_node;
                var _isActive = model._isActive;
                ___result += DeserializeMember(data, null, "_isActive", ref _isActive);
                model._isActive = (System.Boolean)_isActive;
                var overrideAgent = model.overrideAgent;
                ___result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = (NodeCanvas.Framework.Task.TaskAgent)overrideAgent;
                return ___result;
            }

            /// <summary>
            /// Returns a fresh BlockSelectionTask per call, so deserialized values never land in
            /// the static default model used during serialization.
            /// </summary>
            public override object CreateInstance(fsData data, Type storageType) { return new BlockSelectionTask(); }
	}

	/// <summary>
	/// Converter for BranchTask. Its table holds a ConditionTask and two ActionTask members ahead
	/// of the three shared task members, six entries in all.
	/// </summary>
	public class BranchTask_DirectConverter : fsDirectConverter<BranchTask>, fsIAotConverter
	{
        private static BranchTask _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        { 
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member()
                {
                    // The three task-valued members are declared with the base types ConditionTask
                    // and ActionTask. Which concrete task types appear in the data is left to the
                    // serializer that handles those members.
                    MemberName = "m_condition", 
                    JsonName = "m_condition", 
                    StorageType = "NodeCanvas.Framework.ConditionTask"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "m_trueAction", 
                    JsonName = "m_trueAction", 
                    StorageType = "NodeCanvas.Framework.ActionTask"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "m_falseAction", 
                    JsonName = "m_falseAction", 
                    StorageType = "NodeCanvas.Framework.ActionTask"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_node", 
                    JsonName = "_node", 
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_isActive", 
                    JsonName = "_isActive", 
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "overrideAgent", 
                    JsonName = "overrideAgent", 
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
                }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static BranchTask defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new BranchTask();
				}
				return _defaultModel;
			}
		}

            protected override fsResult DoSerialize(BranchTask model, Dictionary<string, fsData> serialized)
            {
                var ___result = fsResult.Success;
                var ___model = defaultModel;
                // Nested tasks pass through SerializeMember like any other value: the condition
                // first, then the true and false actions, then _isActive and overrideAgent.
                ___result += SerializeMember(serialized, null, "m_condition", model.m_condition, ___model.m_condition, false);
                ___result += SerializeMember(serialized, null, "m_trueAction", model.m_trueAction, ___model.m_trueAction, false);
                // m_falseAction follows m_trueAction. Both use the ActionTask storage type and
                // take the default instance's matching field as their default.
                ___result += SerializeMember(serialized, null, "m_falseAction", model.m_falseAction, ___model.m_falseAction, false);
                ___result += SerializeMember(serialized, null, "_isActive", model._isActive, ___model._isActive, false);
                ___result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, ___model.overrideAgent, false);
                return ___result;
            }

            /// <summary>
            /// Reads six members in table order. A failure on m_condition, for instance, is merged
            /// into the result while both actions and the shared members are still read.
            /// </summary>
            protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BranchTask model)
            {
                var ___result = fsResult.Success;
                // If DeserializeMember leaves this local unchanged, the condition the instance
                // already held stays in place, because the local started from it.
                var m_condition = model.m_condition;
                ___result += DeserializeMember(data, null, "m_condition", ref m_condition);
                model.m_condition = (NodeCanvas.Framework.ConditionTask)m_condition;
                var m_trueAction = model.m_trueAction;
                ___result += DeserializeMember(data, null, "m_trueAction", ref m_trueAction);
                model.m_trueAction = (NodeCanvas.Framework.ActionTask)m_trueAction;
                var m_falseAction = model.m_falseAction;
                ___result += DeserializeMember(data, null, "m_falseAction", ref m_falseAction);
                model.m_falseAction = (NodeCanvas.Framework.ActionTask)m_falseAction;
                // As in the other task converters, _node is read here although DoSerialize writes
                // no such key.
                var _node = model._node;
                ___result += DeserializeMember(data, null, "_node", ref _node);
                model._node = (NodeCanvas.Framework.Node)_node;
                var _isActive = model._isActive;
                ___result += DeserializeMember(data, null, "_isActive", ref _isActive);
                model._isActive = (System.Boolean)_isActive;
                var overrideAgent = model.overrideAgent;
                ___result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = (NodeCanvas.Framework.Task.TaskAgent)overrideAgent;
                return ___result;
            }

            /// <summary>
            /// Returns a new BranchTask each time. Its nested task fields start as the constructor
            /// leaves them and are then filled from the data.
            /// </summary>
            public override object CreateInstance(fsData data, Type storageType) { return new BranchTask(); }
	}

	/// <summary>
	/// Converter for CardMarkLink, a plain pair of string members with no task fields.
	/// </summary>
	public class CardMarkLink_DirectConverter : fsDirectConverter<CardMarkLink>, fsIAotConverter
	{
        private static CardMarkLink _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        { 
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member()
                {
                    // Both members are strings, and like every entry in this file, m_id and
                    // m_assetGuid use their field names as JSON keys.
                    MemberName = "m_id", 
                    JsonName = "m_id", 
                    StorageType = "string"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "m_assetGuid", 
                    JsonName = "m_assetGuid", 
                    StorageType = "string"
                }
                }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static CardMarkLink defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new CardMarkLink();
				}
				return _defaultModel;
			}
		}

            protected override fsResult DoSerialize(CardMarkLink model, Dictionary<string, fsData> serialized)
            {
                var ___result = fsResult.Success;
                var ___model = defaultModel;
                // Each string is passed together with the default instance's string for the same
                // member.
                ___result += SerializeMember(serialized, null, "m_id", model.m_id, ___model.m_id, false);
                ___result += SerializeMember(serialized, null, "m_assetGuid", model.m_assetGuid, ___model.m_assetGuid, false);
                return ___result;
            }

            protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CardMarkLink model)
            {
                var ___result = fsResult.Success;
                // m_id is read before m_assetGuid. The reads are independent, so a failure on one
                // still lets the other be restored.
                var m_id = model.m_id;
                ___result += DeserializeMember(data, null, "m_id", ref m_id);
                model.m_id = (System.String)m_id;
                var m_assetGuid = model.m_assetGuid;
                ___result += DeserializeMember(data, null, "m_assetGuid", ref m_assetGuid);
                model.m_assetGuid = (System.String)m_assetGuid;
                return ___result;
            }

            /// <summary>
            /// Returns a fresh CardMarkLink, whose constructor values for both strings stand until
            /// DoDeserialize replaces them.
            /// </summary>
            public override object CreateInstance(fsData data, Type storageType) { return new CardMarkLink(); }
	}

	/// <summary>
	/// Converter for CardShuffleCountTask. Its member table and method bodies match the
	/// CardShuffleDifficultyTask converter that follows member for member.
	/// </summary>
	public class CardShuffleCountTask_DirectConverter : fsDirectConverter<CardShuffleCountTask>, fsIAotConverter
	{
        private static CardShuffleCountTask _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        { 
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member()
                {
                    // The table spells m_amount's type as BBParameter<int>, and DoDeserialize
                    // casts to BBParameter<System.Int32>. Both spellings name the same type.
                    MemberName = "m_amount", 
                    JsonName = "m_amount", 
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_node", 
                    JsonName = "_node", 
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_isActive", 
                    JsonName = "_isActive", 
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "overrideAgent", 
                    JsonName = "overrideAgent", 
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
                }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static CardShuffleCountTask defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new CardShuffleCountTask();
				}
				return _defaultModel;
			}
		}

            protected override fsResult DoSerialize(CardShuffleCountTask model, Dictionary<string, fsData> serialized)
            {
                var ___result = fsResult.Success;
                var ___model = defaultModel;
                // m_amount is handed to SerializeMember as the whole BBParameter object, not as
                // its int value.
                ___result += SerializeMember(serialized, null, "m_amount", model.m_amount, ___model.m_amount, false);
                ___result += SerializeMember(serialized, null, "_isActive", model._isActive, ___model._isActive, false);
                ___result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, ___model.overrideAgent, false);
                return ___result;
            }

            protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CardShuffleCountTask model)
            {
                var ___result = fsResult.Success;
                var m_amount = model.m_amount;
                // The existing BBParameter object on the instance seeds the local, so it survives
                // unless DeserializeMember assigns a different one.
                ___result += DeserializeMember(data, null, "m_amount", ref m_amount);
                model.m_amount = (NodeCanvas.Framework.BBParameter<System.Int32>)m_amount;
                // _node is read even though DoSerialize above writes only m_amount, _isActive and
                // overrideAgent.
                var _node = model._node;
                ___result += DeserializeMember(data, null, "_node", ref _node);
                model._node = (NodeCanvas.Framework.Node)_node;
                var _isActive = model._isActive;
                ___result += DeserializeMember(data, null, "_isActive", ref _isActive);
                model._isActive = (System.Boolean)_isActive;
                var overrideAgent = model.overrideAgent;
                ___result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = (NodeCanvas.Framework.Task.TaskAgent)overrideAgent;
                return ___result;
            }

            /// <summary>
            /// Returns a new CardShuffleCountTask regardless of the storage type requested.
            /// </summary>
            public override object CreateInstance(fsData data, Type storageType) { return new CardShuffleCountTask(); }
	}

	/// <summary>
	/// Converter for CardShuffleDifficultyTask. It differs from the count converter above only in
	/// the model type it names.
	/// </summary>
	public class CardShuffleDifficultyTask_DirectConverter : fsDirectConverter<CardShuffleDifficultyTask>, fsIAotConverter
	{
        private static CardShuffleDifficultyTask _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        { 
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member()
                {
                    // Same m_amount entry as in the count converter, stored as a BBParameter of
                    // int under the key m_amount.
                    MemberName = "m_amount", 
                    JsonName = "m_amount", 
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_node", 
                    JsonName = "_node", 
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_isActive", 
                    JsonName = "_isActive", 
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "overrideAgent", 
                    JsonName = "overrideAgent", 
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
                }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static CardShuffleDifficultyTask defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new CardShuffleDifficultyTask();
				}
				return _defaultModel;
			}
		}

            protected override fsResult DoSerialize(CardShuffleDifficultyTask model, Dictionary<string, fsData> serialized)
            {
                var ___result = fsResult.Success;
                var ___model = defaultModel;
                // Three keys are written, m_amount, _isActive and overrideAgent, each against the
                // default instance's matching field.
                ___result += SerializeMember(serialized, null, "m_amount", model.m_amount, ___model.m_amount, false);
                ___result += SerializeMember(serialized, null, "_isActive", model._isActive, ___model._isActive, false);
                ___result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, ___model.overrideAgent, false);
                return ___result;
            }

            protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CardShuffleDifficultyTask model)
            {
                var ___result = fsResult.Success;
                var m_amount = model.m_amount;
                // The read order follows the table, m_amount then _node, _isActive and
                // overrideAgent, and each result is merged into the returned fsResult.
                ___result += DeserializeMember(data, null, "m_amount", ref m_amount);
                model.m_amount = (NodeCanvas.Framework.BBParameter<System.Int32>)m_amount;
                var _node = model._node;
                ___result += DeserializeMember(data, null, "_node", ref _node);
                model._node = (NodeCanvas.Framework.Node)_node;
                var _isActive = model._isActive;
                ___result += DeserializeMember(data, null, "_isActive", ref _isActive);
                model._isActive = (System.Boolean)_isActive;
                var overrideAgent = model.overrideAgent;
                ___result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = (NodeCanvas.Framework.Task.TaskAgent)overrideAgent;
                return ___result;
            }

            /// <summary>
            /// Returns a fresh CardShuffleDifficultyTask that DoDeserialize then fills in place.
            /// </summary>
            public override object CreateInstance(fsData data, Type storageType) { return new CardShuffleDifficultyTask(); }
	}

	/// <summary>
	/// Converter for ChallengeStatusTask. It has six members, as many as BranchTask: a
	/// Challenge.StatusType and two StringLink members ahead of the three shared task members.
	/// </summary>
	public class ChallengeStatusTask_DirectConverter : fsDirectConverter<ChallengeStatusTask>, fsIAotConverter
	{
        private static ChallengeStatusTask _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        { 
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member()
                {
                    // m_failureTitle and m_failureSubtitle share the StringLink storage type but
                    // have separate keys, so either can be restored without the other.
                    MemberName = "m_statusType", 
                    JsonName = "m_statusType", 
                    StorageType = "Challenge.StatusType"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "m_failureTitle", 
                    JsonName = "m_failureTitle", 
                    StorageType = "StringLink"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "m_failureSubtitle", 
                    JsonName = "m_failureSubtitle", 
                    StorageType = "StringLink"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_node", 
                    JsonName = "_node", 
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "_isActive", 
                    JsonName = "_isActive", 
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member()
                {
                    MemberName = "overrideAgent", 
                    JsonName = "overrideAgent", 
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
                }
        };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static ChallengeStatusTask defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new ChallengeStatusTask();
				}
				return _defaultModel;
			}
		}

            protected override fsResult DoSerialize(ChallengeStatusTask model, Dictionary<string, fsData> serialized)
            {
                var ___result = fsResult.Success;
                var ___model = defaultModel;
                ___result += SerializeMember(serialized, null, "m_statusType", model.m_statusType, ___model.m_statusType, false);
                // The two StringLink members are written one after the other, title before
                // subtitle, each against the default instance's matching field.
                ___result += SerializeMember(serialized, null, "m_failureTitle", model.m_failureTitle, ___model.m_failureTitle, false);
                ___result += SerializeMember(serialized, null, "m_failureSubtitle", model.m_failureSubtitle, ___model.m_failureSubtitle, false);
                ___result += SerializeMember(serialized, null, "_isActive", model._isActive, ___model._isActive, false);
                ___result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, ___model.overrideAgent, false);
                return ___result;
            }

            protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ChallengeStatusTask model)
            {
                var ___result = fsResult.Success;
                var m_statusType = model.m_statusType;
                ___result += DeserializeMember(data, null, "m_statusType", ref m_statusType);
                // The status is cast back to Challenge.StatusType, the StorageType named in the
                // table.
                model.m_statusType = (Challenge.StatusType)m_statusType;
                var m_failureTitle = model.m_failureTitle;
                ___result += DeserializeMember(data, null, "m_failureTitle", ref m_failureTitle);
                model.m_failureTitle = (StringLink)m_failureTitle;
                var m_failureSubtitle = model.m_failureSubtitle;
                ___result += DeserializeMember(data, null, "m_failureSubtitle", ref m_failureSubtitle);
                model.m_failureSubtitle = (StringLink)m_failureSubtitle;
                // _node is read after the StringLink members, the same position it holds in the
                // member table.
                var _node = model._node;
                ___result += DeserializeMember(data, null, "_node", ref _node);
                model._node = (NodeCanvas.Framework.Node)_node;
                var _isActive = model._isActive;
                ___result += DeserializeMember(data, null, "_isActive", ref _isActive);
                model._isActive = (System.Boolean)_isActive;
                var overrideAgent = model.overrideAgent;
                ___result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = (NodeCanvas.Framework.Task.TaskAgent)overrideAgent;
                return ___result;
            }

            /// <summary>
            /// Returns a new ChallengeStatusTask regardless of the data. The static default model
            /// is never handed out here, so deserializing cannot change the defaults that later
            /// serialization uses.
            /// </summary>
            public override object CreateInstance(fsData data, Type storageType) { return new ChallengeStatusTask(); }
	}
}
