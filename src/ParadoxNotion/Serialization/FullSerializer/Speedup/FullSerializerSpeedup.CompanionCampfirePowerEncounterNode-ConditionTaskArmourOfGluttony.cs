/*
 * Eight FullSerializer direct converters turn NodeCanvas node and task objects into keyed
 * dictionaries and back, one converter class per model type, each handling its fields under fixed
 * key names. CreateInstance supplies a fresh object, and DoDeserialize then copies each keyed
 * entry of the data dictionary into that object's fields. DoSerialize does the reverse, adding one
 * dictionary entry per handled field. Each converter also keeps a lazily built static default
 * instance, whose matching field value is passed with every SerializeMember call, and a version
 * info listing member names, keys and storage types. Per-member results are summed into one
 * fsResult, so every member is attempted even after an earlier one fails.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
/// <summary>
/// Converter for CompanionCampfirePowerEncounterNode. It writes and reads the same nine keys, which
/// makes it the only converter here whose DoSerialize and DoDeserialize lists match exactly.
/// </summary>
public class CompanionCampfirePowerEncounterNode_DirectConverter : fsDirectConverter<CompanionCampfirePowerEncounterNode>, fsIAotConverter {
/// <summary>
/// This field is static, so every instance of this converter class shares it. It stays null until
/// the defaultModel getter first runs, which happens inside DoSerialize.
/// </summary>
private static CompanionCampfirePowerEncounterNode _defaultModel;
/// <summary>
/// Lists nine members with name, key and storage type. Each JsonName equals its MemberName, so the
/// keys are the same strings passed to SerializeMember and DeserializeMember below; renaming a key
/// means changing it here and in both methods together. IsConstructorPublic is true, which matches
/// the public parameterless constructor that CreateInstance calls.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "m_conditions", JsonName = "m_conditions", StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.ConditionTask>"}, new fsAotVersionInfo.Member() {MemberName = "m_bbPrimer", JsonName = "m_bbPrimer", StorageType = "BlackboardPrimer"}, new fsAotVersionInfo.Member() {MemberName = "isChecked", JsonName = "isChecked", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_position", JsonName = "_position", StorageType = "UnityEngine.Vector2"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}, new fsAotVersionInfo.Member() {MemberName = "_tag", JsonName = "_tag", StorageType = "string"}, new fsAotVersionInfo.Member() {MemberName = "_comment", JsonName = "_comment", StorageType = "string"}, new fsAotVersionInfo.Member() {MemberName = "_isBreakpoint", JsonName = "_isBreakpoint", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_collapsed", JsonName = "_collapsed", StorageType = "bool"}}};
public CompanionCampfirePowerEncounterNode_DirectConverter() {
}
/// <summary>
/// This is an explicit interface implementation, so the version info can only be reached through an
/// fsIAotConverter reference, not as a public member of the converter class.
/// </summary>
fsAotVersionInfo fsIAotConverter.VersionInfo {
get {
return _versionInfo;
}
}
/// <summary>
/// Builds the default instance on the first read and returns that same object on every later read.
/// For example, the first DoSerialize call constructs it, and later calls from any instance of this
/// converter reuse it without constructing again.
/// </summary>
private static CompanionCampfirePowerEncounterNode defaultModel {
get {
if (_defaultModel  ==  null) {
_defaultModel = new CompanionCampfirePowerEncounterNode();
}
return _defaultModel;
}
}
/// <summary>
/// Writes the nine fields of model into serialized, one key per field, and returns the combined
/// result of the nine writes. Each call also receives the default instance's matching field, while
/// skipDefaultValue is false for every member.
/// </summary>
protected override fsResult DoSerialize(CompanionCampfirePowerEncounterNode model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
fsResult fsResult_ = fsResult.Success;
// The default instance is read once into a local, so the lazy getter runs once per call rather
// than once per member.
CompanionCampfirePowerEncounterNode defaultModelInstance = defaultModel;
fsResult_ += this.SerializeMember<System.Collections.Generic.List<NodeCanvas.Framework.ConditionTask>>(/* serialized: */serialized, /* context: */null, /* name: */"m_conditions", /* model: */model.m_conditions, /* default: */defaultModelInstance.m_conditions, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<BlackboardPrimer>(/* serialized: */serialized, /* context: */null, /* name: */"m_bbPrimer", /* model: */model.m_bbPrimer, /* default: */defaultModelInstance.m_bbPrimer, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"isChecked", /* model: */model.isChecked, /* default: */defaultModelInstance.isChecked, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<UnityEngine.Vector2>(/* serialized: */serialized, /* context: */null, /* name: */"_position", /* model: */model._position, /* default: */defaultModelInstance._position, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<string>(/* serialized: */serialized, /* context: */null, /* name: */"_name", /* model: */model._name, /* default: */defaultModelInstance._name, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<string>(/* serialized: */serialized, /* context: */null, /* name: */"_tag", /* model: */model._tag, /* default: */defaultModelInstance._tag, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<string>(/* serialized: */serialized, /* context: */null, /* name: */"_comment", /* model: */model._comment, /* default: */defaultModelInstance._comment, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_isBreakpoint", /* model: */model._isBreakpoint, /* default: */defaultModelInstance._isBreakpoint, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_collapsed", /* model: */model._collapsed, /* default: */defaultModelInstance._collapsed, /* skipDefaultValue: */false);
// Holds the combined outcome of all nine member writes. Nothing above returns early, so a failing
// member does not keep later members from being written.
return fsResult_;
}
/// <summary>
/// Fills model from data, member by member in version-info order. The method assigns into the
/// fields of model rather than replacing the reference, so the object that CreateInstance returned
/// is the one that ends up populated.
/// </summary>
protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref CompanionCampfirePowerEncounterNode model) {
fsResult fsResult_ = fsResult.Success;
System.Collections.Generic.List<NodeCanvas.Framework.ConditionTask> model_m_conditionsTemp = model.m_conditions;
// Whatever DeserializeMember assigns to the out temporary is written back on the next line. So
// once the call returns, the field holds the callee's value, whether or not data had a matching
// entry.
fsResult_ += this.DeserializeMember<System.Collections.Generic.List<NodeCanvas.Framework.ConditionTask>>(data, /* context: */null, /* name: */"m_conditions", /* model: */out model_m_conditionsTemp);
model.m_conditions = model_m_conditionsTemp;
BlackboardPrimer model_m_bbPrimerTemp = model.m_bbPrimer;
fsResult_ += this.DeserializeMember<BlackboardPrimer>(data, /* context: */null, /* name: */"m_bbPrimer", /* model: */out model_m_bbPrimerTemp);
model.m_bbPrimer = model_m_bbPrimerTemp;
bool model_isCheckedTemp = model.isChecked;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"isChecked", /* model: */out model_isCheckedTemp);
model.isChecked = model_isCheckedTemp;
// Vector2 is a value type, so the temporary is a separate copy. The field changes only at the
// assignment on the following line.
UnityEngine.Vector2 model__positionTemp = model._position;
fsResult_ += this.DeserializeMember<UnityEngine.Vector2>(data, /* context: */null, /* name: */"_position", /* model: */out model__positionTemp);
model._position = model__positionTemp;
// The three string members, _name, _tag and _comment, follow the same read-then-assign pattern,
// each under its own key.
string model__nameTemp = model._name;
fsResult_ += this.DeserializeMember<string>(data, /* context: */null, /* name: */"_name", /* model: */out model__nameTemp);
model._name = model__nameTemp;
string model__tagTemp = model._tag;
fsResult_ += this.DeserializeMember<string>(data, /* context: */null, /* name: */"_tag", /* model: */out model__tagTemp);
model._tag = model__tagTemp;
string model__commentTemp = model._comment;
fsResult_ += this.DeserializeMember<string>(data, /* context: */null, /* name: */"_comment", /* model: */out model__commentTemp);
model._comment = model__commentTemp;
// The two trailing bool flags are read last, matching their position in the version info and in
// DoSerialize.
bool model__isBreakpointTemp = model._isBreakpoint;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_isBreakpoint", /* model: */out model__isBreakpointTemp);
model._isBreakpoint = model__isBreakpointTemp;
bool model__collapsedTemp = model._collapsed;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_collapsed", /* model: */out model__collapsedTemp);
model._collapsed = model__collapsedTemp;
// The returned value combines all nine member reads, including any that failed along the way.
return fsResult_;
}
/// <summary>
/// Ignores both data and storageType and always returns a default-constructed object. Its field
/// values are filled in afterwards by DoDeserialize.
/// </summary>
public override object CreateInstance(fsData data, System.Type storageType) {
return new CompanionCampfirePowerEncounterNode();
}
}
/// <summary>
/// Converter for CompleteSpiceTask. It writes three members (m_complete, _isActive and
/// overrideAgent) but reads four, because _node is also read, matching the four members its version
/// info lists.
/// </summary>
public class CompleteSpiceTask_DirectConverter : fsDirectConverter<CompleteSpiceTask>, fsIAotConverter {
private static CompleteSpiceTask _defaultModel;
/// <summary>
/// Lists four members. m_complete is stored as BBParameter&lt;bool&gt;, a wrapper object, rather
/// than as a plain bool; the remaining entries are the task members that the condition converters
/// below also share.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "m_complete", JsonName = "m_complete", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
public CompleteSpiceTask_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
get {
return _versionInfo;
}
}
/// <summary>
/// Uses the same lazy pattern as the other converters. The instance is separate from their defaults
/// because each converter class has its own static field.
/// </summary>
private static CompleteSpiceTask defaultModel {
get {
if (_defaultModel  ==  null) {
_defaultModel = new CompleteSpiceTask();
}
return _defaultModel;
}
}
/// <summary>
/// Serializes three members. _node is listed in the version info but gets no SerializeMember call,
/// so the output dictionary has exactly three keys: m_complete, _isActive and overrideAgent.
/// </summary>
protected override fsResult DoSerialize(CompleteSpiceTask model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
fsResult fsResult_ = fsResult.Success;
CompleteSpiceTask defaultModelInstance = defaultModel;
// m_complete is written as a whole BBParameter<bool> object. The shape of its nested entry comes
// from whatever handles that type, not from this converter.
fsResult_ += this.SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(/* serialized: */serialized, /* context: */null, /* name: */"m_complete", /* model: */model.m_complete, /* default: */defaultModelInstance.m_complete, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_isActive", /* model: */model._isActive, /* default: */defaultModelInstance._isActive, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(/* serialized: */serialized, /* context: */null, /* name: */"overrideAgent", /* model: */model.overrideAgent, /* default: */defaultModelInstance.overrideAgent, /* skipDefaultValue: */false);
return fsResult_;
}
/// <summary>
/// Reads four keys, one more than DoSerialize writes, because _node is requested here as well, in
/// the position the version info gives it.
/// </summary>
protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref CompleteSpiceTask model) {
fsResult fsResult_ = fsResult.Success;
NodeCanvas.Framework.BBParameter<bool> model_m_completeTemp = model.m_complete;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, /* context: */null, /* name: */"m_complete", /* model: */out model_m_completeTemp);
model.m_complete = model_m_completeTemp;
NodeCanvas.Framework.Node model__nodeTemp = model._node;
// Data produced by this converter's own DoSerialize carries no _node key. In that case the field
// receives whatever DeserializeMember assigns, and that call's result is still added into
// fsResult_.
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, /* context: */null, /* name: */"_node", /* model: */out model__nodeTemp);
model._node = model__nodeTemp;
bool model__isActiveTemp = model._isActive;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_isActive", /* model: */out model__isActiveTemp);
model._isActive = model__isActiveTemp;
NodeCanvas.Framework.Task.TaskAgent model_overrideAgentTemp = model.overrideAgent;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, /* context: */null, /* name: */"overrideAgent", /* model: */out model_overrideAgentTemp);
model.overrideAgent = model_overrideAgentTemp;
// The return value combines the four member reads, _node included.
return fsResult_;
}
/// <summary>
/// Always returns a new CompleteSpiceTask built by its parameterless constructor. The data and
/// storage type are not consulted.
/// </summary>
public override object CreateInstance(fsData data, System.Type storageType) {
return new CompleteSpiceTask();
}
}
/// <summary>
/// Converter for ConditionCanWinShard. It uses the four-member shape shared by the next four
/// converters (_invert, _node, _isActive and overrideAgent), writing all of them except _node and
/// reading all four.
/// </summary>
public class ConditionCanWinShard_DirectConverter : fsDirectConverter<ConditionCanWinShard>, fsIAotConverter {
private static ConditionCanWinShard _defaultModel;
/// <summary>
/// The four entries here are identical to those in the next four converters. Only the model type
/// that uses them differs.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
public ConditionCanWinShard_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
get {
return _versionInfo;
}
}
/// <summary>
/// Created on the first DoSerialize call and reused afterwards by every instance of this converter.
/// </summary>
private static ConditionCanWinShard defaultModel {
get {
if (_defaultModel  ==  null) {
_defaultModel = new ConditionCanWinShard();
}
return _defaultModel;
}
}
/// <summary>
/// For any model, the output gets entries under _invert, _isActive and overrideAgent and none under
/// _node, so the dictionary always ends with three keys.
/// </summary>
protected override fsResult DoSerialize(ConditionCanWinShard model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
fsResult fsResult_ = fsResult.Success;
ConditionCanWinShard defaultModelInstance = defaultModel;
// Entries are found by key rather than by position, so the order of these calls does not affect
// how DoDeserialize locates them later.
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_invert", /* model: */model._invert, /* default: */defaultModelInstance._invert, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_isActive", /* model: */model._isActive, /* default: */defaultModelInstance._isActive, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(/* serialized: */serialized, /* context: */null, /* name: */"overrideAgent", /* model: */model.overrideAgent, /* default: */defaultModelInstance.overrideAgent, /* skipDefaultValue: */false);
return fsResult_;
}
/// <summary>
/// Reads _invert, _node, _isActive and overrideAgent in that order. Each read touches only its own
/// key and field, so reordering the reads would not change the resulting field values.
/// </summary>
protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionCanWinShard model) {
fsResult fsResult_ = fsResult.Success;
bool model__invertTemp = model._invert;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_invert", /* model: */out model__invertTemp);
model._invert = model__invertTemp;
NodeCanvas.Framework.Node model__nodeTemp = model._node;
// _node is requested even though DoSerialize above never writes it. Its result still counts toward
// the combined fsResult_.
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, /* context: */null, /* name: */"_node", /* model: */out model__nodeTemp);
model._node = model__nodeTemp;
bool model__isActiveTemp = model._isActive;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_isActive", /* model: */out model__isActiveTemp);
model._isActive = model__isActiveTemp;
NodeCanvas.Framework.Task.TaskAgent model_overrideAgentTemp = model.overrideAgent;
// overrideAgent is read as a NodeCanvas.Framework.Task.TaskAgent object, and the field takes
// whatever reference comes back.
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, /* context: */null, /* name: */"overrideAgent", /* model: */out model_overrideAgentTemp);
model.overrideAgent = model_overrideAgentTemp;
return fsResult_;
}
/// <summary>
/// Returns a fresh ConditionCanWinShard, ignoring both arguments. DoDeserialize then assigns its
/// fields.
/// </summary>
public override object CreateInstance(fsData data, System.Type storageType) {
return new ConditionCanWinShard();
}
}
/// <summary>
/// Converter for ConditionChallengeIsScored. It has the same member set and steps as the
/// ConditionCanWinShard converter, with only the model type differing, so a change to the shared
/// member handling has to be repeated in each of these converters.
/// </summary>
public class ConditionChallengeIsScored_DirectConverter : fsDirectConverter<ConditionChallengeIsScored>, fsIAotConverter {
private static ConditionChallengeIsScored _defaultModel;
/// <summary>
/// Same four entries, storage types and keys as the other four-member condition converters.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
public ConditionChallengeIsScored_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
get {
return _versionInfo;
}
}
/// <summary>
/// Each converter class has its own static field, so this default instance is separate from the
/// others.
/// </summary>
private static ConditionChallengeIsScored defaultModel {
get {
if (_defaultModel  ==  null) {
_defaultModel = new ConditionChallengeIsScored();
}
return _defaultModel;
}
}
/// <summary>
/// Writes three keys, _invert, _isActive and overrideAgent, and leaves _node out.
/// </summary>
protected override fsResult DoSerialize(ConditionChallengeIsScored model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
fsResult fsResult_ = fsResult.Success;
ConditionChallengeIsScored defaultModelInstance = defaultModel;
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_invert", /* model: */model._invert, /* default: */defaultModelInstance._invert, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_isActive", /* model: */model._isActive, /* default: */defaultModelInstance._isActive, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(/* serialized: */serialized, /* context: */null, /* name: */"overrideAgent", /* model: */model.overrideAgent, /* default: */defaultModelInstance.overrideAgent, /* skipDefaultValue: */false);
return fsResult_;
}
/// <summary>
/// Reads four keys, including _node, which DoSerialize does not write.
/// </summary>
protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionChallengeIsScored model) {
fsResult fsResult_ = fsResult.Success;
bool model__invertTemp = model._invert;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_invert", /* model: */out model__invertTemp);
model._invert = model__invertTemp;
NodeCanvas.Framework.Node model__nodeTemp = model._node;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, /* context: */null, /* name: */"_node", /* model: */out model__nodeTemp);
model._node = model__nodeTemp;
bool model__isActiveTemp = model._isActive;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_isActive", /* model: */out model__isActiveTemp);
model._isActive = model__isActiveTemp;
// As with each member above, the field is overwritten by the value DeserializeMember assigns.
NodeCanvas.Framework.Task.TaskAgent model_overrideAgentTemp = model.overrideAgent;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, /* context: */null, /* name: */"overrideAgent", /* model: */out model_overrideAgentTemp);
model.overrideAgent = model_overrideAgentTemp;
return fsResult_;
}
/// <summary>
/// Returns a new ConditionChallengeIsScored regardless of the incoming data or storage type.
/// </summary>
public override object CreateInstance(fsData data, System.Type storageType) {
return new ConditionChallengeIsScored();
}
}
/// <summary>
/// Converter for ConditionShardsEnabled, using the same four-member shape: three members written
/// and four read.
/// </summary>
public class ConditionShardsEnabled_DirectConverter : fsDirectConverter<ConditionShardsEnabled>, fsIAotConverter {
private static ConditionShardsEnabled _defaultModel;
/// <summary>
/// Each key equals its member name, so a rename must stay in step with the strings in both methods
/// below.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
public ConditionShardsEnabled_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
get {
return _versionInfo;
}
}
/// <summary>
/// Built once on first access and then shared by every instance of this converter.
/// </summary>
private static ConditionShardsEnabled defaultModel {
get {
if (_defaultModel  ==  null) {
_defaultModel = new ConditionShardsEnabled();
}
return _defaultModel;
}
}
/// <summary>
/// Serializes _invert, _isActive and overrideAgent in that order, combining the three results.
/// </summary>
protected override fsResult DoSerialize(ConditionShardsEnabled model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
fsResult fsResult_ = fsResult.Success;
ConditionShardsEnabled defaultModelInstance = defaultModel;
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_invert", /* model: */model._invert, /* default: */defaultModelInstance._invert, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_isActive", /* model: */model._isActive, /* default: */defaultModelInstance._isActive, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(/* serialized: */serialized, /* context: */null, /* name: */"overrideAgent", /* model: */model.overrideAgent, /* default: */defaultModelInstance.overrideAgent, /* skipDefaultValue: */false);
return fsResult_;
}
/// <summary>
/// Fills the four fields listed in the version info. Each field gets its value through an out
/// temporary that is assigned back right after the call.
/// </summary>
protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionShardsEnabled model) {
fsResult fsResult_ = fsResult.Success;
bool model__invertTemp = model._invert;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_invert", /* model: */out model__invertTemp);
model._invert = model__invertTemp;
NodeCanvas.Framework.Node model__nodeTemp = model._node;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, /* context: */null, /* name: */"_node", /* model: */out model__nodeTemp);
model._node = model__nodeTemp;
bool model__isActiveTemp = model._isActive;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_isActive", /* model: */out model__isActiveTemp);
model._isActive = model__isActiveTemp;
NodeCanvas.Framework.Task.TaskAgent model_overrideAgentTemp = model.overrideAgent;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, /* context: */null, /* name: */"overrideAgent", /* model: */out model_overrideAgentTemp);
model.overrideAgent = model_overrideAgentTemp;
return fsResult_;
}
/// <summary>
/// Always returns a new ConditionShardsEnabled; the data is used afterwards by DoDeserialize, not
/// here.
/// </summary>
public override object CreateInstance(fsData data, System.Type storageType) {
return new ConditionShardsEnabled();
}
}
/// <summary>
/// Converter for ConditionTaskAdventure, again with three members written and four read, and _node
/// appearing only on the read side.
/// </summary>
public class ConditionTaskAdventure_DirectConverter : fsDirectConverter<ConditionTaskAdventure>, fsIAotConverter {
private static ConditionTaskAdventure _defaultModel;
/// <summary>
/// Describes the same four members as the other condition converters, with _node typed as
/// NodeCanvas.Framework.Node.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
public ConditionTaskAdventure_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
get {
return _versionInfo;
}
}
/// <summary>
/// Constructed on the first DoSerialize call and reused afterwards.
/// </summary>
private static ConditionTaskAdventure defaultModel {
get {
if (_defaultModel  ==  null) {
_defaultModel = new ConditionTaskAdventure();
}
return _defaultModel;
}
}
/// <summary>
/// The three writes are independent of one another, and their results are summed so that every one
/// is attempted.
/// </summary>
protected override fsResult DoSerialize(ConditionTaskAdventure model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
fsResult fsResult_ = fsResult.Success;
ConditionTaskAdventure defaultModelInstance = defaultModel;
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_invert", /* model: */model._invert, /* default: */defaultModelInstance._invert, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_isActive", /* model: */model._isActive, /* default: */defaultModelInstance._isActive, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(/* serialized: */serialized, /* context: */null, /* name: */"overrideAgent", /* model: */model.overrideAgent, /* default: */defaultModelInstance.overrideAgent, /* skipDefaultValue: */false);
return fsResult_;
}
/// <summary>
/// Mirrors DoSerialize for the three written members and adds a read of _node between _invert and
/// _isActive.
/// </summary>
protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskAdventure model) {
fsResult fsResult_ = fsResult.Success;
bool model__invertTemp = model._invert;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_invert", /* model: */out model__invertTemp);
model._invert = model__invertTemp;
NodeCanvas.Framework.Node model__nodeTemp = model._node;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, /* context: */null, /* name: */"_node", /* model: */out model__nodeTemp);
model._node = model__nodeTemp;
bool model__isActiveTemp = model._isActive;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_isActive", /* model: */out model__isActiveTemp);
model._isActive = model__isActiveTemp;
NodeCanvas.Framework.Task.TaskAgent model_overrideAgentTemp = model.overrideAgent;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, /* context: */null, /* name: */"overrideAgent", /* model: */out model_overrideAgentTemp);
model.overrideAgent = model_overrideAgentTemp;
return fsResult_;
}
/// <summary>
/// Returns a fresh ConditionTaskAdventure and leaves all field assignment to DoDeserialize.
/// </summary>
public override object CreateInstance(fsData data, System.Type storageType) {
return new ConditionTaskAdventure();
}
}
/// <summary>
/// Converter for ConditionTaskArcaneAffliction, the last of the four-member condition converters,
/// with the same write and read lists.
/// </summary>
public class ConditionTaskArcaneAffliction_DirectConverter : fsDirectConverter<ConditionTaskArcaneAffliction>, fsIAotConverter {
private static ConditionTaskArcaneAffliction _defaultModel;
/// <summary>
/// Same four entries as the preceding condition converters.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
public ConditionTaskArcaneAffliction_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
get {
return _versionInfo;
}
}
/// <summary>
/// Lazily created default shared across every instance of this converter class.
/// </summary>
private static ConditionTaskArcaneAffliction defaultModel {
get {
if (_defaultModel  ==  null) {
_defaultModel = new ConditionTaskArcaneAffliction();
}
return _defaultModel;
}
}
/// <summary>
/// Produces a three-key dictionary: _invert, _isActive and overrideAgent.
/// </summary>
protected override fsResult DoSerialize(ConditionTaskArcaneAffliction model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
fsResult fsResult_ = fsResult.Success;
ConditionTaskArcaneAffliction defaultModelInstance = defaultModel;
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_invert", /* model: */model._invert, /* default: */defaultModelInstance._invert, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_isActive", /* model: */model._isActive, /* default: */defaultModelInstance._isActive, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(/* serialized: */serialized, /* context: */null, /* name: */"overrideAgent", /* model: */model.overrideAgent, /* default: */defaultModelInstance.overrideAgent, /* skipDefaultValue: */false);
return fsResult_;
}
/// <summary>
/// Reads the four version-info members in list order and returns their combined result.
/// </summary>
protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskArcaneAffliction model) {
fsResult fsResult_ = fsResult.Success;
bool model__invertTemp = model._invert;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_invert", /* model: */out model__invertTemp);
model._invert = model__invertTemp;
NodeCanvas.Framework.Node model__nodeTemp = model._node;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, /* context: */null, /* name: */"_node", /* model: */out model__nodeTemp);
model._node = model__nodeTemp;
bool model__isActiveTemp = model._isActive;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_isActive", /* model: */out model__isActiveTemp);
model._isActive = model__isActiveTemp;
NodeCanvas.Framework.Task.TaskAgent model_overrideAgentTemp = model.overrideAgent;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, /* context: */null, /* name: */"overrideAgent", /* model: */out model_overrideAgentTemp);
model.overrideAgent = model_overrideAgentTemp;
return fsResult_;
}
/// <summary>
/// Returns a new ConditionTaskArcaneAffliction, ignoring data and storageType.
/// </summary>
public override object CreateInstance(fsData data, System.Type storageType) {
return new ConditionTaskArcaneAffliction();
}
}
/// <summary>
/// Converter for ConditionTaskArmourOfGluttony, the largest condition converter here. It places
/// five BBParameter fields ahead of the four shared task members, giving nine version-info entries,
/// of which eight are written and nine are read.
/// </summary>
public class ConditionTaskArmourOfGluttony_DirectConverter : fsDirectConverter<ConditionTaskArmourOfGluttony>, fsIAotConverter {
private static ConditionTaskArmourOfGluttony _defaultModel;
/// <summary>
/// Four of the five extra members are BBParameter&lt;int&gt;, but m_defencePercentageIncrement is
/// BBParameter&lt;float&gt;. The storage type string here and the generic arguments in both methods
/// must keep that difference in step.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "m_foodThreshold", JsonName = "m_foodThreshold", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member() {MemberName = "m_foodInterval", JsonName = "m_foodInterval", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member() {MemberName = "m_foodMaximum", JsonName = "m_foodMaximum", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member() {MemberName = "m_defencePercentageIncrement", JsonName = "m_defencePercentageIncrement", StorageType = "NodeCanvas.Framework.BBParameter<float>"}, new fsAotVersionInfo.Member() {MemberName = "m_currentDefenceAdded", JsonName = "m_currentDefenceAdded", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
public ConditionTaskArmourOfGluttony_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
get {
return _versionInfo;
}
}
/// <summary>
/// Built on first use and shared by every instance of this converter, like the other defaults.
/// </summary>
private static ConditionTaskArmourOfGluttony defaultModel {
get {
if (_defaultModel  ==  null) {
_defaultModel = new ConditionTaskArmourOfGluttony();
}
return _defaultModel;
}
}
/// <summary>
/// Writes eight keys: the five m_ parameters first, then _invert, _isActive and overrideAgent.
/// _node is not written.
/// </summary>
protected override fsResult DoSerialize(ConditionTaskArmourOfGluttony model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
fsResult fsResult_ = fsResult.Success;
ConditionTaskArmourOfGluttony defaultModelInstance = defaultModel;
fsResult_ += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(/* serialized: */serialized, /* context: */null, /* name: */"m_foodThreshold", /* model: */model.m_foodThreshold, /* default: */defaultModelInstance.m_foodThreshold, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(/* serialized: */serialized, /* context: */null, /* name: */"m_foodInterval", /* model: */model.m_foodInterval, /* default: */defaultModelInstance.m_foodInterval, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(/* serialized: */serialized, /* context: */null, /* name: */"m_foodMaximum", /* model: */model.m_foodMaximum, /* default: */defaultModelInstance.m_foodMaximum, /* skipDefaultValue: */false);
// This is the only float-typed parameter. Its generic argument must match BBParameter<float>, or
// the call will not fit the field type.
fsResult_ += this.SerializeMember<NodeCanvas.Framework.BBParameter<float>>(/* serialized: */serialized, /* context: */null, /* name: */"m_defencePercentageIncrement", /* model: */model.m_defencePercentageIncrement, /* default: */defaultModelInstance.m_defencePercentageIncrement, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(/* serialized: */serialized, /* context: */null, /* name: */"m_currentDefenceAdded", /* model: */model.m_currentDefenceAdded, /* default: */defaultModelInstance.m_currentDefenceAdded, /* skipDefaultValue: */false);
// The three shared task members follow, written the same way as in the four-member condition
// converters.
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_invert", /* model: */model._invert, /* default: */defaultModelInstance._invert, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<bool>(/* serialized: */serialized, /* context: */null, /* name: */"_isActive", /* model: */model._isActive, /* default: */defaultModelInstance._isActive, /* skipDefaultValue: */false);
fsResult_ += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(/* serialized: */serialized, /* context: */null, /* name: */"overrideAgent", /* model: */model.overrideAgent, /* default: */defaultModelInstance.overrideAgent, /* skipDefaultValue: */false);
return fsResult_;
}
/// <summary>
/// Reads nine keys: the five parameters, then _invert, _node, _isActive and overrideAgent. Each
/// field is replaced by the reference that DeserializeMember assigns to its out temporary.
/// </summary>
protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ConditionTaskArmourOfGluttony model) {
fsResult fsResult_ = fsResult.Success;
NodeCanvas.Framework.BBParameter<int> model_m_foodThresholdTemp = model.m_foodThreshold;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, /* context: */null, /* name: */"m_foodThreshold", /* model: */out model_m_foodThresholdTemp);
model.m_foodThreshold = model_m_foodThresholdTemp;
NodeCanvas.Framework.BBParameter<int> model_m_foodIntervalTemp = model.m_foodInterval;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, /* context: */null, /* name: */"m_foodInterval", /* model: */out model_m_foodIntervalTemp);
model.m_foodInterval = model_m_foodIntervalTemp;
NodeCanvas.Framework.BBParameter<int> model_m_foodMaximumTemp = model.m_foodMaximum;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, /* context: */null, /* name: */"m_foodMaximum", /* model: */out model_m_foodMaximumTemp);
model.m_foodMaximum = model_m_foodMaximumTemp;
// The float parameter gets its own BBParameter<float> temporary, so its type must match the field
// exactly.
NodeCanvas.Framework.BBParameter<float> model_m_defencePercentageIncrementTemp = model.m_defencePercentageIncrement;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<float>>(data, /* context: */null, /* name: */"m_defencePercentageIncrement", /* model: */out model_m_defencePercentageIncrementTemp);
model.m_defencePercentageIncrement = model_m_defencePercentageIncrementTemp;
NodeCanvas.Framework.BBParameter<int> model_m_currentDefenceAddedTemp = model.m_currentDefenceAdded;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, /* context: */null, /* name: */"m_currentDefenceAdded", /* model: */out model_m_currentDefenceAddedTemp);
model.m_currentDefenceAdded = model_m_currentDefenceAddedTemp;
bool model__invertTemp = model._invert;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_invert", /* model: */out model__invertTemp);
model._invert = model__invertTemp;
// _node is read here although DoSerialize writes no such key. The result of this read is still
// added into fsResult_ like every other member.
NodeCanvas.Framework.Node model__nodeTemp = model._node;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Node>(data, /* context: */null, /* name: */"_node", /* model: */out model__nodeTemp);
model._node = model__nodeTemp;
bool model__isActiveTemp = model._isActive;
fsResult_ += this.DeserializeMember<bool>(data, /* context: */null, /* name: */"_isActive", /* model: */out model__isActiveTemp);
model._isActive = model__isActiveTemp;
NodeCanvas.Framework.Task.TaskAgent model_overrideAgentTemp = model.overrideAgent;
fsResult_ += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, /* context: */null, /* name: */"overrideAgent", /* model: */out model_overrideAgentTemp);
model.overrideAgent = model_overrideAgentTemp;
// Returns the combined outcome of all nine member reads, with each field already assigned whether
// or not its read succeeded.
return fsResult_;
}
/// <summary>
/// Always returns a new ConditionTaskArmourOfGluttony from its parameterless constructor; the
/// incoming data is applied afterwards by DoDeserialize.
/// </summary>
public override object CreateInstance(fsData data, System.Type storageType) {
return new ConditionTaskArmourOfGluttony();
}
}
}
