/*
 * Converts eight condition task types to and from fsData dictionaries by naming each member
 * explicitly instead of discovering members at run time. Each converter pairs a DoSerialize, which
 * writes members into the dictionary under fixed keys, with a DoDeserialize, which reads the same
 * keys back into an existing model. Both methods fold every per-member fsResult into one combined
 * result. A lazily created static default instance of the task type is passed to every
 * SerializeMember call alongside the model's value. CreateInstance supplies the fresh object, and
 * the fsAotVersionInfo table records the member names, JSON keys and storage types each converter
 * was written against.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Ties ConditionTaskHasEquipmentCard to explicit per-member read and write code; the
	/// fsIAotConverter side exposes the member table declared below.
	/// </summary>
	public class ConditionTaskHasEquipmentCard_DirectConverter : fsDirectConverter<ConditionTaskHasEquipmentCard>, fsIAotConverter {
		/// <summary>
		/// Backing field for defaultModel; it stays null until the first serialization call and,
		/// being static, is then shared by every instance of this converter.
		/// </summary>
		private static ConditionTaskHasEquipmentCard _defaultModel;

		/// <summary>
		/// Lists six members in the same order the read and write methods use. Each JsonName equals
		/// its MemberName, so the dictionary keys are the member names as written.
		/// IsConstructorPublic = true matches CreateInstance calling the public parameterless
		/// constructor. The _node entry appears here and in DoDeserialize but not in DoSerialize.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member() { MemberName = "m_card", JsonName = "m_card", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>" }, new fsAotVersionInfo.Member() { MemberName = "m_checkReserve", JsonName = "m_checkReserve", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

		/// <summary>
		/// This is an explicit interface implementation, so VersionInfo is reachable only through
		/// an fsIAotConverter reference, not through the converter's own type.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		/// <summary>
		/// Returns one shared instance built with the parameterless constructor, so its members
		/// hold whatever the constructor and field initializers give them.
		/// </summary>
		private static ConditionTaskHasEquipmentCard defaultModel {
			get {
				// The instance is created on first access rather than at type load, so the task's
				// constructor runs only once a model is actually serialized.
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskHasEquipmentCard();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Writes five of the model's members into serialized under keys equal to their names. No
		/// call depends on the outcome of an earlier one, so all five always run, and the returned
		/// value is the sum of all five results.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskHasEquipmentCard model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			// Reads the default instance once into a local, so every SerializeMember call below
			// receives values from the same instance and the lazy getter runs once per call.
			var defaultInstance = defaultModel;

			// The generic argument fixes the declared type used for this member, here
			// BBParameter<CardLink> itself rather than the CardLink it holds.
			result += SerializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(serialized, null, "m_card", model.m_card, defaultInstance.m_card);
			result += SerializeMember<System.Boolean>(serialized, null, "m_checkReserve", model.m_checkReserve, defaultInstance.m_checkReserve);
			result += SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultInstance._invert);
			// _node is skipped between _invert and _isActive, so the written dictionary has no
			// _node key even though the member table and DoDeserialize include it.
			result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
			result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

			return result;
		}

		/// <summary>
		/// Fills the model passed by ref from data, member by member, in the member table's order,
		/// including _node. There is no early return, so a failing member does not stop later
		/// members from being read.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskHasEquipmentCard model) {
			fsResult result = fsResult.Success;

			{
				// Seeding the local with the model's current value means that whatever
				// DeserializeMember leaves in t, changed or not, is what gets written back.
				NodeCanvas.Framework.BBParameter<CardLink> t = model.m_card;
				// Passing a local by ref works whether m_card is a field or a property; a property
				// cannot be passed by ref directly.
				result += DeserializeMember(data, null, "m_card", ref t);
				// The value is assigned back unconditionally, even when the result for this key
				// reports failure.
				model.m_card = t;
			}
			{
				// Each block scopes its own t, which is why the same name can be declared again
				// here as System.Boolean after being a BBParameter<CardLink> above.
				System.Boolean t = model.m_checkReserve;
				result += DeserializeMember(data, null, "m_checkReserve", ref t);
				model.m_checkReserve = t;
			}
			{
				System.Boolean t = model._invert;
				result += DeserializeMember(data, null, "_invert", ref t);
				model._invert = t;
			}
			{
				// DoSerialize never writes a _node key, so data produced by this converter carries
				// no _node entry for this step to read.
				NodeCanvas.Framework.Node t = model._node;
				result += DeserializeMember(data, null, "_node", ref t);
				model._node = t;
			}
			{
				System.Boolean t = model._isActive;
				result += DeserializeMember(data, null, "_isActive", ref t);
				model._isActive = t;
			}
			{
				NodeCanvas.Framework.Task.TaskAgent t = model.overrideAgent;
				result += DeserializeMember(data, null, "overrideAgent", ref t);
				model.overrideAgent = t;
			}

			return result;
		}

		/// <summary>
		/// Ignores both data and storageType and returns a new instance from the public
		/// parameterless constructor; member values come from DoDeserialize, not from here.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new ConditionTaskHasEquipmentCard();
		}
	}

	/// <summary>
	/// Has the same structure as the card converter, for ConditionTaskHasEquipmentType, with three
	/// task-specific members: m_equipmentType, m_checkArmourCategory and m_armourCategory.
	/// </summary>
	public class ConditionTaskHasEquipmentType_DirectConverter : fsDirectConverter<ConditionTaskHasEquipmentType>, fsIAotConverter {
		private static ConditionTaskHasEquipmentType _defaultModel;

		/// <summary>
		/// Seven entries; the two game-specific types are recorded by name, Equipment.EquipmentType
		/// and ArmourCategory, as plain strings.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member() { MemberName = "m_equipmentType", JsonName = "m_equipmentType", StorageType = "Equipment.EquipmentType" }, new fsAotVersionInfo.Member() { MemberName = "m_checkArmourCategory", JsonName = "m_checkArmourCategory", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_armourCategory", JsonName = "m_armourCategory", StorageType = "ArmourCategory" }, new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static ConditionTaskHasEquipmentType defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskHasEquipmentType();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(ConditionTaskHasEquipmentType model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultInstance = defaultModel;

			// All three task-specific members are written whatever the value of
			// m_checkArmourCategory; the flag does not decide whether m_armourCategory is stored.
			result += SerializeMember<Equipment.EquipmentType>(serialized, null, "m_equipmentType", model.m_equipmentType, defaultInstance.m_equipmentType);
			result += SerializeMember<System.Boolean>(serialized, null, "m_checkArmourCategory", model.m_checkArmourCategory, defaultInstance.m_checkArmourCategory);
			result += SerializeMember<ArmourCategory>(serialized, null, "m_armourCategory", model.m_armourCategory, defaultInstance.m_armourCategory);
			result += SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultInstance._invert);
			result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
			result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

			return result;
		}

		/// <summary>
		/// Restores seven members, six of which DoSerialize writes; the extra one is _node.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskHasEquipmentType model) {
			fsResult result = fsResult.Success;

			{
				Equipment.EquipmentType t = model.m_equipmentType;
				result += DeserializeMember(data, null, "m_equipmentType", ref t);
				model.m_equipmentType = t;
			}
			{
				System.Boolean t = model.m_checkArmourCategory;
				result += DeserializeMember(data, null, "m_checkArmourCategory", ref t);
				model.m_checkArmourCategory = t;
			}
			{
				// m_armourCategory is read independently of m_checkArmourCategory, so its stored
				// value is restored even when the flag read just before it is false.
				ArmourCategory t = model.m_armourCategory;
				result += DeserializeMember(data, null, "m_armourCategory", ref t);
				model.m_armourCategory = t;
			}
			{
				System.Boolean t = model._invert;
				result += DeserializeMember(data, null, "_invert", ref t);
				model._invert = t;
			}
			{
				NodeCanvas.Framework.Node t = model._node;
				result += DeserializeMember(data, null, "_node", ref t);
				model._node = t;
			}
			{
				System.Boolean t = model._isActive;
				result += DeserializeMember(data, null, "_isActive", ref t);
				model._isActive = t;
			}
			{
				NodeCanvas.Framework.Task.TaskAgent t = model.overrideAgent;
				result += DeserializeMember(data, null, "overrideAgent", ref t);
				model.overrideAgent = t;
			}

			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) {
			return new ConditionTaskHasEquipmentType();
		}
	}

	/// <summary>
	/// Extends the equipment type converter's member set with a leading int m_amount, giving eight
	/// members in the table and seven written keys.
	/// </summary>
	public class ConditionTaskHasEquipmentTypeAmount_DirectConverter : fsDirectConverter<ConditionTaskHasEquipmentTypeAmount>, fsIAotConverter {
		private static ConditionTaskHasEquipmentTypeAmount _defaultModel;

		/// <summary>
		/// m_amount is listed first, and both methods also process it first, which keeps the table
		/// and the code order aligned.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member() { MemberName = "m_amount", JsonName = "m_amount", StorageType = "int" }, new fsAotVersionInfo.Member() { MemberName = "m_equipmentType", JsonName = "m_equipmentType", StorageType = "Equipment.EquipmentType" }, new fsAotVersionInfo.Member() { MemberName = "m_checkArmourCategory", JsonName = "m_checkArmourCategory", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_armourCategory", JsonName = "m_armourCategory", StorageType = "ArmourCategory" }, new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static ConditionTaskHasEquipmentTypeAmount defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskHasEquipmentTypeAmount();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(ConditionTaskHasEquipmentTypeAmount model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultInstance = defaultModel;

			// System.Int32 is the same type the table records as "int"; the C# keyword and the
			// framework name differ only in spelling.
			result += SerializeMember<System.Int32>(serialized, null, "m_amount", model.m_amount, defaultInstance.m_amount);
			result += SerializeMember<Equipment.EquipmentType>(serialized, null, "m_equipmentType", model.m_equipmentType, defaultInstance.m_equipmentType);
			result += SerializeMember<System.Boolean>(serialized, null, "m_checkArmourCategory", model.m_checkArmourCategory, defaultInstance.m_checkArmourCategory);
			result += SerializeMember<ArmourCategory>(serialized, null, "m_armourCategory", model.m_armourCategory, defaultInstance.m_armourCategory);
			result += SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultInstance._invert);
			result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
			result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskHasEquipmentTypeAmount model) {
			fsResult result = fsResult.Success;

			{
				// No range check is applied to m_amount on the way in; whatever integer
				// DeserializeMember leaves in t, zero or negative included, is stored on the
				// model.
				System.Int32 t = model.m_amount;
				result += DeserializeMember(data, null, "m_amount", ref t);
				model.m_amount = t;
			}
			{
				Equipment.EquipmentType t = model.m_equipmentType;
				result += DeserializeMember(data, null, "m_equipmentType", ref t);
				model.m_equipmentType = t;
			}
			{
				System.Boolean t = model.m_checkArmourCategory;
				result += DeserializeMember(data, null, "m_checkArmourCategory", ref t);
				model.m_checkArmourCategory = t;
			}
			{
				ArmourCategory t = model.m_armourCategory;
				result += DeserializeMember(data, null, "m_armourCategory", ref t);
				model.m_armourCategory = t;
			}
			{
				System.Boolean t = model._invert;
				result += DeserializeMember(data, null, "_invert", ref t);
				model._invert = t;
			}
			{
				NodeCanvas.Framework.Node t = model._node;
				result += DeserializeMember(data, null, "_node", ref t);
				model._node = t;
			}
			{
				System.Boolean t = model._isActive;
				result += DeserializeMember(data, null, "_isActive", ref t);
				model._isActive = t;
			}
			{
				NodeCanvas.Framework.Task.TaskAgent t = model.overrideAgent;
				result += DeserializeMember(data, null, "overrideAgent", ref t);
				model.overrideAgent = t;
			}

			// Returns the combined result of all eight member reads.
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) {
			return new ConditionTaskHasEquipmentTypeAmount();
		}
	}

	/// <summary>
	/// Converter for ConditionTaskHasModifierCard, whose only task-specific member is a single
	/// CardLink.
	/// </summary>
	public class ConditionTaskHasModifierCard_DirectConverter : fsDirectConverter<ConditionTaskHasModifierCard>, fsIAotConverter {
		private static ConditionTaskHasModifierCard _defaultModel;

		/// <summary>
		/// Five entries: m_modifierCardPrefab followed by the four members that close every table
		/// in this file.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member() { MemberName = "m_modifierCardPrefab", JsonName = "m_modifierCardPrefab", StorageType = "CardLink" }, new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static ConditionTaskHasModifierCard defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskHasModifierCard();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(ConditionTaskHasModifierCard model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultInstance = defaultModel;

			// Unlike m_card in the first converter, this member is typed as CardLink directly,
			// with no BBParameter wrapper around it.
			result += SerializeMember<CardLink>(serialized, null, "m_modifierCardPrefab", model.m_modifierCardPrefab, defaultInstance.m_modifierCardPrefab);
			result += SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultInstance._invert);
			result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
			result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskHasModifierCard model) {
			fsResult result = fsResult.Success;

			{
				// This member is read before the shared members, matching its position in the
				// table.
				CardLink t = model.m_modifierCardPrefab;
				result += DeserializeMember(data, null, "m_modifierCardPrefab", ref t);
				model.m_modifierCardPrefab = t;
			}
			{
				System.Boolean t = model._invert;
				result += DeserializeMember(data, null, "_invert", ref t);
				model._invert = t;
			}
			{
				NodeCanvas.Framework.Node t = model._node;
				result += DeserializeMember(data, null, "_node", ref t);
				model._node = t;
			}
			{
				System.Boolean t = model._isActive;
				result += DeserializeMember(data, null, "_isActive", ref t);
				model._isActive = t;
			}
			{
				NodeCanvas.Framework.Task.TaskAgent t = model.overrideAgent;
				result += DeserializeMember(data, null, "overrideAgent", ref t);
				model.overrideAgent = t;
			}

			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) {
			return new ConditionTaskHasModifierCard();
		}
	}

	/// <summary>
	/// ConditionTaskHasShard has no members of its own in the table, so this converter handles only
	/// the four shared ones: _invert, _node, _isActive and overrideAgent.
	/// </summary>
	public class ConditionTaskHasShard_DirectConverter : fsDirectConverter<ConditionTaskHasShard>, fsIAotConverter {
		private static ConditionTaskHasShard _defaultModel;

		/// <summary>
		/// The bare four-member list; every other table in this file ends with these same four
		/// entries in this order.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static ConditionTaskHasShard defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskHasShard();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Three writes, _invert, _isActive and overrideAgent, with _node left out as in the other
		/// converters.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskHasShard model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultInstance = defaultModel;

			result += SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultInstance._invert);
			result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
			result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskHasShard model) {
			fsResult result = fsResult.Success;

			{
				System.Boolean t = model._invert;
				result += DeserializeMember(data, null, "_invert", ref t);
				model._invert = t;
			}
			{
				// This is the only member read here that DoSerialize does not write.
				NodeCanvas.Framework.Node t = model._node;
				result += DeserializeMember(data, null, "_node", ref t);
				model._node = t;
			}
			{
				System.Boolean t = model._isActive;
				result += DeserializeMember(data, null, "_isActive", ref t);
				model._isActive = t;
			}
			{
				NodeCanvas.Framework.Task.TaskAgent t = model.overrideAgent;
				result += DeserializeMember(data, null, "overrideAgent", ref t);
				model.overrideAgent = t;
			}

			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) {
			return new ConditionTaskHasShard();
		}
	}

	/// <summary>
	/// Converter for ConditionTaskHasToken, which adds a CardLink and two separate bool flags to
	/// the shared members.
	/// </summary>
	public class ConditionTaskHasToken_DirectConverter : fsDirectConverter<ConditionTaskHasToken>, fsIAotConverter {
		private static ConditionTaskHasToken _defaultModel;

		/// <summary>
		/// Seven entries, with three specific to this task placed ahead of the shared four.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member() { MemberName = "m_tokenOwner", JsonName = "m_tokenOwner", StorageType = "CardLink" }, new fsAotVersionInfo.Member() { MemberName = "m_checkProfile", JsonName = "m_checkProfile", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_checkBowl", JsonName = "m_checkBowl", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static ConditionTaskHasToken defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskHasToken();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(ConditionTaskHasToken model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultInstance = defaultModel;

			// m_tokenOwner is a plain CardLink like m_modifierCardPrefab. The two flags after it
			// are written as separate keys rather than combined into one value.
			result += SerializeMember<CardLink>(serialized, null, "m_tokenOwner", model.m_tokenOwner, defaultInstance.m_tokenOwner);
			result += SerializeMember<System.Boolean>(serialized, null, "m_checkProfile", model.m_checkProfile, defaultInstance.m_checkProfile);
			result += SerializeMember<System.Boolean>(serialized, null, "m_checkBowl", model.m_checkBowl, defaultInstance.m_checkBowl);
			result += SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultInstance._invert);
			result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
			result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskHasToken model) {
			fsResult result = fsResult.Success;

			{
				// m_tokenOwner is restored before m_checkProfile and m_checkBowl, in table order;
				// neither flag's value affects how it is read.
				CardLink t = model.m_tokenOwner;
				result += DeserializeMember(data, null, "m_tokenOwner", ref t);
				model.m_tokenOwner = t;
			}
			{
				System.Boolean t = model.m_checkProfile;
				result += DeserializeMember(data, null, "m_checkProfile", ref t);
				model.m_checkProfile = t;
			}
			{
				System.Boolean t = model.m_checkBowl;
				result += DeserializeMember(data, null, "m_checkBowl", ref t);
				model.m_checkBowl = t;
			}
			{
				System.Boolean t = model._invert;
				result += DeserializeMember(data, null, "_invert", ref t);
				model._invert = t;
			}
			{
				NodeCanvas.Framework.Node t = model._node;
				result += DeserializeMember(data, null, "_node", ref t);
				model._node = t;
			}
			{
				System.Boolean t = model._isActive;
				result += DeserializeMember(data, null, "_isActive", ref t);
				model._isActive = t;
			}
			{
				NodeCanvas.Framework.Task.TaskAgent t = model.overrideAgent;
				result += DeserializeMember(data, null, "overrideAgent", ref t);
				model.overrideAgent = t;
			}

			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) {
			return new ConditionTaskHasToken();
		}
	}

	/// <summary>
	/// ConditionTaskHeroicSacrifice, like ConditionTaskHasShard, carries only the shared members,
	/// so this converter differs only in the model type.
	/// </summary>
	public class ConditionTaskHeroicSacrifice_DirectConverter : fsDirectConverter<ConditionTaskHeroicSacrifice>, fsIAotConverter {
		private static ConditionTaskHeroicSacrifice _defaultModel;

		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static ConditionTaskHeroicSacrifice defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskHeroicSacrifice();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Writes three keys. A model whose values match the default instance still goes through
		/// all three SerializeMember calls.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskHeroicSacrifice model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultInstance = defaultModel;

			result += SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultInstance._invert);
			result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
			result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskHeroicSacrifice model) {
			fsResult result = fsResult.Success;

			{
				System.Boolean t = model._invert;
				result += DeserializeMember(data, null, "_invert", ref t);
				model._invert = t;
			}
			{
				NodeCanvas.Framework.Node t = model._node;
				result += DeserializeMember(data, null, "_node", ref t);
				model._node = t;
			}
			{
				System.Boolean t = model._isActive;
				result += DeserializeMember(data, null, "_isActive", ref t);
				model._isActive = t;
			}
			{
				NodeCanvas.Framework.Task.TaskAgent t = model.overrideAgent;
				result += DeserializeMember(data, null, "overrideAgent", ref t);
				model.overrideAgent = t;
			}

			return result;
		}

		/// <summary>
		/// Constructs a ConditionTaskHeroicSacrifice without looking at the incoming data.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new ConditionTaskHeroicSacrifice();
		}
	}

	/// <summary>
	/// The last of the three converters that cover only the shared members, here for
	/// ConditionTaskHumbleSpirit.
	/// </summary>
	public class ConditionTaskHumbleSpirit_DirectConverter : fsDirectConverter<ConditionTaskHumbleSpirit>, fsIAotConverter {
		private static ConditionTaskHumbleSpirit _defaultModel;

		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{ new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static ConditionTaskHumbleSpirit defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new ConditionTaskHumbleSpirit();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// The default instance fetched here is a ConditionTaskHumbleSpirit of its own; each
		/// converter class holds a separate static field, so no default instance is shared across
		/// converters.
		/// </summary>
		protected override fsResult DoSerialize(ConditionTaskHumbleSpirit model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;
			var defaultInstance = defaultModel;

			result += SerializeMember<System.Boolean>(serialized, null, "_invert", model._invert, defaultInstance._invert);
			result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
			result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskHumbleSpirit model) {
			fsResult result = fsResult.Success;

			{
				System.Boolean t = model._invert;
				result += DeserializeMember(data, null, "_invert", ref t);
				model._invert = t;
			}
			{
				NodeCanvas.Framework.Node t = model._node;
				result += DeserializeMember(data, null, "_node", ref t);
				model._node = t;
			}
			{
				System.Boolean t = model._isActive;
				result += DeserializeMember(data, null, "_isActive", ref t);
				model._isActive = t;
			}
			{
				NodeCanvas.Framework.Task.TaskAgent t = model.overrideAgent;
				result += DeserializeMember(data, null, "overrideAgent", ref t);
				model.overrideAgent = t;
			}

			return result;
		}

		/// <summary>
		/// Every converter in this file builds its model the same way, through the public
		/// parameterless constructor that the table's IsConstructorPublic flag declares.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new ConditionTaskHumbleSpirit();
		}
	}
}
