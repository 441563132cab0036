/*
 * Converts eight condition-task types to and from FullSerializer's keyed fsData dictionaries, with
 * one hand-written converter per type, all built to the same pattern. For each type,
 * CreateInstance builds an empty object and DoDeserialize then fills it member by member from the
 * dictionary. DoSerialize writes members out, passing each value alongside the matching field of a
 * lazily built default instance owned by that converter class. Every converter also lists the
 * members it handles in an fsAotVersionInfo, whose JSON keys equal the field names, and exposes it
 * through the explicit fsIAotConverter.VersionInfo property. In every class _node is read by
 * DoDeserialize but has no SerializeMember call in DoSerialize, so the member lists, key strings
 * and model fields must be changed together.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {

	/// <summary>
	/// Handles ConditionTaskBBCardValue, whose only member of its own here is the int blackboard
	/// parameter m_cardValue; the other four entries (_invert, _node, _isActive, overrideAgent)
	/// recur in every converter in this namespace.
	/// </summary>
	public class ConditionTaskBBCardValue_DirectConverter : fsDirectConverter<ConditionTaskBBCardValue>, fsIAotConverter {

		/// <summary>
		/// Explicit interface implementation, so the version info can be reached only through an
		/// fsIAotConverter reference, not as a public member of the converter.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		/// <summary>
		/// Backing field for defaultModel; stays null until defaultModel is first read, which in
		/// this class happens only in DoSerialize, and from then on holds one instance shared by
		/// every instance of this converter.
		/// </summary>
		static ConditionTaskBBCardValue _defaultModel;
		/// <summary>
		/// Built once with the public parameterless constructor and reused afterwards, so its
		/// fields hold what a freshly constructed ConditionTaskBBCardValue holds; nothing in this
		/// class writes to it.
		/// </summary>
		static ConditionTaskBBCardValue defaultModel { get { if ( _defaultModel == null ) {_defaultModel = new ConditionTaskBBCardValue();} return _defaultModel; } }

		/// <summary>
		/// Lists the five members in the order DoDeserialize reads them: own member first, then
		/// _invert, _node, _isActive, overrideAgent. IsConstructorPublic agrees with CreateInstance
		/// calling the public constructor, and MemberName equals JsonName, so dictionary keys are
		/// the raw field names.
		/// </summary>
		fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new [] {
				new fsAotVersionInfo.Member() {MemberName = "m_cardValue", JsonName = "m_cardValue", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, 
				new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, 
				new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}, 
			}
		};

		/// <summary>
		/// Writes four entries: m_cardValue, _invert, _isActive and overrideAgent. _node is in the
		/// version info and is read back by DoDeserialize, but a dictionary filled here gets no
		/// _node key from this method.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskBBCardValue model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			// The local shadows the static property's name; each SerializeMember call below
			// receives the default instance's value of the same field next to the model's value.
			var defaultModel = ConditionTaskBBCardValue_DirectConverter.defaultModel;

			// Each += folds one member's outcome into result; there is no early return, so every
			// later member is still attempted after an earlier one reports a failure.
			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_cardValue", model.m_cardValue, defaultModel.m_cardValue, false);
			result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultModel._invert, false);
			result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);

			// The combined result carries the outcomes of all four member writes.
			return result;
		}
		
		/// <summary>
		/// Fills an existing model, normally the one CreateInstance returned, reading five keys
		/// including _node. Each member passes through a typed local before being assigned to the
		/// model field.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskBBCardValue model) {
			var result = fsResult.Success;

			NodeCanvas.Framework.BBParameter<int> m_cardValue_temp = model.m_cardValue;
			// Key strings must match the JsonName values in _versionInfo and the keys DoSerialize
			// writes, or the member is looked up under the wrong name.
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_cardValue", out m_cardValue_temp);
			model.m_cardValue = m_cardValue_temp;
			bool _invert_temp = model._invert;
			result += this.DeserializeMember<bool>(data, null, "_invert", out _invert_temp);
			model._invert = _invert_temp;
			NodeCanvas.Framework.Node _node_temp = model._node;
			result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out _node_temp);
			model._node = _node_temp;
			bool _isActive_temp = model._isActive;
			result += this.DeserializeMember<bool>(data, null, "_isActive", out _isActive_temp);
			model._isActive = _isActive_temp;
			NodeCanvas.Framework.Task.TaskAgent overrideAgent_temp = model.overrideAgent;
			result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out overrideAgent_temp);
			model.overrideAgent = overrideAgent_temp;

			// As in DoSerialize, all five reads are attempted and their outcomes merged, even if
			// an earlier read failed.
			return result;
		}
		
		/// <summary>
		/// Ignores both data and storageType and always returns a fresh ConditionTaskBBCardValue;
		/// its field values come from the DoDeserialize pass that fills it afterwards.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskBBCardValue();
		}
	}

	/// <summary>
	/// Same pattern for ConditionTaskCanRevealMap, which adds a bool blackboard parameter
	/// m_checkPath and a ConditionTask held in m_condition, six members in all.
	/// </summary>
	public class ConditionTaskCanRevealMap_DirectConverter : fsDirectConverter<ConditionTaskCanRevealMap>, fsIAotConverter {

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		static ConditionTaskCanRevealMap _defaultModel;
		/// <summary>
		/// Default instance for this converter class only; each converter class has its own static
		/// pair, so defaults of different task types never mix.
		/// </summary>
		static ConditionTaskCanRevealMap defaultModel { get { if ( _defaultModel == null ) {_defaultModel = new ConditionTaskCanRevealMap();} return _defaultModel; } }

		/// <summary>
		/// m_condition is declared with storage type NodeCanvas.Framework.ConditionTask, the base
		/// type, rather than any concrete condition class.
		/// </summary>
		fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new [] {
				new fsAotVersionInfo.Member() {MemberName = "m_checkPath", JsonName = "m_checkPath", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, 
				new fsAotVersionInfo.Member() {MemberName = "m_condition", JsonName = "m_condition", StorageType = "NodeCanvas.Framework.ConditionTask"}, 
				new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, 
				new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}, 
			}
		};

		/// <summary>
		/// Writes five entries, the two own members first and then _invert, _isActive and
		/// overrideAgent; _node again has no SerializeMember call.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskCanRevealMap model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			var defaultModel = ConditionTaskCanRevealMap_DirectConverter.defaultModel;

			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_checkPath", model.m_checkPath, defaultModel.m_checkPath, false);
			// The nested condition is handed to SerializeMember as a single member value; its own
			// fields are not expanded by this converter.
			result += this.SerializeMember<NodeCanvas.Framework.ConditionTask>(serialized, null, "m_condition", model.m_condition, defaultModel.m_condition, false);
			result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultModel._invert, false);
			result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);

			return result;
		}
		
		/// <summary>
		/// Reads six keys in version-info order: m_checkPath, m_condition, then the four shared
		/// members including _node.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskCanRevealMap model) {
			var result = fsResult.Success;

			NodeCanvas.Framework.BBParameter<bool> m_checkPath_temp = model.m_checkPath;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_checkPath", out m_checkPath_temp);
			model.m_checkPath = m_checkPath_temp;
			NodeCanvas.Framework.ConditionTask m_condition_temp = model.m_condition;
			result += this.DeserializeMember<NodeCanvas.Framework.ConditionTask>(data, null, "m_condition", out m_condition_temp);
			// The condition read from data replaces the model's reference outright rather than
			// being merged into an existing object.
			model.m_condition = m_condition_temp;
			bool _invert_temp = model._invert;
			result += this.DeserializeMember<bool>(data, null, "_invert", out _invert_temp);
			model._invert = _invert_temp;
			NodeCanvas.Framework.Node _node_temp = model._node;
			result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out _node_temp);
			model._node = _node_temp;
			bool _isActive_temp = model._isActive;
			result += this.DeserializeMember<bool>(data, null, "_isActive", out _isActive_temp);
			model._isActive = _isActive_temp;
			NodeCanvas.Framework.Task.TaskAgent overrideAgent_temp = model.overrideAgent;
			result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out overrideAgent_temp);
			model.overrideAgent = overrideAgent_temp;

			return result;
		}
		
		/// <summary>
		/// Returns a new ConditionTaskCanRevealMap whatever the incoming data; population happens
		/// in DoDeserialize.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskCanRevealMap();
		}
	}

	/// <summary>
	/// Converter for ConditionTaskCardAIClass; its own member m_class is a blackboard parameter
	/// over AIClassType, and the rest match the other converters.
	/// </summary>
	public class ConditionTaskCardAIClass_DirectConverter : fsDirectConverter<ConditionTaskCardAIClass>, fsIAotConverter {

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		static ConditionTaskCardAIClass _defaultModel;
		/// <summary>
		/// Lazily created default, read only in DoSerialize and shared across instances of this
		/// converter.
		/// </summary>
		static ConditionTaskCardAIClass defaultModel { get { if ( _defaultModel == null ) {_defaultModel = new ConditionTaskCardAIClass();} return _defaultModel; } }

		/// <summary>
		/// Five members, listed own member first and then the four shared ones, the same order
		/// every converter in this namespace uses.
		/// </summary>
		fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new [] {
				new fsAotVersionInfo.Member() {MemberName = "m_class", JsonName = "m_class", StorageType = "NodeCanvas.Framework.BBParameter<AIClassType>"}, 
				new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, 
				new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}, 
			}
		};

		/// <summary>
		/// Writes m_class, _invert, _isActive and overrideAgent, each next to the default
		/// instance's matching field.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskCardAIClass model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			var defaultModel = ConditionTaskCardAIClass_DirectConverter.defaultModel;

			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<AIClassType>>(serialized, null, "m_class", model.m_class, defaultModel.m_class, false);
			result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultModel._invert, false);
			result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);

			return result;
		}
		
		/// <summary>
		/// Mirrors DoSerialize but also reads _node, so four writes correspond to five reads.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskCardAIClass model) {
			var result = fsResult.Success;

			NodeCanvas.Framework.BBParameter<AIClassType> m_class_temp = model.m_class;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<AIClassType>>(data, null, "m_class", out m_class_temp);
			model.m_class = m_class_temp;
			bool _invert_temp = model._invert;
			result += this.DeserializeMember<bool>(data, null, "_invert", out _invert_temp);
			model._invert = _invert_temp;
			NodeCanvas.Framework.Node _node_temp = model._node;
			result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out _node_temp);
			model._node = _node_temp;
			bool _isActive_temp = model._isActive;
			result += this.DeserializeMember<bool>(data, null, "_isActive", out _isActive_temp);
			model._isActive = _isActive_temp;
			NodeCanvas.Framework.Task.TaskAgent overrideAgent_temp = model.overrideAgent;
			result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out overrideAgent_temp);
			model.overrideAgent = overrideAgent_temp;

			return result;
		}
		
		/// <summary>
		/// Always a new ConditionTaskCardAIClass; the arguments are not consulted.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskCardAIClass();
		}
	}

	/// <summary>
	/// Converter for ConditionTaskCardChanceType; its own member m_chanceType is a blackboard
	/// parameter over ChanceType.
	/// </summary>
	public class ConditionTaskCardChanceType_DirectConverter : fsDirectConverter<ConditionTaskCardChanceType>, fsIAotConverter {

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		static ConditionTaskCardChanceType _defaultModel;
		/// <summary>
		/// One default instance per converter class, created on first read and kept for every later
		/// DoSerialize call.
		/// </summary>
		static ConditionTaskCardChanceType defaultModel { get { if ( _defaultModel == null ) {_defaultModel = new ConditionTaskCardChanceType();} return _defaultModel; } }

		/// <summary>
		/// Five members; the storage type strings are the same field types that DoSerialize and
		/// DoDeserialize use as generic arguments.
		/// </summary>
		fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new [] {
				new fsAotVersionInfo.Member() {MemberName = "m_chanceType", JsonName = "m_chanceType", StorageType = "NodeCanvas.Framework.BBParameter<ChanceType>"}, 
				new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, 
				new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}, 
			}
		};

		/// <summary>
		/// Writes four entries, m_chanceType first; _node is left out as in every DoSerialize here.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskCardChanceType model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			var defaultModel = ConditionTaskCardChanceType_DirectConverter.defaultModel;

			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<ChanceType>>(serialized, null, "m_chanceType", model.m_chanceType, defaultModel.m_chanceType, false);
			result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultModel._invert, false);
			result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);

			return result;
		}
		
		/// <summary>
		/// Reads m_chanceType, _invert, _node, _isActive and overrideAgent, accumulating every
		/// outcome into one result.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskCardChanceType model) {
			var result = fsResult.Success;

			NodeCanvas.Framework.BBParameter<ChanceType> m_chanceType_temp = model.m_chanceType;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<ChanceType>>(data, null, "m_chanceType", out m_chanceType_temp);
			model.m_chanceType = m_chanceType_temp;
			bool _invert_temp = model._invert;
			result += this.DeserializeMember<bool>(data, null, "_invert", out _invert_temp);
			model._invert = _invert_temp;
			NodeCanvas.Framework.Node _node_temp = model._node;
			result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out _node_temp);
			model._node = _node_temp;
			bool _isActive_temp = model._isActive;
			result += this.DeserializeMember<bool>(data, null, "_isActive", out _isActive_temp);
			model._isActive = _isActive_temp;
			NodeCanvas.Framework.Task.TaskAgent overrideAgent_temp = model.overrideAgent;
			result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out overrideAgent_temp);
			model.overrideAgent = overrideAgent_temp;

			return result;
		}
		
		/// <summary>
		/// Returns a fresh ConditionTaskCardChanceType for DoDeserialize to fill.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskCardChanceType();
		}
	}

	/// <summary>
	/// Converter for ConditionTaskCardCompanion, the largest in this file: five members of its own
	/// plus the four shared ones.
	/// </summary>
	public class ConditionTaskCardCompanion_DirectConverter : fsDirectConverter<ConditionTaskCardCompanion>, fsIAotConverter {

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		static ConditionTaskCardCompanion _defaultModel;
		/// <summary>
		/// Default instance shared by this converter class; for the CardLink array its field is
		/// whatever the constructor leaves there, which DoSerialize passes alongside the model's
		/// array.
		/// </summary>
		static ConditionTaskCardCompanion defaultModel { get { if ( _defaultModel == null ) {_defaultModel = new ConditionTaskCardCompanion();} return _defaultModel; } }

		/// <summary>
		/// Nine members; m_companionType and m_companionState are stored as plain values rather
		/// than blackboard parameters, while m_conditionType and m_checkOutOfAction are blackboard
		/// parameters and m_cardPrefabs is an array of CardLink.
		/// </summary>
		fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new [] {
				new fsAotVersionInfo.Member() {MemberName = "m_conditionType", JsonName = "m_conditionType", StorageType = "NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE>"}, 
				new fsAotVersionInfo.Member() {MemberName = "m_companionType", JsonName = "m_companionType", StorageType = "CompanionType"}, 
				new fsAotVersionInfo.Member() {MemberName = "m_cardPrefabs", JsonName = "m_cardPrefabs", StorageType = "CardLink[]"}, 
				new fsAotVersionInfo.Member() {MemberName = "m_checkOutOfAction", JsonName = "m_checkOutOfAction", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, 
				new fsAotVersionInfo.Member() {MemberName = "m_companionState", JsonName = "m_companionState", StorageType = "ConditionTaskCardCompanion.CompanionStateType"}, 
				new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, 
				new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}, 
			}
		};

		/// <summary>
		/// Writes eight entries, every listed member except _node, in the same order as the version
		/// info.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskCardCompanion model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			var defaultModel = ConditionTaskCardCompanion_DirectConverter.defaultModel;

			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE>>(serialized, null, "m_conditionType", model.m_conditionType, defaultModel.m_conditionType, false);
			result += this.SerializeMember<CompanionType>(serialized, null, "m_companionType", model.m_companionType, defaultModel.m_companionType, false);
			// No length or null check is made here; the whole array goes to SerializeMember as one
			// member value.
			result += this.SerializeMember<CardLink[]>(serialized, null, "m_cardPrefabs", model.m_cardPrefabs, defaultModel.m_cardPrefabs, false);
			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_checkOutOfAction", model.m_checkOutOfAction, defaultModel.m_checkOutOfAction, false);
			// m_companionState uses a type nested in ConditionTaskCardCompanion, so renaming that
			// nested type means updating this generic argument and the StorageType string
			// together.
			result += this.SerializeMember<ConditionTaskCardCompanion.CompanionStateType>(serialized, null, "m_companionState", model.m_companionState, defaultModel.m_companionState, false);
			result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultModel._invert, false);
			result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);

			return result;
		}
		
		/// <summary>
		/// Nine reads, one per listed member, in version-info order; a field added to the task is
		/// carried only if it also gets an entry here, in DoSerialize and in the member list.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskCardCompanion model) {
			var result = fsResult.Success;

			NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE> m_conditionType_temp = model.m_conditionType;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE>>(data, null, "m_conditionType", out m_conditionType_temp);
			model.m_conditionType = m_conditionType_temp;
			CompanionType m_companionType_temp = model.m_companionType;
			result += this.DeserializeMember<CompanionType>(data, null, "m_companionType", out m_companionType_temp);
			model.m_companionType = m_companionType_temp;
			CardLink[] m_cardPrefabs_temp = model.m_cardPrefabs;
			// The array read from data replaces the model's array reference rather than copying
			// into the existing one.
			result += this.DeserializeMember<CardLink[]>(data, null, "m_cardPrefabs", out m_cardPrefabs_temp);
			model.m_cardPrefabs = m_cardPrefabs_temp;
			NodeCanvas.Framework.BBParameter<bool> m_checkOutOfAction_temp = model.m_checkOutOfAction;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_checkOutOfAction", out m_checkOutOfAction_temp);
			model.m_checkOutOfAction = m_checkOutOfAction_temp;
			ConditionTaskCardCompanion.CompanionStateType m_companionState_temp = model.m_companionState;
			result += this.DeserializeMember<ConditionTaskCardCompanion.CompanionStateType>(data, null, "m_companionState", out m_companionState_temp);
			model.m_companionState = m_companionState_temp;
			bool _invert_temp = model._invert;
			result += this.DeserializeMember<bool>(data, null, "_invert", out _invert_temp);
			model._invert = _invert_temp;
			NodeCanvas.Framework.Node _node_temp = model._node;
			result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out _node_temp);
			model._node = _node_temp;
			bool _isActive_temp = model._isActive;
			result += this.DeserializeMember<bool>(data, null, "_isActive", out _isActive_temp);
			model._isActive = _isActive_temp;
			NodeCanvas.Framework.Task.TaskAgent overrideAgent_temp = model.overrideAgent;
			result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out overrideAgent_temp);
			model.overrideAgent = overrideAgent_temp;

			// Outcomes of all nine reads are merged; none of them stops the others.
			return result;
		}
		
		/// <summary>
		/// Always a new ConditionTaskCardCompanion; its fields are set by the following
		/// DoDeserialize.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskCardCompanion();
		}
	}

	/// <summary>
	/// ConditionTaskCardCompanionCampfirePower has no members of its own here; its converter
	/// carries only the four entries common to every converter in this file.
	/// </summary>
	public class ConditionTaskCardCompanionCampfirePower_DirectConverter : fsDirectConverter<ConditionTaskCardCompanionCampfirePower>, fsIAotConverter {

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		static ConditionTaskCardCompanionCampfirePower _defaultModel;
		/// <summary>
		/// Default instance for this class, used only to supply default values for _invert,
		/// _isActive and overrideAgent.
		/// </summary>
		static ConditionTaskCardCompanionCampfirePower defaultModel { get { if ( _defaultModel == null ) {_defaultModel = new ConditionTaskCardCompanionCampfirePower();} return _defaultModel; } }

		/// <summary>
		/// Four members, all of them the shared ones, in the usual order.
		/// </summary>
		fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new [] {
				new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, 
				new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}, 
			}
		};

		/// <summary>
		/// Only three SerializeMember calls are made: _invert, _isActive and overrideAgent.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskCardCompanionCampfirePower model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			var defaultModel = ConditionTaskCardCompanionCampfirePower_DirectConverter.defaultModel;

			result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultModel._invert, false);
			result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);

			return result;
		}
		
		/// <summary>
		/// Reads four keys, _node included, so this type's DoDeserialize reads one more key than
		/// its DoSerialize writes.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskCardCompanionCampfirePower model) {
			var result = fsResult.Success;

			bool _invert_temp = model._invert;
			result += this.DeserializeMember<bool>(data, null, "_invert", out _invert_temp);
			model._invert = _invert_temp;
			NodeCanvas.Framework.Node _node_temp = model._node;
			result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out _node_temp);
			model._node = _node_temp;
			bool _isActive_temp = model._isActive;
			result += this.DeserializeMember<bool>(data, null, "_isActive", out _isActive_temp);
			model._isActive = _isActive_temp;
			NodeCanvas.Framework.Task.TaskAgent overrideAgent_temp = model.overrideAgent;
			result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out overrideAgent_temp);
			model.overrideAgent = overrideAgent_temp;

			return result;
		}
		
		/// <summary>
		/// Returns a new ConditionTaskCardCompanionCampfirePower regardless of the arguments.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskCardCompanionCampfirePower();
		}
	}

	/// <summary>
	/// ConditionTaskCardCompare and ConditionTaskCardCompareId have identical member lists built
	/// around m_compareTo, a blackboard parameter of CardLink; their converters are separate
	/// classes with separate default instances, so an edit to one does not reach the other.
	/// </summary>
	public class ConditionTaskCardCompare_DirectConverter : fsDirectConverter<ConditionTaskCardCompare>, fsIAotConverter {

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		static ConditionTaskCardCompare _defaultModel;
		/// <summary>
		/// Lazily built default for ConditionTaskCardCompare, separate from the one the CompareId
		/// converter keeps.
		/// </summary>
		static ConditionTaskCardCompare defaultModel { get { if ( _defaultModel == null ) {_defaultModel = new ConditionTaskCardCompare();} return _defaultModel; } }

		/// <summary>
		/// Five members: m_compareTo followed by the four shared entries.
		/// </summary>
		fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new [] {
				new fsAotVersionInfo.Member() {MemberName = "m_compareTo", JsonName = "m_compareTo", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"}, 
				new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, 
				new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}, 
			}
		};

		/// <summary>
		/// Writes m_compareTo, _invert, _isActive and overrideAgent, each paired with the default
		/// instance's field.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskCardCompare model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			var defaultModel = ConditionTaskCardCompare_DirectConverter.defaultModel;

			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(serialized, null, "m_compareTo", model.m_compareTo, defaultModel.m_compareTo, false);
			result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultModel._invert, false);
			result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);

			return result;
		}
		
		/// <summary>
		/// Reads the five keys, _node included, and merges all outcomes into one result.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskCardCompare model) {
			var result = fsResult.Success;

			NodeCanvas.Framework.BBParameter<CardLink> m_compareTo_temp = model.m_compareTo;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(data, null, "m_compareTo", out m_compareTo_temp);
			model.m_compareTo = m_compareTo_temp;
			bool _invert_temp = model._invert;
			result += this.DeserializeMember<bool>(data, null, "_invert", out _invert_temp);
			model._invert = _invert_temp;
			NodeCanvas.Framework.Node _node_temp = model._node;
			result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out _node_temp);
			model._node = _node_temp;
			bool _isActive_temp = model._isActive;
			result += this.DeserializeMember<bool>(data, null, "_isActive", out _isActive_temp);
			model._isActive = _isActive_temp;
			NodeCanvas.Framework.Task.TaskAgent overrideAgent_temp = model.overrideAgent;
			result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out overrideAgent_temp);
			model.overrideAgent = overrideAgent_temp;

			return result;
		}
		
		/// <summary>
		/// Always a new ConditionTaskCardCompare, filled afterwards by DoDeserialize.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskCardCompare();
		}
	}

	/// <summary>
	/// Converter for ConditionTaskCardCompareId; its member list, key strings and method bodies
	/// match the ConditionTaskCardCompare converter field for field, with only the target type
	/// differing.
	/// </summary>
	public class ConditionTaskCardCompareId_DirectConverter : fsDirectConverter<ConditionTaskCardCompareId>, fsIAotConverter {

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		static ConditionTaskCardCompareId _defaultModel;
		/// <summary>
		/// Default instance owned by this class alone, created on the first DoSerialize call.
		/// </summary>
		static ConditionTaskCardCompareId defaultModel { get { if ( _defaultModel == null ) {_defaultModel = new ConditionTaskCardCompareId();} return _defaultModel; } }

		/// <summary>
		/// Same five entries as the ConditionTaskCardCompare converter; keys written by either
		/// converter therefore have the same names.
		/// </summary>
		fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new [] {
				new fsAotVersionInfo.Member() {MemberName = "m_compareTo", JsonName = "m_compareTo", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"}, 
				new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, 
				new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, 
				new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}, 
			}
		};

		/// <summary>
		/// Writes four entries, m_compareTo first, and no _node entry.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskCardCompareId model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			var defaultModel = ConditionTaskCardCompareId_DirectConverter.defaultModel;

			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(serialized, null, "m_compareTo", model.m_compareTo, defaultModel.m_compareTo, false);
			result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultModel._invert, false);
			result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);

			return result;
		}
		
		/// <summary>
		/// Reads m_compareTo, _invert, _node, _isActive and overrideAgent in that order, continuing
		/// after any failure.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskCardCompareId model) {
			var result = fsResult.Success;

			NodeCanvas.Framework.BBParameter<CardLink> m_compareTo_temp = model.m_compareTo;
			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(data, null, "m_compareTo", out m_compareTo_temp);
			model.m_compareTo = m_compareTo_temp;
			bool _invert_temp = model._invert;
			result += this.DeserializeMember<bool>(data, null, "_invert", out _invert_temp);
			model._invert = _invert_temp;
			NodeCanvas.Framework.Node _node_temp = model._node;
			result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out _node_temp);
			model._node = _node_temp;
			bool _isActive_temp = model._isActive;
			result += this.DeserializeMember<bool>(data, null, "_isActive", out _isActive_temp);
			model._isActive = _isActive_temp;
			NodeCanvas.Framework.Task.TaskAgent overrideAgent_temp = model.overrideAgent;
			result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out overrideAgent_temp);
			model.overrideAgent = overrideAgent_temp;

			// The merged result reports every member read, successful or not.
			return result;
		}
		
		/// <summary>
		/// Returns a new ConditionTaskCardCompareId, ignoring data and storageType.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ConditionTaskCardCompareId();
		}
	}
}
