/*
 * Defines FullSerializer direct converters for PendulumZoneGroup.Data and its ZoneData, and for
 * seven types that each carry _node, _isActive and overrideAgent members. Each converter copies a
 * fixed set of members to and from JSON keys with the same names. DoSerialize writes members into
 * the dictionary it is given, passing each model value together with the matching value from a
 * lazily built static default instance. CreateInstance supplies a fresh object, and DoDeserialize
 * then fills that object member by member. The fsAotVersionInfo table records the member names,
 * JSON names and storage types each converter was built against, and every per-member result is
 * merged into one fsResult instead of stopping at the first failure.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using UnityEngine;
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;
using Fentera;
using TaskAgent = NodeCanvas.Framework.Task.TaskAgent;


namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
/// <summary>
/// Converts PendulumZoneGroup.Data and its five members: the Zones list, the Moving and
/// GroupDirection blackboard parameters, and the AngleRange and Duration float ranges. This class
/// writes the Zones list as a single member, so the ZoneData entries inside it are not handled
/// here.
/// </summary>
public class PendulumZoneGroup_Data_DirectConverter : fsDirectConverter<PendulumZoneGroup.Data>, fsIAotConverter {
/// <summary>
/// Shared by every instance of this converter, because it is static. It stays null until the
/// defaultModel getter first runs.
/// </summary>
private static PendulumZoneGroup.Data _defaultModel;
/// <summary>
/// Lists this converter's members in the same order that DoDeserialize reads them.
/// IsConstructorPublic agrees with CreateInstance, which calls the public parameterless
/// constructor.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
	IsConstructorPublic = true,
	Members = new fsAotVersionInfo.Member[] {
		new fsAotVersionInfo.Member() {
			// MemberName and JsonName are identical for every entry here, so each member's key in
			// the JSON is simply its C# name.
			MemberName = "Zones",
			JsonName = "Zones",
			StorageType = "System.Collections.Generic.List<PendulumZoneGroup.ZoneData>"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "Moving",
			JsonName = "Moving",
			StorageType = "NodeCanvas.Framework.BBParameter<bool>"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "AngleRange",
			JsonName = "AngleRange",
			StorageType = "Defiant.BBFloatRange"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "Duration",
			JsonName = "Duration",
			StorageType = "Defiant.BBFloatRange"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "GroupDirection",
			JsonName = "GroupDirection",
			StorageType = "NodeCanvas.Framework.BBParameter<PendulumZoneGroup.Direction>"
		}
	}
};
/// <summary>
/// This is an explicit interface implementation, so the table can only be reached through an
/// fsIAotConverter reference, not as a public member of the converter.
/// </summary>
fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
/// <summary>
/// Returns the one default Data instance used by DoSerialize for every call of this converter type.
/// </summary>
private static PendulumZoneGroup.Data defaultModel {
	get {
		// The first access builds the object with its parameterless constructor, and later
		// accesses return that same object. Changing its fields would therefore change the default
		// value seen by every later serialization.
		if (_defaultModel == null) _defaultModel = new PendulumZoneGroup.Data();
		return _defaultModel;
	}
}
/// <summary>
/// Adds the five keys to the caller's dictionary and does not clear or read it. Each
/// SerializeMember call gets the model's value and the default instance's value, and the null
/// argument leaves the choice of converter to the serializer.
/// </summary>
protected override fsResult DoSerialize(PendulumZoneGroup.Data model, Dictionary<string, fsData> serialized) {
	fsResult result = fsResult.Success;
	// Reads the default once so that all five calls compare against the same instance.
	PendulumZoneGroup.Data def = defaultModel;
	// fsResult addition merges outcomes, so a failed member does not stop the rest. For example,
	// if AngleRange fails, Zones, Moving, Duration and GroupDirection are still written, and the
	// returned result is a failure that carries every message.
	result += SerializeMember<List<PendulumZoneGroup.ZoneData>>(serialized, null, "Zones", model.Zones, def.Zones, false);
	result += SerializeMember<BBParameter<bool>>(serialized, null, "Moving", model.Moving, def.Moving, false);
	result += SerializeMember<Fentera.BBFloatRange>(serialized, null, "AngleRange", model.AngleRange, def.AngleRange, false);
	result += SerializeMember<Fentera.BBFloatRange>(serialized, null, "Duration", model.Duration, def.Duration, false);
	result += SerializeMember<BBParameter<PendulumZoneGroup.Direction>>(serialized, null, "GroupDirection", model.GroupDirection, def.GroupDirection, false);
	return result;
}
/// <summary>
/// Fills an existing model rather than building one. For each member it copies the current value
/// into a local, passes that local by ref, and writes it back, because a C# property cannot be
/// passed by ref.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PendulumZoneGroup.Data model) {
	fsResult result = fsResult.Success;
	// Because the local starts as model.Zones, whatever DeserializeMember leaves in it is assigned
	// back. If the call does not replace the local, the model keeps its current list.
	List<PendulumZoneGroup.ZoneData> Zones = model.Zones;
	result += DeserializeMember<List<PendulumZoneGroup.ZoneData>>(data, null, "Zones", ref Zones);
	model.Zones = Zones;
	BBParameter<bool> Moving = model.Moving;
	result += DeserializeMember<BBParameter<bool>>(data, null, "Moving", ref Moving);
	model.Moving = Moving;
	// The local variable is typed Fentera.BBFloatRange, so the value stored back into
	// model.AngleRange must be of that type.
	Fentera.BBFloatRange AngleRange = model.AngleRange;
	result += DeserializeMember<Fentera.BBFloatRange>(data, null, "AngleRange", ref AngleRange);
	model.AngleRange = AngleRange;
	Fentera.BBFloatRange Duration = model.Duration;
	result += DeserializeMember<Fentera.BBFloatRange>(data, null, "Duration", ref Duration);
	model.Duration = Duration;
	// GroupDirection is read last, matching its position in the version table. Results from
	// earlier members have already been merged into result at this point.
	BBParameter<PendulumZoneGroup.Direction> GroupDirection = model.GroupDirection;
	result += DeserializeMember<BBParameter<PendulumZoneGroup.Direction>>(data, null, "GroupDirection", ref GroupDirection);
	model.GroupDirection = GroupDirection;
	return result;
}
/// <summary>
/// Ignores both data and storageType and always returns a new Data instance. The serializer then
/// passes that instance to DoDeserialize as model.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
	return new PendulumZoneGroup.Data();
}
}

/// <summary>
/// Converts ZoneData, which has three members: a float Offset, an ArcSize value and a ChanceType
/// value. In the converter above, ZoneData is the element type of the Zones list.
/// </summary>
public class PendulumZoneGroup_ZoneData_DirectConverter : fsDirectConverter<PendulumZoneGroup.ZoneData>, fsIAotConverter {
/// <summary>
/// This static is separate from the one in the Data converter, so each converter type keeps its own
/// default object.
/// </summary>
private static PendulumZoneGroup.ZoneData _defaultModel;
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
	IsConstructorPublic = true,
	Members = new fsAotVersionInfo.Member[] {
		new fsAotVersionInfo.Member() {
			// StorageType values are plain strings, so the compiler does not check them. Renaming
			// or retyping a ZoneData member leaves these entries unchanged until they are edited
			// by hand.
			MemberName = "Offset",
			JsonName = "Offset",
			StorageType = "float"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "ArcSize",
			JsonName = "ArcSize",
			StorageType = "Pendulum.ArcSize"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "ChanceType",
			JsonName = "ChanceType",
			StorageType = "ChanceType"
		}
	}
};
fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
/// <summary>
/// Works like the Data converter's getter: the instance is created once on first use and then
/// reused.
/// </summary>
private static PendulumZoneGroup.ZoneData defaultModel {
	get {
		if (_defaultModel == null) _defaultModel = new PendulumZoneGroup.ZoneData();
		return _defaultModel;
	}
}
/// <summary>
/// Writes exactly three keys: Offset, ArcSize and ChanceType. Each one is paired with the default
/// instance's value for the same member.
/// </summary>
protected override fsResult DoSerialize(PendulumZoneGroup.ZoneData model, Dictionary<string, fsData> serialized) {
	fsResult result = fsResult.Success;
	PendulumZoneGroup.ZoneData def = defaultModel;
	// System.Single is the same type as float, so this call matches the "float" StorageType string
	// in the table.
	result += SerializeMember<System.Single>(serialized, null, "Offset", model.Offset, def.Offset, false);
	result += SerializeMember<Pendulum.ArcSize>(serialized, null, "ArcSize", model.ArcSize, def.ArcSize, false);
	result += SerializeMember<ChanceType>(serialized, null, "ChanceType", model.ChanceType, def.ChanceType, false);
	return result;
}
/// <summary>
/// Reads the same three keys in table order, using the local-then-assign pattern so that members
/// exposed as properties also work.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PendulumZoneGroup.ZoneData model) {
	fsResult result = fsResult.Success;
	// The local starts at the model's current Offset, so a value the model already holds is what
	// gets written back if nothing replaces it.
	System.Single Offset = model.Offset;
	result += DeserializeMember<System.Single>(data, null, "Offset", ref Offset);
	model.Offset = Offset;
	Pendulum.ArcSize ArcSize = model.ArcSize;
	result += DeserializeMember<Pendulum.ArcSize>(data, null, "ArcSize", ref ArcSize);
	model.ArcSize = ArcSize;
	// The local variable has the same name as its type, ChanceType. In C# this still resolves
	// correctly, but renaming one without the other changes which of the two a later reference
	// means.
	ChanceType ChanceType = model.ChanceType;
	result += DeserializeMember<ChanceType>(data, null, "ChanceType", ref ChanceType);
	model.ChanceType = ChanceType;
	return result;
}
/// <summary>
/// Ignores its arguments and returns a new ZoneData with constructor defaults, which DoDeserialize
/// then overwrites.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
	return new PendulumZoneGroup.ZoneData();
}
}

/// <summary>
/// Converts ProcessEncounterTask. Its version table contains only three entries, _node, _isActive
/// and overrideAgent, which are the same three that end every other task converter in this file.
/// </summary>
public class ProcessEncounterTask_DirectConverter : fsDirectConverter<ProcessEncounterTask>, fsIAotConverter {
/// <summary>
/// Static default used by DoSerialize, created on first read of defaultModel and kept for the
/// lifetime of the type.
/// </summary>
private static ProcessEncounterTask _defaultModel;
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
	IsConstructorPublic = true,
	Members = new fsAotVersionInfo.Member[] {
		new fsAotVersionInfo.Member() {
			// _node has the storage type NodeCanvas.Framework.Node, and DoDeserialize reads it by
			// that declared type.
			MemberName = "_node",
			JsonName = "_node",
			StorageType = "NodeCanvas.Framework.Node"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_isActive",
			JsonName = "_isActive",
			StorageType = "bool"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "overrideAgent",
			JsonName = "overrideAgent",
			StorageType = "NodeCanvas.Framework.Task.TaskAgent"
		}
	}
};
/// <summary>
/// Exposes the per-instance table through the interface only. Each converter instance builds its
/// own copy of the table when it is constructed.
/// </summary>
fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
private static ProcessEncounterTask defaultModel {
	get {
		if (_defaultModel == null) _defaultModel = new ProcessEncounterTask();
		return _defaultModel;
	}
}
/// <summary>
/// Writes only _isActive and overrideAgent. The _node entry is listed in the table and read by
/// DoDeserialize, but no SerializeMember call here writes it.
/// </summary>
protected override fsResult DoSerialize(ProcessEncounterTask model, Dictionary<string, fsData> serialized) {
	fsResult result = fsResult.Success;
	ProcessEncounterTask def = defaultModel;
	result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, def._isActive, false);
	// TaskAgent is the alias declared in the usings for NodeCanvas.Framework.Task.TaskAgent.
	result += SerializeMember<TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, def.overrideAgent, false);
	return result;
}
/// <summary>
/// Reads _node, then _isActive, then overrideAgent. Each local starts from the model's value, so
/// any member that DeserializeMember leaves unchanged keeps its current value.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ProcessEncounterTask model) {
	fsResult result = fsResult.Success;
	NodeCanvas.Framework.Node _node = model._node;
	result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _node);
	model._node = _node;
	System.Boolean _isActive = model._isActive;
	result += DeserializeMember<System.Boolean>(data, null, "_isActive", ref _isActive);
	model._isActive = _isActive;
	TaskAgent overrideAgent = model.overrideAgent;
	result += DeserializeMember<TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
	model.overrideAgent = overrideAgent;
	return result;
}
/// <summary>
/// Always returns a plain new ProcessEncounterTask, whatever the JSON contains.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
	return new ProcessEncounterTask();
}
}

/// <summary>
/// Converts PromptCardTask: three VariableString texts for the prompt, confirm and cancel labels,
/// two ActionTask members, and the common _node, _isActive and overrideAgent members.
/// </summary>
public class PromptCardTask_DirectConverter : fsDirectConverter<PromptCardTask>, fsIAotConverter {
private static PromptCardTask _defaultModel;
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
	IsConstructorPublic = true,
	Members = new fsAotVersionInfo.Member[] {
		new fsAotVersionInfo.Member() {
			// The table lists the texts first, then the two tasks, then the common members.
			// DoDeserialize reads the members in this same order.
			MemberName = "m_promptText",
			JsonName = "m_promptText",
			StorageType = "VariableString"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "m_confirmText",
			JsonName = "m_confirmText",
			StorageType = "VariableString"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "m_cancelText",
			JsonName = "m_cancelText",
			StorageType = "VariableString"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "m_confirmTask",
			JsonName = "m_confirmTask",
			StorageType = "NodeCanvas.Framework.ActionTask"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "m_cancelTask",
			JsonName = "m_cancelTask",
			StorageType = "NodeCanvas.Framework.ActionTask"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_node",
			JsonName = "_node",
			StorageType = "NodeCanvas.Framework.Node"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_isActive",
			JsonName = "_isActive",
			StorageType = "bool"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "overrideAgent",
			JsonName = "overrideAgent",
			StorageType = "NodeCanvas.Framework.Task.TaskAgent"
		}
	}
};
/// <summary>
/// The eight entries here match the eight DeserializeMember calls below one to one.
/// </summary>
fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
/// <summary>
/// Creates one shared PromptCardTask on first access, and that object then supplies the default for
/// every text and task member.
/// </summary>
private static PromptCardTask defaultModel {
	get {
		if (_defaultModel == null) _defaultModel = new PromptCardTask();
		return _defaultModel;
	}
}
/// <summary>
/// Writes seven keys. As in the other task converters, _node is not among them, while the five
/// members specific to PromptCardTask are all written.
/// </summary>
protected override fsResult DoSerialize(PromptCardTask model, Dictionary<string, fsData> serialized) {
	fsResult result = fsResult.Success;
	PromptCardTask def = defaultModel;
	result += SerializeMember<VariableString>(serialized, null, "m_promptText", model.m_promptText, def.m_promptText, false);
	result += SerializeMember<VariableString>(serialized, null, "m_confirmText", model.m_confirmText, def.m_confirmText, false);
	result += SerializeMember<VariableString>(serialized, null, "m_cancelText", model.m_cancelText, def.m_cancelText, false);
	// m_confirmTask and m_cancelTask are nested ActionTask objects. They are passed to
	// SerializeMember typed as ActionTask, not written field by field here.
	result += SerializeMember<NodeCanvas.Framework.ActionTask>(serialized, null, "m_confirmTask", model.m_confirmTask, def.m_confirmTask, false);
	result += SerializeMember<NodeCanvas.Framework.ActionTask>(serialized, null, "m_cancelTask", model.m_cancelTask, def.m_cancelTask, false);
	result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, def._isActive, false);
	result += SerializeMember<TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, def.overrideAgent, false);
	return result;
}
/// <summary>
/// Restores all eight members, including _node, using the copy, ref and assign-back sequence for
/// each one.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PromptCardTask model) {
	fsResult result = fsResult.Success;
	// The prompt text is read first. If it fails, the merged result records the failure but
	// reading continues with m_confirmText.
	VariableString m_promptText = model.m_promptText;
	result += DeserializeMember<VariableString>(data, null, "m_promptText", ref m_promptText);
	model.m_promptText = m_promptText;
	VariableString m_confirmText = model.m_confirmText;
	result += DeserializeMember<VariableString>(data, null, "m_confirmText", ref m_confirmText);
	model.m_confirmText = m_confirmText;
	VariableString m_cancelText = model.m_cancelText;
	result += DeserializeMember<VariableString>(data, null, "m_cancelText", ref m_cancelText);
	model.m_cancelText = m_cancelText;
	// The two ActionTask members are read typed as ActionTask, which matches the
	// "NodeCanvas.Framework.ActionTask" StorageType entries.
	NodeCanvas.Framework.ActionTask m_confirmTask = model.m_confirmTask;
	result += DeserializeMember<NodeCanvas.Framework.ActionTask>(data, null, "m_confirmTask", ref m_confirmTask);
	model.m_confirmTask = m_confirmTask;
	NodeCanvas.Framework.ActionTask m_cancelTask = model.m_cancelTask;
	result += DeserializeMember<NodeCanvas.Framework.ActionTask>(data, null, "m_cancelTask", ref m_cancelTask);
	model.m_cancelTask = m_cancelTask;
	NodeCanvas.Framework.Node _node = model._node;
	result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _node);
	model._node = _node;
	System.Boolean _isActive = model._isActive;
	result += DeserializeMember<System.Boolean>(data, null, "_isActive", ref _isActive);
	model._isActive = _isActive;
	TaskAgent overrideAgent = model.overrideAgent;
	result += DeserializeMember<TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
	model.overrideAgent = overrideAgent;
	return result;
}
/// <summary>
/// Ignores its arguments and returns a new PromptCardTask built through its public constructor.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
	return new PromptCardTask();
}
}

/// <summary>
/// Converts PutAbilityAttackCounterInBB: an int blackboard parameter m_value and a bool blackboard
/// parameter m_original, plus the common members. Its keys and types match
/// PutArtifactQuantityInBB_DirectConverter entry for entry.
/// </summary>
public class PutAbilityAttackCounterInBB_DirectConverter : fsDirectConverter<PutAbilityAttackCounterInBB>, fsIAotConverter {
private static PutAbilityAttackCounterInBB _defaultModel;
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
	IsConstructorPublic = true,
	Members = new fsAotVersionInfo.Member[] {
		new fsAotVersionInfo.Member() {
			// The table spells the type as BBParameter<int>, while the code below uses
			// BBParameter<System.Int32>. Both name the same type.
			MemberName = "m_value",
			JsonName = "m_value",
			StorageType = "NodeCanvas.Framework.BBParameter<int>"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "m_original",
			JsonName = "m_original",
			StorageType = "NodeCanvas.Framework.BBParameter<bool>"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_node",
			JsonName = "_node",
			StorageType = "NodeCanvas.Framework.Node"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_isActive",
			JsonName = "_isActive",
			StorageType = "bool"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "overrideAgent",
			JsonName = "overrideAgent",
			StorageType = "NodeCanvas.Framework.Task.TaskAgent"
		}
	}
};
fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
/// <summary>
/// Lazily builds the shared default PutAbilityAttackCounterInBB that DoSerialize reads from.
/// </summary>
private static PutAbilityAttackCounterInBB defaultModel {
	get {
		if (_defaultModel == null) _defaultModel = new PutAbilityAttackCounterInBB();
		return _defaultModel;
	}
}
/// <summary>
/// Writes four keys in this order: m_value, m_original, _isActive, overrideAgent.
/// </summary>
protected override fsResult DoSerialize(PutAbilityAttackCounterInBB model, Dictionary<string, fsData> serialized) {
	fsResult result = fsResult.Success;
	PutAbilityAttackCounterInBB def = defaultModel;
	result += SerializeMember<BBParameter<System.Int32>>(serialized, null, "m_value", model.m_value, def.m_value, false);
	// The result from m_original is merged with the result from m_value, so the method returns one
	// combined outcome for all four writes.
	result += SerializeMember<BBParameter<System.Boolean>>(serialized, null, "m_original", model.m_original, def.m_original, false);
	result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, def._isActive, false);
	result += SerializeMember<TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, def.overrideAgent, false);
	return result;
}
/// <summary>
/// Reads five keys, with _node placed between the two blackboard parameters and the two common
/// flags, which is the order of the version table.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutAbilityAttackCounterInBB model) {
	fsResult result = fsResult.Success;
	BBParameter<System.Int32> m_value = model.m_value;
	result += DeserializeMember<BBParameter<System.Int32>>(data, null, "m_value", ref m_value);
	model.m_value = m_value;
	BBParameter<System.Boolean> m_original = model.m_original;
	result += DeserializeMember<BBParameter<System.Boolean>>(data, null, "m_original", ref m_original);
	model.m_original = m_original;
	NodeCanvas.Framework.Node _node = model._node;
	result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _node);
	model._node = _node;
	System.Boolean _isActive = model._isActive;
	result += DeserializeMember<System.Boolean>(data, null, "_isActive", ref _isActive);
	model._isActive = _isActive;
	TaskAgent overrideAgent = model.overrideAgent;
	result += DeserializeMember<TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
	model.overrideAgent = overrideAgent;
	return result;
}
/// <summary>
/// Returns a fresh instance for DoDeserialize to fill, without looking at the data.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
	return new PutAbilityAttackCounterInBB();
}
}

/// <summary>
/// Converts PutAIClassTypeInBB, whose only member of its own is the AIClassType blackboard
/// parameter m_value.
/// </summary>
public class PutAIClassTypeInBB_DirectConverter : fsDirectConverter<PutAIClassTypeInBB>, fsIAotConverter {
private static PutAIClassTypeInBB _defaultModel;
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
	IsConstructorPublic = true,
	Members = new fsAotVersionInfo.Member[] {
		new fsAotVersionInfo.Member() {
			// m_value is the first entry, ahead of the three common ones, which is the same layout
			// used by PutCardTypeInBB and PutCreatureTypeInBB.
			MemberName = "m_value",
			JsonName = "m_value",
			StorageType = "NodeCanvas.Framework.BBParameter<AIClassType>"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_node",
			JsonName = "_node",
			StorageType = "NodeCanvas.Framework.Node"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_isActive",
			JsonName = "_isActive",
			StorageType = "bool"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "overrideAgent",
			JsonName = "overrideAgent",
			StorageType = "NodeCanvas.Framework.Task.TaskAgent"
		}
	}
};
fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
private static PutAIClassTypeInBB defaultModel {
	get {
		if (_defaultModel == null) _defaultModel = new PutAIClassTypeInBB();
		return _defaultModel;
	}
}
/// <summary>
/// Writes m_value, _isActive and overrideAgent, each paired with the value from the shared default
/// instance.
/// </summary>
protected override fsResult DoSerialize(PutAIClassTypeInBB model, Dictionary<string, fsData> serialized) {
	fsResult result = fsResult.Success;
	PutAIClassTypeInBB def = defaultModel;
	result += SerializeMember<BBParameter<AIClassType>>(serialized, null, "m_value", model.m_value, def.m_value, false);
	result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, def._isActive, false);
	result += SerializeMember<TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, def.overrideAgent, false);
	return result;
}
/// <summary>
/// Reads m_value, _node, _isActive and overrideAgent, in table order.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutAIClassTypeInBB model) {
	fsResult result = fsResult.Success;
	BBParameter<AIClassType> m_value = model.m_value;
	result += DeserializeMember<BBParameter<AIClassType>>(data, null, "m_value", ref m_value);
	model.m_value = m_value;
	NodeCanvas.Framework.Node _node = model._node;
	result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _node);
	model._node = _node;
	System.Boolean _isActive = model._isActive;
	result += DeserializeMember<System.Boolean>(data, null, "_isActive", ref _isActive);
	model._isActive = _isActive;
	TaskAgent overrideAgent = model.overrideAgent;
	result += DeserializeMember<TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
	model.overrideAgent = overrideAgent;
	return result;
}
/// <summary>
/// Always returns a new PutAIClassTypeInBB.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
	return new PutAIClassTypeInBB();
}
}

/// <summary>
/// Converts PutArtifactQuantityInBB: an int m_value and a bool m_original as blackboard parameters,
/// followed by the common members.
/// </summary>
public class PutArtifactQuantityInBB_DirectConverter : fsDirectConverter<PutArtifactQuantityInBB>, fsIAotConverter {
private static PutArtifactQuantityInBB _defaultModel;
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
	IsConstructorPublic = true,
	Members = new fsAotVersionInfo.Member[] {
		new fsAotVersionInfo.Member() {
			MemberName = "m_value",
			JsonName = "m_value",
			StorageType = "NodeCanvas.Framework.BBParameter<int>"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "m_original",
			JsonName = "m_original",
			StorageType = "NodeCanvas.Framework.BBParameter<bool>"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_node",
			JsonName = "_node",
			StorageType = "NodeCanvas.Framework.Node"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_isActive",
			JsonName = "_isActive",
			StorageType = "bool"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "overrideAgent",
			JsonName = "overrideAgent",
			StorageType = "NodeCanvas.Framework.Task.TaskAgent"
		}
	}
};
fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
/// <summary>
/// Lazily builds and then reuses the default PutArtifactQuantityInBB.
/// </summary>
private static PutArtifactQuantityInBB defaultModel {
	get {
		if (_defaultModel == null) _defaultModel = new PutArtifactQuantityInBB();
		return _defaultModel;
	}
}
/// <summary>
/// Writes four keys and returns the merged result of all four SerializeMember calls.
/// </summary>
protected override fsResult DoSerialize(PutArtifactQuantityInBB model, Dictionary<string, fsData> serialized) {
	fsResult result = fsResult.Success;
	PutArtifactQuantityInBB def = defaultModel;
	result += SerializeMember<BBParameter<System.Int32>>(serialized, null, "m_value", model.m_value, def.m_value, false);
	result += SerializeMember<BBParameter<System.Boolean>>(serialized, null, "m_original", model.m_original, def.m_original, false);
	result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, def._isActive, false);
	result += SerializeMember<TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, def.overrideAgent, false);
	return result;
}
/// <summary>
/// Reads five keys, including _node, and stores each value back on the model after its
/// DeserializeMember call.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutArtifactQuantityInBB model) {
	fsResult result = fsResult.Success;
	BBParameter<System.Int32> m_value = model.m_value;
	result += DeserializeMember<BBParameter<System.Int32>>(data, null, "m_value", ref m_value);
	model.m_value = m_value;
	BBParameter<System.Boolean> m_original = model.m_original;
	result += DeserializeMember<BBParameter<System.Boolean>>(data, null, "m_original", ref m_original);
	model.m_original = m_original;
	NodeCanvas.Framework.Node _node = model._node;
	result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _node);
	model._node = _node;
	System.Boolean _isActive = model._isActive;
	result += DeserializeMember<System.Boolean>(data, null, "_isActive", ref _isActive);
	model._isActive = _isActive;
	TaskAgent overrideAgent = model.overrideAgent;
	result += DeserializeMember<TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
	model.overrideAgent = overrideAgent;
	return result;
}
/// <summary>
/// Ignores its arguments and returns a new PutArtifactQuantityInBB.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
	return new PutArtifactQuantityInBB();
}
}

/// <summary>
/// Converts PutCardTypeInBB, a single CardType blackboard parameter m_value plus the common
/// members. Its layout matches the AIClassType and CreatureType converters, differing only in the
/// parameter's type.
/// </summary>
public class PutCardTypeInBB_DirectConverter : fsDirectConverter<PutCardTypeInBB>, fsIAotConverter {
private static PutCardTypeInBB _defaultModel;
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
	IsConstructorPublic = true,
	Members = new fsAotVersionInfo.Member[] {
		new fsAotVersionInfo.Member() {
			MemberName = "m_value",
			JsonName = "m_value",
			StorageType = "NodeCanvas.Framework.BBParameter<CardType>"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_node",
			JsonName = "_node",
			StorageType = "NodeCanvas.Framework.Node"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_isActive",
			JsonName = "_isActive",
			StorageType = "bool"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "overrideAgent",
			JsonName = "overrideAgent",
			StorageType = "NodeCanvas.Framework.Task.TaskAgent"
		}
	}
};
fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
private static PutCardTypeInBB defaultModel {
	get {
		if (_defaultModel == null) _defaultModel = new PutCardTypeInBB();
		return _defaultModel;
	}
}
/// <summary>
/// Writes m_value, _isActive and overrideAgent.
/// </summary>
protected override fsResult DoSerialize(PutCardTypeInBB model, Dictionary<string, fsData> serialized) {
	fsResult result = fsResult.Success;
	PutCardTypeInBB def = defaultModel;
	result += SerializeMember<BBParameter<CardType>>(serialized, null, "m_value", model.m_value, def.m_value, false);
	result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, def._isActive, false);
	result += SerializeMember<TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, def.overrideAgent, false);
	return result;
}
/// <summary>
/// Reads m_value, _node, _isActive and overrideAgent, each through a local that starts with the
/// model's current value.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutCardTypeInBB model) {
	fsResult result = fsResult.Success;
	BBParameter<CardType> m_value = model.m_value;
	result += DeserializeMember<BBParameter<CardType>>(data, null, "m_value", ref m_value);
	model.m_value = m_value;
	NodeCanvas.Framework.Node _node = model._node;
	result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _node);
	model._node = _node;
	System.Boolean _isActive = model._isActive;
	result += DeserializeMember<System.Boolean>(data, null, "_isActive", ref _isActive);
	model._isActive = _isActive;
	TaskAgent overrideAgent = model.overrideAgent;
	result += DeserializeMember<TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
	model.overrideAgent = overrideAgent;
	return result;
}
/// <summary>
/// Returns a new PutCardTypeInBB for DoDeserialize to fill.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
	return new PutCardTypeInBB();
}
}

/// <summary>
/// Converts PutCreatureTypeInBB, a single CreatureType blackboard parameter m_value plus the common
/// _node, _isActive and overrideAgent members.
/// </summary>
public class PutCreatureTypeInBB_DirectConverter : fsDirectConverter<PutCreatureTypeInBB>, fsIAotConverter {
private static PutCreatureTypeInBB _defaultModel;
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
	IsConstructorPublic = true,
	Members = new fsAotVersionInfo.Member[] {
		new fsAotVersionInfo.Member() {
			// The type argument in this StorageType string must stay in step with the
			// BBParameter<CreatureType> used in the calls below, because nothing checks the
			// string.
			MemberName = "m_value",
			JsonName = "m_value",
			StorageType = "NodeCanvas.Framework.BBParameter<CreatureType>"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_node",
			JsonName = "_node",
			StorageType = "NodeCanvas.Framework.Node"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "_isActive",
			JsonName = "_isActive",
			StorageType = "bool"
		},
		new fsAotVersionInfo.Member() {
			MemberName = "overrideAgent",
			JsonName = "overrideAgent",
			StorageType = "NodeCanvas.Framework.Task.TaskAgent"
		}
	}
};
fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
/// <summary>
/// Creates the default PutCreatureTypeInBB on first access and returns that same object afterwards.
/// </summary>
private static PutCreatureTypeInBB defaultModel {
	get {
		if (_defaultModel == null) _defaultModel = new PutCreatureTypeInBB();
		return _defaultModel;
	}
}
/// <summary>
/// Writes three keys. A failure on m_value still lets _isActive and overrideAgent be written,
/// because the results are merged rather than returned early.
/// </summary>
protected override fsResult DoSerialize(PutCreatureTypeInBB model, Dictionary<string, fsData> serialized) {
	fsResult result = fsResult.Success;
	PutCreatureTypeInBB def = defaultModel;
	result += SerializeMember<BBParameter<CreatureType>>(serialized, null, "m_value", model.m_value, def.m_value, false);
	result += SerializeMember<System.Boolean>(serialized, null, "_isActive", model._isActive, def._isActive, false);
	result += SerializeMember<TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, def.overrideAgent, false);
	return result;
}
/// <summary>
/// Reads four keys in table order and returns the combined outcome of all four reads.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PutCreatureTypeInBB model) {
	fsResult result = fsResult.Success;
	BBParameter<CreatureType> m_value = model.m_value;
	result += DeserializeMember<BBParameter<CreatureType>>(data, null, "m_value", ref m_value);
	model.m_value = m_value;
	NodeCanvas.Framework.Node _node = model._node;
	result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref _node);
	model._node = _node;
	System.Boolean _isActive = model._isActive;
	result += DeserializeMember<System.Boolean>(data, null, "_isActive", ref _isActive);
	model._isActive = _isActive;
	TaskAgent overrideAgent = model.overrideAgent;
	result += DeserializeMember<TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
	model.overrideAgent = overrideAgent;
	return result;
}
/// <summary>
/// Ignores both arguments and returns a new PutCreatureTypeInBB built through its public
/// constructor.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
	return new PutCreatureTypeInBB();
}
}
}
