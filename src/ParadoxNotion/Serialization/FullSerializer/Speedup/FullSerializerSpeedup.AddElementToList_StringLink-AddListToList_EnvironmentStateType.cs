/*
 * Converts five closed generic list actions to and from FullSerializer's dictionary form, with
 * each field read and written by name in code. Each converter class handles one action type. It
 * pairs an fsDirectConverter with an fsIAotConverter member table that gives each member's JSON
 * key and storage type. DoSerialize writes the model's fields into the dictionary, passing
 * alongside each one the same field from a default action that is built lazily once and kept.
 * DoDeserialize reads fields from the model it is given, so that model must already exist, such as
 * one returned by CreateInstance. It then assigns each key's value back onto that same object.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	/// <summary>
	/// Handles AddElementToList&lt;StringLink&gt;. The base class supplies the dictionary of fsData
	/// that DoSerialize fills and DoDeserialize reads, and fsIAotConverter exposes the member table
	/// held in _versionInfo.
	/// </summary>
	public class NodeCanvas_Tasks_Actions_AddElementToList_StringLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddElementToList<StringLink>>, fsIAotConverter {
		/// <summary>
		/// Static, so every instance of this converter shares one default action. It is null until
		/// defaultModel is first read and is kept after that.
		/// </summary>
		private static NodeCanvas.Tasks.Actions.AddElementToList<StringLink> _defaultModel;
		/// <summary>
		/// Lists five members in the same order DoDeserialize reads them. JsonName equals
		/// MemberName in each entry, so the dictionary keys are the field names.
		/// IsConstructorPublic = true agrees with CreateInstance calling the public parameterless
		/// constructor. If a field of the action is renamed or retyped, this table, the string keys
		/// in both methods and the generic arguments must change together.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo () {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member () {MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>>"}, new fsAotVersionInfo.Member () {MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<StringLink>"}, new fsAotVersionInfo.Member () {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member () {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

		/// <summary>
		/// Has no body of its own; _versionInfo is set by its field initializer each time a
		/// converter is constructed.
		/// </summary>
		public NodeCanvas_Tasks_Actions_AddElementToList_StringLink__DirectConverter () {
		}

		/// <summary>
		/// Explicit interface implementation, so this is reachable only through an fsIAotConverter
		/// reference. It returns the same fsAotVersionInfo object on each call.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}

		private static NodeCanvas.Tasks.Actions.AddElementToList<StringLink> defaultModel {
			get {
				// The first read constructs the action, which applies its own field initializers,
				// and later reads return that same object. Nothing in this class assigns to its
				// fields afterward.
				if (_defaultModel == null) {
					_defaultModel = new NodeCanvas.Tasks.Actions.AddElementToList<StringLink> ();

				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Writes four members under their field-name keys: targetList, targetElement, _isActive
		/// and overrideAgent. _node is in the member table and is read by DoDeserialize, but no
		/// _node key is written here.
		/// </summary>
		protected override fsResult DoSerialize (NodeCanvas.Tasks.Actions.AddElementToList<StringLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			// Each member's fsResult is added onto a. Every member is attempted even after an
			// earlier one fails, and the combined result is what the caller sees.
			fsResult a = fsResult.Success;
			// b gives each SerializeMember call the value a freshly constructed action holds for
			// that field, next to the model's own value.
			NodeCanvas.Tasks.Actions.AddElementToList<StringLink> b= defaultModel;
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>>>(serialized, null, "targetList", model.targetList, b.targetList, false);
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<StringLink>>(serialized, null, "targetElement", model.targetElement, b.targetElement, false);
			a+=this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, b._isActive, false);
			a+=this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, b.overrideAgent, false);
			return a;
		}

		/// <summary>
		/// Needs a non-null model, because each step reads a field from it before the call. Only
		/// the object's fields are assigned; the ref variable itself is never replaced.
		/// </summary>
		protected override fsResult DoDeserialize (System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddElementToList<StringLink> model) {
			fsResult a= fsResult.Success;
			// Each member follows three steps: copy the current field into a typed local, let
			// DeserializeMember fill that local from the key, then store the local back. The store
			// runs whether or not that call succeeded.
			NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>> t_targetList = model.targetList;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>>>(data, null, "targetList", out t_targetList);
			model.targetList = t_targetList;
			NodeCanvas.Framework.BBParameter<StringLink> t_targetElement = model.targetElement;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<StringLink>>(data, null, "targetElement", out t_targetElement);
			model.targetElement = t_targetElement;
			// Read the same way as the other members, although DoSerialize writes no _node key.
			// The field is set to whatever DeserializeMember places in the local.
			NodeCanvas.Framework.Node t__node = model._node;
			a+=this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out t__node);
			model._node = t__node;
			bool t__isActive = model._isActive;
			a+=this.DeserializeMember<bool>(data, null, "_isActive", out t__isActive);
			model._isActive = t__isActive;
			NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
			a+=this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			// Returns the accumulated result; a failure on one key does not stop the keys after it
			// from being read and assigned.
			return a;
		}

		/// <summary>
		/// Ignores both data and storageType and always returns a new action from the public
		/// parameterless constructor. That gives DoDeserialize the non-null model it needs.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new NodeCanvas.Tasks.Actions.AddElementToList<StringLink>();
		}
	}

	/// <summary>
	/// Same layout and member order as the StringLink converter, with UnityEngine.Vector2 as the
	/// element type. Its default model is a separate static instance of its own closed type.
	/// </summary>
	public class NodeCanvas_Tasks_Actions_AddElementToList_UnityEngine_Vector2__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector2>>, fsIAotConverter {
		private static NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector2> _defaultModel;
		/// <summary>
		/// Differs from the StringLink table only in the two storage type strings that name
		/// Vector2. The _node, _isActive and overrideAgent entries are identical.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo () {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member () {MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>"}, new fsAotVersionInfo.Member () {MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"}, new fsAotVersionInfo.Member () {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member () {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

		public NodeCanvas_Tasks_Actions_AddElementToList_UnityEngine_Vector2__DirectConverter () {
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}

		private static NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector2> defaultModel {
			get {
				// Built on the first read and then reused, as in the StringLink converter; the two
				// converters never share a default instance.
				if (_defaultModel == null) {
					_defaultModel = new NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector2> ();

				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Writes the same four keys in the same order as the StringLink converter. _node is again
		/// not written.
		/// </summary>
		protected override fsResult DoSerialize (NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector2> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult a = fsResult.Success;
			NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector2> b= defaultModel;
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>>(serialized, null, "targetList", model.targetList, b.targetList, false);
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>>(serialized, null, "targetElement", model.targetElement, b.targetElement, false);
			a+=this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, b._isActive, false);
			a+=this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, b.overrideAgent, false);
			return a;
		}

		/// <summary>
		/// As in the StringLink converter, model must be non-null and is filled field by field in
		/// member-table order.
		/// </summary>
		protected override fsResult DoDeserialize (System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector2> model) {
			fsResult a= fsResult.Success;
			NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>> t_targetList = model.targetList;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>>(data, null, "targetList", out t_targetList);
			model.targetList = t_targetList;
			NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> t_targetElement = model.targetElement;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>>(data, null, "targetElement", out t_targetElement);
			model.targetElement = t_targetElement;
			// Assigned from data even though DoSerialize above writes no _node key.
			NodeCanvas.Framework.Node t__node = model._node;
			a+=this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out t__node);
			model._node = t__node;
			bool t__isActive = model._isActive;
			a+=this.DeserializeMember<bool>(data, null, "_isActive", out t__isActive);
			model._isActive = t__isActive;
			NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
			a+=this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			return a;
		}

		/// <summary>
		/// Returns a fresh Vector2 action regardless of the data passed in.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector2>();
		}
	}

	/// <summary>
	/// Handles AddListToList&lt;bool&gt;. Its member table adds sourceList, condition, m_advanced,
	/// m_quantity and m_removeFromSource ahead of the _node, _isActive and overrideAgent members
	/// that the element converters also use.
	/// </summary>
	public class NodeCanvas_Tasks_Actions_AddListToList_bool__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddListToList<bool>>, fsIAotConverter {
		private static NodeCanvas.Tasks.Actions.AddListToList<bool> _defaultModel;
		/// <summary>
		/// Nine members in the order DoDeserialize reads them. Both list members are
		/// BBParameter&lt;List&lt;bool&gt;&gt;, m_quantity is a BBParameter&lt;int&gt; rather than
		/// a plain int, and condition is stored as a ConditionTask.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo () {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member () {MemberName = "sourceList", JsonName = "sourceList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<bool>>"}, new fsAotVersionInfo.Member () {MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<bool>>"}, new fsAotVersionInfo.Member () {MemberName = "condition", JsonName = "condition", StorageType = "NodeCanvas.Framework.ConditionTask"}, new fsAotVersionInfo.Member () {MemberName = "m_advanced", JsonName = "m_advanced", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "m_quantity", JsonName = "m_quantity", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member () {MemberName = "m_removeFromSource", JsonName = "m_removeFromSource", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member () {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

		public NodeCanvas_Tasks_Actions_AddListToList_bool__DirectConverter () {
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}

		/// <summary>
		/// Lazily builds one shared AddListToList&lt;bool&gt; default, whose field values are
		/// passed next to the model's during serialization.
		/// </summary>
		private static NodeCanvas.Tasks.Actions.AddListToList<bool> defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new NodeCanvas.Tasks.Actions.AddListToList<bool> ();

				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Writes eight of the nine members, in table order, skipping _node. The results of all
		/// eight calls are summed into a, so one failing member does not stop the rest.
		/// </summary>
		protected override fsResult DoSerialize (NodeCanvas.Tasks.Actions.AddListToList<bool> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult a = fsResult.Success;
			NodeCanvas.Tasks.Actions.AddListToList<bool> b= defaultModel;
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<bool>>>(serialized, null, "sourceList", model.sourceList, b.sourceList, false);
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<bool>>>(serialized, null, "targetList", model.targetList, b.targetList, false);
			// condition is written as its own member of type ConditionTask, paired with the
			// default action's condition value.
			a+=this.SerializeMember<NodeCanvas.Framework.ConditionTask>(serialized, null, "condition", model.condition, b.condition, false);
			a+=this.SerializeMember<bool>(serialized, null, "m_advanced", model.m_advanced, b.m_advanced, false);
			// m_quantity is written as the BBParameter<int> wrapper, not as a bare integer, so its
			// JSON form is whatever that wrapper serializes to.
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_quantity", model.m_quantity, b.m_quantity, false);
			a+=this.SerializeMember<bool>(serialized, null, "m_removeFromSource", model.m_removeFromSource, b.m_removeFromSource, false);
			a+=this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, b._isActive, false);
			a+=this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, b.overrideAgent, false);
			return a;
		}

		/// <summary>
		/// Reads all nine keys onto an existing model in table order. Because the ref model is only
		/// read and never reassigned, a null model fails on the first field access.
		/// </summary>
		protected override fsResult DoDeserialize (System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddListToList<bool> model) {
			fsResult a= fsResult.Success;
			NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<bool>> t_sourceList = model.sourceList;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<bool>>>(data, null, "sourceList", out t_sourceList);
			model.sourceList = t_sourceList;
			NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<bool>> t_targetList = model.targetList;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<bool>>>(data, null, "targetList", out t_targetList);
			model.targetList = t_targetList;
			// condition is replaced by whatever DeserializeMember produces for the ConditionTask
			// key.
			NodeCanvas.Framework.ConditionTask t_condition = model.condition;
			a+=this.DeserializeMember<NodeCanvas.Framework.ConditionTask>(data, null, "condition", out t_condition);
			model.condition = t_condition;
			bool t_m_advanced = model.m_advanced;
			a+=this.DeserializeMember<bool>(data, null, "m_advanced", out t_m_advanced);
			model.m_advanced = t_m_advanced;
			NodeCanvas.Framework.BBParameter<int> t_m_quantity = model.m_quantity;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_quantity", out t_m_quantity);
			model.m_quantity = t_m_quantity;
			bool t_m_removeFromSource = model.m_removeFromSource;
			a+=this.DeserializeMember<bool>(data, null, "m_removeFromSource", out t_m_removeFromSource);
			model.m_removeFromSource = t_m_removeFromSource;
			// _node is assigned here although DoSerialize for this type skips it.
			NodeCanvas.Framework.Node t__node = model._node;
			a+=this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out t__node);
			model._node = t__node;
			bool t__isActive = model._isActive;
			a+=this.DeserializeMember<bool>(data, null, "_isActive", out t__isActive);
			model._isActive = t__isActive;
			NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
			a+=this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			// Returns the sum of all nine member results.
			return a;
		}

		/// <summary>
		/// Always a new AddListToList&lt;bool&gt;; the data argument plays no part in construction.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new NodeCanvas.Tasks.Actions.AddListToList<bool>();
		}
	}

	/// <summary>
	/// Same members and order as the bool list converter, with CardLink as the element type of both
	/// lists.
	/// </summary>
	public class NodeCanvas_Tasks_Actions_AddListToList_CardLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddListToList<CardLink>>, fsIAotConverter {
		private static NodeCanvas.Tasks.Actions.AddListToList<CardLink> _defaultModel;
		/// <summary>
		/// Matches the bool converter's table entry for entry, except that the two list storage
		/// types name CardLink.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo () {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member () {MemberName = "sourceList", JsonName = "sourceList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"}, new fsAotVersionInfo.Member () {MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"}, new fsAotVersionInfo.Member () {MemberName = "condition", JsonName = "condition", StorageType = "NodeCanvas.Framework.ConditionTask"}, new fsAotVersionInfo.Member () {MemberName = "m_advanced", JsonName = "m_advanced", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "m_quantity", JsonName = "m_quantity", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member () {MemberName = "m_removeFromSource", JsonName = "m_removeFromSource", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member () {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

		public NodeCanvas_Tasks_Actions_AddListToList_CardLink__DirectConverter () {
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}

		/// <summary>
		/// A separate lazily built default for the CardLink action, shared by all instances of this
		/// converter.
		/// </summary>
		private static NodeCanvas.Tasks.Actions.AddListToList<CardLink> defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new NodeCanvas.Tasks.Actions.AddListToList<CardLink> ();

				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Writes the same eight keys as the bool list converter, leaving out _node.
		/// </summary>
		protected override fsResult DoSerialize (NodeCanvas.Tasks.Actions.AddListToList<CardLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult a = fsResult.Success;
			NodeCanvas.Tasks.Actions.AddListToList<CardLink> b= defaultModel;
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(serialized, null, "sourceList", model.sourceList, b.sourceList, false);
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(serialized, null, "targetList", model.targetList, b.targetList, false);
			a+=this.SerializeMember<NodeCanvas.Framework.ConditionTask>(serialized, null, "condition", model.condition, b.condition, false);
			a+=this.SerializeMember<bool>(serialized, null, "m_advanced", model.m_advanced, b.m_advanced, false);
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_quantity", model.m_quantity, b.m_quantity, false);
			a+=this.SerializeMember<bool>(serialized, null, "m_removeFromSource", model.m_removeFromSource, b.m_removeFromSource, false);
			a+=this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, b._isActive, false);
			a+=this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, b.overrideAgent, false);
			return a;
		}

		/// <summary>
		/// Reads all nine keys onto the given model in table order; model must be non-null.
		/// </summary>
		protected override fsResult DoDeserialize (System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddListToList<CardLink> model) {
			fsResult a= fsResult.Success;
			NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> t_sourceList = model.sourceList;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(data, null, "sourceList", out t_sourceList);
			model.sourceList = t_sourceList;
			NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> t_targetList = model.targetList;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(data, null, "targetList", out t_targetList);
			model.targetList = t_targetList;
			NodeCanvas.Framework.ConditionTask t_condition = model.condition;
			a+=this.DeserializeMember<NodeCanvas.Framework.ConditionTask>(data, null, "condition", out t_condition);
			model.condition = t_condition;
			bool t_m_advanced = model.m_advanced;
			a+=this.DeserializeMember<bool>(data, null, "m_advanced", out t_m_advanced);
			model.m_advanced = t_m_advanced;
			NodeCanvas.Framework.BBParameter<int> t_m_quantity = model.m_quantity;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_quantity", out t_m_quantity);
			model.m_quantity = t_m_quantity;
			bool t_m_removeFromSource = model.m_removeFromSource;
			a+=this.DeserializeMember<bool>(data, null, "m_removeFromSource", out t_m_removeFromSource);
			model.m_removeFromSource = t_m_removeFromSource;
			// As in the other converters, _node is read here but never written by this class's
			// DoSerialize.
			NodeCanvas.Framework.Node t__node = model._node;
			a+=this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out t__node);
			model._node = t__node;
			bool t__isActive = model._isActive;
			a+=this.DeserializeMember<bool>(data, null, "_isActive", out t__isActive);
			model._isActive = t__isActive;
			NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
			a+=this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			return a;
		}

		/// <summary>
		/// Returns a new CardLink list action, ignoring both arguments.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new NodeCanvas.Tasks.Actions.AddListToList<CardLink>();
		}
	}

	public class NodeCanvas_Tasks_Actions_AddListToList_Defiant_EnvironmentalStates_EnvironmentStateType__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddListToList<Fentera.EnvironmentalStates.EnvironmentStateType>>, fsIAotConverter {
		/// <summary>
		/// Shared default action for this converter, built on the first read of defaultModel.
		/// </summary>
		private static NodeCanvas.Tasks.Actions.AddListToList<Fentera.EnvironmentalStates.EnvironmentStateType> _defaultModel;
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo () {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member () {MemberName = "sourceList", JsonName = "sourceList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Defiant.EnvironmentalStates.EnvironmentStateType>>"}, new fsAotVersionInfo.Member () {MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Defiant.EnvironmentalStates.EnvironmentStateType>>"}, new fsAotVersionInfo.Member () {MemberName = "condition", JsonName = "condition", StorageType = "NodeCanvas.Framework.ConditionTask"}, new fsAotVersionInfo.Member () {MemberName = "m_advanced", JsonName = "m_advanced", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "m_quantity", JsonName = "m_quantity", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member () {MemberName = "m_removeFromSource", JsonName = "m_removeFromSource", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member () {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member () {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

		public NodeCanvas_Tasks_Actions_AddListToList_Defiant_EnvironmentalStates_EnvironmentStateType__DirectConverter () {
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return _versionInfo;
			}
		}

		/// <summary>
		/// The first call constructs the action and caches it; every later call returns the cached
		/// object.
		/// </summary>
		private static NodeCanvas.Tasks.Actions.AddListToList<Fentera.EnvironmentalStates.EnvironmentStateType> defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new NodeCanvas.Tasks.Actions.AddListToList<Fentera.EnvironmentalStates.EnvironmentStateType> ();

				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Writes the same eight members, in the same order, as the other list converters. Each
		/// value comes from model and is paired with the default action's value.
		/// </summary>
		protected override fsResult DoSerialize (NodeCanvas.Tasks.Actions.AddListToList<Fentera.EnvironmentalStates.EnvironmentStateType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			fsResult a = fsResult.Success;
			NodeCanvas.Tasks.Actions.AddListToList<Fentera.EnvironmentalStates.EnvironmentStateType> b= defaultModel;
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>>>(serialized, null, "sourceList", model.sourceList, b.sourceList, false);
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>>>(serialized, null, "targetList", model.targetList, b.targetList, false);
			a+=this.SerializeMember<NodeCanvas.Framework.ConditionTask>(serialized, null, "condition", model.condition, b.condition, false);
			a+=this.SerializeMember<bool>(serialized, null, "m_advanced", model.m_advanced, b.m_advanced, false);
			a+=this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_quantity", model.m_quantity, b.m_quantity, false);
			a+=this.SerializeMember<bool>(serialized, null, "m_removeFromSource", model.m_removeFromSource, b.m_removeFromSource, false);
			a+=this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, b._isActive, false);
			a+=this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, b.overrideAgent, false);
			return a;
		}

		/// <summary>
		/// Fills an existing model from data. Each field is replaced by the value DeserializeMember
		/// puts in its local, including the _node key that DoSerialize does not write.
		/// </summary>
		protected override fsResult DoDeserialize (System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddListToList<Fentera.EnvironmentalStates.EnvironmentStateType> model) {
			fsResult a= fsResult.Success;
			NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>> t_sourceList = model.sourceList;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>>>(data, null, "sourceList", out t_sourceList);
			model.sourceList = t_sourceList;
			NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>> t_targetList = model.targetList;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>>>(data, null, "targetList", out t_targetList);
			model.targetList = t_targetList;
			NodeCanvas.Framework.ConditionTask t_condition = model.condition;
			a+=this.DeserializeMember<NodeCanvas.Framework.ConditionTask>(data, null, "condition", out t_condition);
			model.condition = t_condition;
			bool t_m_advanced = model.m_advanced;
			a+=this.DeserializeMember<bool>(data, null, "m_advanced", out t_m_advanced);
			model.m_advanced = t_m_advanced;
			NodeCanvas.Framework.BBParameter<int> t_m_quantity = model.m_quantity;
			a+=this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_quantity", out t_m_quantity);
			model.m_quantity = t_m_quantity;
			bool t_m_removeFromSource = model.m_removeFromSource;
			a+=this.DeserializeMember<bool>(data, null, "m_removeFromSource", out t_m_removeFromSource);
			model.m_removeFromSource = t_m_removeFromSource;
			NodeCanvas.Framework.Node t__node = model._node;
			a+=this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out t__node);
			model._node = t__node;
			bool t__isActive = model._isActive;
			a+=this.DeserializeMember<bool>(data, null, "_isActive", out t__isActive);
			model._isActive = t__isActive;
			NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
			a+=this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			// Returns the combined result of all nine member reads.
			return a;
		}

		/// <summary>
		/// Returns a fresh action each time; data and storageType are not consulted.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new NodeCanvas.Tasks.Actions.AddListToList<Fentera.EnvironmentalStates.EnvironmentStateType>();
		}
	}

}
