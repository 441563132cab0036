/*
 * Converts eight task and range types to and from FullSerializer JSON dictionaries without
 * reflection, with one fsDirectConverter for each type. Each converter publishes an
 * fsAotVersionInfo member list and keeps a lazily built default instance. When serializing, it
 * passes each member's value next to that default's value. When deserializing, it reads each
 * member into a temporary copy and writes the copy back onto the model. Every step folds its
 * fsResult into one running result, so a problem with one member does not stop the rest.
 * CreateInstance supplies a fresh instance, and DoDeserialize then fills it in.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	/// <summary>
	/// Converter for DeckTamperTask. Its member list has five blackboard parameters plus _node,
	/// _isActive and overrideAgent, the three members that every task converter in this file lists.
	/// </summary>
	public class DeckTamperTask_DirectConverter : fsDirectConverter<DeckTamperTask>, fsIAotConverter
	{
		/// <summary>
		/// Backing field for defaultModel. It stays null until the first serialization asks for the
		/// default instance.
		/// </summary>
		private static DeckTamperTask _defaultModel;
		/// <summary>
		/// Records each member's C# name, JSON key and storage type as strings, and every JSON key
		/// equals its member name. IsConstructorPublic matches the public constructor that
		/// CreateInstance calls. _node is listed here even though DoSerialize does not write it.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo{IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member{MemberName = "m_cardPrefabs", JsonName = "m_cardPrefabs", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"}, new fsAotVersionInfo.Member{MemberName = "m_depth", JsonName = "m_depth", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member{MemberName = "m_random", JsonName = "m_random", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member{MemberName = "m_transient", JsonName = "m_transient", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member{MemberName = "m_allowTokenShardTransfer", JsonName = "m_allowTokenShardTransfer", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
		/// <summary>
		/// Explicit interface implementation, so the version info is reachable only through an
		/// fsIAotConverter reference.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return _versionInfo; }
		}
		private static DeckTamperTask defaultModel
		{
			get
			{
				// Built on first access and then reused by every later serialization through this
				// converter. A plain new DeckTamperTask supplies the reference values.
				if (_defaultModel == null) _defaultModel = new DeckTamperTask();
				return _defaultModel;
			}
		}
		/// <summary>
		/// Writes seven members into serialized under keys equal to their names. _node is not
		/// written on this side, but DoDeserialize still reads it. Each call receives both the
		/// model's value and the default instance's value for the same member.
		/// </summary>
		protected override fsResult DoSerialize(DeckTamperTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			// Fetched once into a local, so the getter runs once per call rather than once per
			// member.
			DeckTamperTask pref_model = defaultModel;
			// m_cardPrefabs is a blackboard parameter wrapping a list of CardLink. The whole
			// parameter object is handed to SerializeMember.
			result += SerializeMember(serialized, null, "m_cardPrefabs", model.m_cardPrefabs, pref_model.m_cardPrefabs, false);
			result += SerializeMember(serialized, null, "m_depth", model.m_depth, pref_model.m_depth, false);
			result += SerializeMember(serialized, null, "m_random", model.m_random, pref_model.m_random, false);
			result += SerializeMember(serialized, null, "m_transient", model.m_transient, pref_model.m_transient, false);
			result += SerializeMember(serialized, null, "m_allowTokenShardTransfer", model.m_allowTokenShardTransfer, pref_model.m_allowTokenShardTransfer, false);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, pref_model._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, pref_model.overrideAgent, false);
			return result;
		}
		/// <summary>
		/// Reads up to eight members, including _node, onto the existing model passed by ref.
		/// Because there is no early return, a failing member still lets the members after it be
		/// read.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DeckTamperTask model)
		{
			fsResult result = fsResult.Success;
			// A property cannot be passed by ref, so this temporary is what lets the same read
			// pattern serve any member. It starts at the model's current value, so whatever
			// DeserializeMember leaves unchanged is kept.
			var tmp_m_cardPrefabs = model.m_cardPrefabs;
			result += DeserializeMember(data, null, "m_cardPrefabs", ref tmp_m_cardPrefabs);
			// Assigned back straight away, so each member is already on the model before the next
			// read begins.
			model.m_cardPrefabs = tmp_m_cardPrefabs;
			var tmp_m_depth = model.m_depth;
			result += DeserializeMember(data, null, "m_depth", ref tmp_m_depth);
			model.m_depth = tmp_m_depth;
			var tmp_m_random = model.m_random;
			result += DeserializeMember(data, null, "m_random", ref tmp_m_random);
			model.m_random = tmp_m_random;
			var tmp_m_transient = model.m_transient;
			result += DeserializeMember(data, null, "m_transient", ref tmp_m_transient);
			model.m_transient = tmp_m_transient;
			var tmp_m_allowTokenShardTransfer = model.m_allowTokenShardTransfer;
			result += DeserializeMember(data, null, "m_allowTokenShardTransfer", ref tmp_m_allowTokenShardTransfer);
			model.m_allowTokenShardTransfer = tmp_m_allowTokenShardTransfer;
			// _node is read here even though DoSerialize never writes it. Its value therefore
			// depends on what the incoming data carries.
			var tmp__node = model._node;
			result += DeserializeMember(data, null, "_node", ref tmp__node);
			model._node = tmp__node;
			var tmp__isActive = model._isActive;
			result += DeserializeMember(data, null, "_isActive", ref tmp__isActive);
			model._isActive = tmp__isActive;
			var tmp_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);
			model.overrideAgent = tmp_overrideAgent;
			// The combined result holds the messages from all eight reads, not just the last one.
			return result;
		}
		/// <summary>
		/// Ignores both data and storageType and always returns a new DeckTamperTask. Member values
		/// arrive afterwards through DoDeserialize.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new DeckTamperTask();
		}
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	/// <summary>
	/// Converter for Fentera.BBFloatRange, which has three members: Mode and the float parameters
	/// Min and Max. Unlike the task converters, it writes every member it lists.
	/// </summary>
	public class Defiant_BBFloatRange_DirectConverter : fsDirectConverter<Fentera.BBFloatRange>, fsIAotConverter
	{
		private static Fentera.BBFloatRange _defaultModel;
		/// <summary>
		/// Three entries, in the same order that DoSerialize writes them and DoDeserialize reads
		/// them. The storage-type text for Mode is stored exactly as written.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo{IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member{MemberName = "Mode", JsonName = "Mode", StorageType = "Defiant.Range<BBParameter<float>>.ValueMode"}, new fsAotVersionInfo.Member{MemberName = "Min", JsonName = "Min", StorageType = "NodeCanvas.Framework.BBParameter<float>"}, new fsAotVersionInfo.Member{MemberName = "Max", JsonName = "Max", StorageType = "NodeCanvas.Framework.BBParameter<float>"}}};
		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return _versionInfo; }
		}
		private static Fentera.BBFloatRange defaultModel
		{
			get
			{
				// Lazily created default range. Its Mode, Min and Max are passed alongside the
				// live values in DoSerialize.
				if (_defaultModel == null) _defaultModel = new Fentera.BBFloatRange();
				return _defaultModel;
			}
		}
		/// <summary>
		/// Writes Mode, Min and Max, so the set of keys written matches the set read back in
		/// DoDeserialize.
		/// </summary>
		protected override fsResult DoSerialize(Fentera.BBFloatRange model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			Fentera.BBFloatRange pref_model = defaultModel;
			result += SerializeMember(serialized, null, "Mode", model.Mode, pref_model.Mode, false);
			result += SerializeMember(serialized, null, "Min", model.Min, pref_model.Min, false);
			result += SerializeMember(serialized, null, "Max", model.Max, pref_model.Max, false);
			return result;
		}
		/// <summary>
		/// Reads Mode first, then Min, then Max. Each one is assigned to the model before the next
		/// read.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref Fentera.BBFloatRange model)
		{
			fsResult result = fsResult.Success;
			// The temporary starts at the current Mode, so any value DeserializeMember does not
			// replace survives the assignment back.
			var tmp_Mode = model.Mode;
			result += DeserializeMember(data, null, "Mode", ref tmp_Mode);
			model.Mode = tmp_Mode;
			var tmp_Min = model.Min;
			result += DeserializeMember(data, null, "Min", ref tmp_Min);
			model.Min = tmp_Min;
			var tmp_Max = model.Max;
			result += DeserializeMember(data, null, "Max", ref tmp_Max);
			model.Max = tmp_Max;
			return result;
		}
		/// <summary>
		/// Returns a new range built by its public parameterless constructor. data and storageType
		/// are not used.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new Fentera.BBFloatRange();
		}
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	/// <summary>
	/// Converter for DestroySpiceTask, which has none of its own members beyond _node, _isActive
	/// and overrideAgent.
	/// </summary>
	public class DestroySpiceTask_DirectConverter : fsDirectConverter<DestroySpiceTask>, fsIAotConverter
	{
		private static DestroySpiceTask _defaultModel;
		/// <summary>
		/// Only the three members that all the tasks here list. Two of them are written, and all
		/// three are read.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo{IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return _versionInfo; }
		}
		private static DestroySpiceTask defaultModel
		{
			get
			{
				// Default task whose _isActive and overrideAgent are passed next to the live
				// values.
				if (_defaultModel == null) _defaultModel = new DestroySpiceTask();
				return _defaultModel;
			}
		}
		/// <summary>
		/// The only keys written are _isActive and overrideAgent.
		/// </summary>
		protected override fsResult DoSerialize(DestroySpiceTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			DestroySpiceTask pref_model = defaultModel;
			result += SerializeMember(serialized, null, "_isActive", model._isActive, pref_model._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, pref_model.overrideAgent, false);
			return result;
		}
		/// <summary>
		/// Reads _node, _isActive and overrideAgent in that order, each through its own temporary.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DestroySpiceTask model)
		{
			fsResult result = fsResult.Success;
			var tmp__node = model._node;
			result += DeserializeMember(data, null, "_node", ref tmp__node);
			model._node = tmp__node;
			var tmp__isActive = model._isActive;
			result += DeserializeMember(data, null, "_isActive", ref tmp__isActive);
			model._isActive = tmp__isActive;
			var tmp_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);
			model.overrideAgent = tmp_overrideAgent;
			return result;
		}
		/// <summary>
		/// Always a new DestroySpiceTask, regardless of the incoming data.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new DestroySpiceTask();
		}
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	/// <summary>
	/// Converter for DiceRollTask. Its five integer blackboard parameters are m_bonusDice,
	/// m_bonusRerolls, m_target, m_result and m_commonSide.
	/// </summary>
	public class DiceRollTask_DirectConverter : fsDirectConverter<DiceRollTask>, fsIAotConverter
	{
		private static DiceRollTask _defaultModel;
		/// <summary>
		/// Eight entries: the five int parameters followed by _node, _isActive and overrideAgent.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo{IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member{MemberName = "m_bonusDice", JsonName = "m_bonusDice", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member{MemberName = "m_bonusRerolls", JsonName = "m_bonusRerolls", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member{MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member{MemberName = "m_result", JsonName = "m_result", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member{MemberName = "m_commonSide", JsonName = "m_commonSide", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return _versionInfo; }
		}
		private static DiceRollTask defaultModel
		{
			get
			{
				// Shared default DiceRollTask, created the first time DoSerialize runs.
				if (_defaultModel == null) _defaultModel = new DiceRollTask();
				return _defaultModel;
			}
		}
		/// <summary>
		/// Writes the five int parameters in order, then _isActive and overrideAgent, which gives
		/// seven keys against the eight members listed in the version info.
		/// </summary>
		protected override fsResult DoSerialize(DiceRollTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			DiceRollTask pref_model = defaultModel;
			result += SerializeMember(serialized, null, "m_bonusDice", model.m_bonusDice, pref_model.m_bonusDice, false);
			result += SerializeMember(serialized, null, "m_bonusRerolls", model.m_bonusRerolls, pref_model.m_bonusRerolls, false);
			result += SerializeMember(serialized, null, "m_target", model.m_target, pref_model.m_target, false);
			// m_result is stored and restored like the other parameters.
			result += SerializeMember(serialized, null, "m_result", model.m_result, pref_model.m_result, false);
			result += SerializeMember(serialized, null, "m_commonSide", model.m_commonSide, pref_model.m_commonSide, false);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, pref_model._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, pref_model.overrideAgent, false);
			return result;
		}
		/// <summary>
		/// Reads all eight listed members. Accumulating through += keeps going after a failed
		/// member, so the model can end up partly updated.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DiceRollTask model)
		{
			fsResult result = fsResult.Success;
			var tmp_m_bonusDice = model.m_bonusDice;
			result += DeserializeMember(data, null, "m_bonusDice", ref tmp_m_bonusDice);
			model.m_bonusDice = tmp_m_bonusDice;
			var tmp_m_bonusRerolls = model.m_bonusRerolls;
			result += DeserializeMember(data, null, "m_bonusRerolls", ref tmp_m_bonusRerolls);
			model.m_bonusRerolls = tmp_m_bonusRerolls;
			var tmp_m_target = model.m_target;
			result += DeserializeMember(data, null, "m_target", ref tmp_m_target);
			model.m_target = tmp_m_target;
			var tmp_m_result = model.m_result;
			result += DeserializeMember(data, null, "m_result", ref tmp_m_result);
			model.m_result = tmp_m_result;
			var tmp_m_commonSide = model.m_commonSide;
			result += DeserializeMember(data, null, "m_commonSide", ref tmp_m_commonSide);
			model.m_commonSide = tmp_m_commonSide;
			// As in the other task converters, _node is restored only from what the data holds,
			// since DoSerialize never writes it.
			var tmp__node = model._node;
			result += DeserializeMember(data, null, "_node", ref tmp__node);
			model._node = tmp__node;
			var tmp__isActive = model._isActive;
			result += DeserializeMember(data, null, "_isActive", ref tmp__isActive);
			model._isActive = tmp__isActive;
			var tmp_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);
			model.overrideAgent = tmp_overrideAgent;
			return result;
		}
		/// <summary>
		/// Returns a new DiceRollTask. The rolls and targets come from DoDeserialize afterwards.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new DiceRollTask();
		}
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	/// <summary>
	/// Converter for DisableCampfireTask. Its one member of its own is m_mode, whose type is the
	/// nested DisableCampfireTask.Mode.
	/// </summary>
	public class DisableCampfireTask_DirectConverter : fsDirectConverter<DisableCampfireTask>, fsIAotConverter
	{
		private static DisableCampfireTask _defaultModel;
		/// <summary>
		/// Four entries. m_mode is stored as the nested enum type itself, not wrapped in a
		/// blackboard parameter.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo{IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member{MemberName = "m_mode", JsonName = "m_mode", StorageType = "DisableCampfireTask.Mode"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return _versionInfo; }
		}
		private static DisableCampfireTask defaultModel
		{
			get
			{
				// Default task used to supply the comparison value of m_mode along with the two
				// shared members.
				if (_defaultModel == null) _defaultModel = new DisableCampfireTask();
				return _defaultModel;
			}
		}
		/// <summary>
		/// Writes m_mode first, then _isActive and overrideAgent.
		/// </summary>
		protected override fsResult DoSerialize(DisableCampfireTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			DisableCampfireTask pref_model = defaultModel;
			result += SerializeMember(serialized, null, "m_mode", model.m_mode, pref_model.m_mode, false);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, pref_model._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, pref_model.overrideAgent, false);
			return result;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DisableCampfireTask model)
		{
			fsResult result = fsResult.Success;
			// The enum is copied out, read, and assigned back like the reference-typed members.
			var tmp_m_mode = model.m_mode;
			result += DeserializeMember(data, null, "m_mode", ref tmp_m_mode);
			model.m_mode = tmp_m_mode;
			var tmp__node = model._node;
			result += DeserializeMember(data, null, "_node", ref tmp__node);
			model._node = tmp__node;
			var tmp__isActive = model._isActive;
			result += DeserializeMember(data, null, "_isActive", ref tmp__isActive);
			model._isActive = tmp__isActive;
			var tmp_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);
			model.overrideAgent = tmp_overrideAgent;
			return result;
		}
		/// <summary>
		/// Always a new DisableCampfireTask. m_mode is set later by DoDeserialize.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new DisableCampfireTask();
		}
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	/// <summary>
	/// Converter for DisableCompanionCounterTask. Its one member of its own is m_operation, of the
	/// nested OperationType enum.
	/// </summary>
	public class DisableCompanionCounterTask_DirectConverter : fsDirectConverter<DisableCompanionCounterTask>, fsIAotConverter
	{
		private static DisableCompanionCounterTask _defaultModel;
		/// <summary>
		/// Four entries: m_operation, then _node, _isActive and overrideAgent.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo{IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member{MemberName = "m_operation", JsonName = "m_operation", StorageType = "DisableCompanionCounterTask.OperationType"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return _versionInfo; }
		}
		private static DisableCompanionCounterTask defaultModel
		{
			get
			{
				// Default instance supplying the m_operation value passed alongside the live one.
				if (_defaultModel == null) _defaultModel = new DisableCompanionCounterTask();
				return _defaultModel;
			}
		}
		/// <summary>
		/// Three keys are written, and _node is not among them.
		/// </summary>
		protected override fsResult DoSerialize(DisableCompanionCounterTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			DisableCompanionCounterTask pref_model = defaultModel;
			result += SerializeMember(serialized, null, "m_operation", model.m_operation, pref_model.m_operation, false);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, pref_model._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, pref_model.overrideAgent, false);
			return result;
		}
		/// <summary>
		/// Reads m_operation, _node, _isActive and overrideAgent, in the same order the version
		/// info lists them.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DisableCompanionCounterTask model)
		{
			fsResult result = fsResult.Success;
			var tmp_m_operation = model.m_operation;
			result += DeserializeMember(data, null, "m_operation", ref tmp_m_operation);
			model.m_operation = tmp_m_operation;
			var tmp__node = model._node;
			result += DeserializeMember(data, null, "_node", ref tmp__node);
			model._node = tmp__node;
			var tmp__isActive = model._isActive;
			result += DeserializeMember(data, null, "_isActive", ref tmp__isActive);
			model._isActive = tmp__isActive;
			var tmp_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);
			model.overrideAgent = tmp_overrideAgent;
			return result;
		}
		/// <summary>
		/// Returns a new DisableCompanionCounterTask built by its public constructor.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new DisableCompanionCounterTask();
		}
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	/// <summary>
	/// Converter for DisableCompanionStepsTask. It pairs an integer blackboard parameter, m_value,
	/// with the nested OperationType enum m_operation.
	/// </summary>
	public class DisableCompanionStepsTask_DirectConverter : fsDirectConverter<DisableCompanionStepsTask>, fsIAotConverter
	{
		private static DisableCompanionStepsTask _defaultModel;
		/// <summary>
		/// Five entries. m_value is the only blackboard parameter here, and m_operation is a plain
		/// enum.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo{IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member{MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member{MemberName = "m_operation", JsonName = "m_operation", StorageType = "DisableCompanionStepsTask.OperationType"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return _versionInfo; }
		}
		private static DisableCompanionStepsTask defaultModel
		{
			get
			{
				// Created once, then reused as the default for both task-specific members.
				if (_defaultModel == null) _defaultModel = new DisableCompanionStepsTask();
				return _defaultModel;
			}
		}
		/// <summary>
		/// Writes m_value before m_operation, then the shared _isActive and overrideAgent.
		/// </summary>
		protected override fsResult DoSerialize(DisableCompanionStepsTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			DisableCompanionStepsTask pref_model = defaultModel;
			result += SerializeMember(serialized, null, "m_value", model.m_value, pref_model.m_value, false);
			result += SerializeMember(serialized, null, "m_operation", model.m_operation, pref_model.m_operation, false);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, pref_model._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, pref_model.overrideAgent, false);
			return result;
		}
		/// <summary>
		/// Reads the five listed members in list order, and each one lands on the model before the
		/// next read.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DisableCompanionStepsTask model)
		{
			fsResult result = fsResult.Success;
			var tmp_m_value = model.m_value;
			result += DeserializeMember(data, null, "m_value", ref tmp_m_value);
			model.m_value = tmp_m_value;
			var tmp_m_operation = model.m_operation;
			result += DeserializeMember(data, null, "m_operation", ref tmp_m_operation);
			model.m_operation = tmp_m_operation;
			var tmp__node = model._node;
			result += DeserializeMember(data, null, "_node", ref tmp__node);
			model._node = tmp__node;
			var tmp__isActive = model._isActive;
			result += DeserializeMember(data, null, "_isActive", ref tmp__isActive);
			model._isActive = tmp__isActive;
			var tmp_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);
			model.overrideAgent = tmp_overrideAgent;
			return result;
		}
		/// <summary>
		/// Always a new DisableCompanionStepsTask. data and storageType are not consulted.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new DisableCompanionStepsTask();
		}
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	/// <summary>
	/// Converter for DiscardListTask. Its one member of its own is m_cards, a blackboard parameter
	/// holding a list of CardLink.
	/// </summary>
	public class DiscardListTask_DirectConverter : fsDirectConverter<DiscardListTask>, fsIAotConverter
	{
		private static DiscardListTask _defaultModel;
		/// <summary>
		/// m_cards has the same storage type as m_cardPrefabs in the DeckTamperTask converter.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo{IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member{MemberName = "m_cards", JsonName = "m_cards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return _versionInfo; }
		}
		private static DiscardListTask defaultModel
		{
			get
			{
				// Lazily built default, so the m_cards value passed in DoSerialize comes from a
				// fresh task.
				if (_defaultModel == null) _defaultModel = new DiscardListTask();
				return _defaultModel;
			}
		}
		/// <summary>
		/// Writes m_cards along with _isActive and overrideAgent, which makes three keys.
		/// </summary>
		protected override fsResult DoSerialize(DiscardListTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			DiscardListTask pref_model = defaultModel;
			result += SerializeMember(serialized, null, "m_cards", model.m_cards, pref_model.m_cards, false);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, pref_model._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, pref_model.overrideAgent, false);
			return result;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DiscardListTask model)
		{
			fsResult result = fsResult.Success;
			// The parameter object read for m_cards replaces the model's own object only through
			// the assignment that follows.
			var tmp_m_cards = model.m_cards;
			result += DeserializeMember(data, null, "m_cards", ref tmp_m_cards);
			model.m_cards = tmp_m_cards;
			var tmp__node = model._node;
			result += DeserializeMember(data, null, "_node", ref tmp__node);
			model._node = tmp__node;
			var tmp__isActive = model._isActive;
			result += DeserializeMember(data, null, "_isActive", ref tmp__isActive);
			model._isActive = tmp__isActive;
			var tmp_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);
			model.overrideAgent = tmp_overrideAgent;
			return result;
		}
		/// <summary>
		/// Returns a new DiscardListTask. Its card list arrives through DoDeserialize.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new DiscardListTask();
		}
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	/// <summary>
	/// Converter for DiscardTask, which has only the three members shared by every task here.
	/// </summary>
	public class DiscardTask_DirectConverter : fsDirectConverter<DiscardTask>, fsIAotConverter
	{
		private static DiscardTask _defaultModel;
		/// <summary>
		/// Same three-entry list as the DestroySpiceTask converter.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo{IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return _versionInfo; }
		}
		private static DiscardTask defaultModel
		{
			get
			{
				// Default DiscardTask, built on first use and then shared.
				if (_defaultModel == null) _defaultModel = new DiscardTask();
				return _defaultModel;
			}
		}
		/// <summary>
		/// Writes _isActive and overrideAgent only.
		/// </summary>
		protected override fsResult DoSerialize(DiscardTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			DiscardTask pref_model = defaultModel;
			result += SerializeMember(serialized, null, "_isActive", model._isActive, pref_model._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, pref_model.overrideAgent, false);
			return result;
		}
		/// <summary>
		/// Reads _node, _isActive and overrideAgent, then returns the combined result of the three
		/// reads.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref DiscardTask model)
		{
			fsResult result = fsResult.Success;
			var tmp__node = model._node;
			result += DeserializeMember(data, null, "_node", ref tmp__node);
			model._node = tmp__node;
			var tmp__isActive = model._isActive;
			result += DeserializeMember(data, null, "_isActive", ref tmp__isActive);
			model._isActive = tmp__isActive;
			var tmp_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);
			model.overrideAgent = tmp_overrideAgent;
			return result;
		}
		/// <summary>
		/// Always a new DiscardTask. Its members are filled in by DoDeserialize.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new DiscardTask();
		}
	}
}
