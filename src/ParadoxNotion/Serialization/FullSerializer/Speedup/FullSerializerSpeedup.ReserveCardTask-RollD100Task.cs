/*
 * Reads and writes eight NodeCanvas task types as FullSerializer dictionaries, with one
 * fsDirectConverter subclass per type, each also exposing an fsAotVersionInfo through
 * fsIAotConverter. Every converter follows the same path. CreateInstance builds the object with
 * its public parameterless constructor, DoDeserialize fills its members one dictionary key at a
 * time, and DoSerialize writes members back, passing SerializeMember the matching value from a
 * lazily built static default instance. The per-member results are added into one fsResult, and
 * each method runs through all of its member calls whatever an earlier call returned. The only
 * state a converter holds is its version-info object and its class's static default instance.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for ReserveCardTask. The key strings used in DoSerialize and DoDeserialize are the
    /// same strings as the JsonName entries in _versionInfo, so a renamed member has to be changed
    /// in all three places to keep them describing one dictionary layout.
    /// </summary>
    public class ReserveCardTask_DirectConverter : fsDirectConverter<global::ReserveCardTask>, fsIAotConverter
{
/// <summary>
/// Backing field for defaultModel. It is static, so one ReserveCardTask is shared by every instance
/// of this converter, and it stays null until defaultModel is first read.
/// </summary>
private static global::ReserveCardTask _defaultModel;
/// <summary>
/// Describes the persisted layout. Each Member pairs the C# member name with its JSON key,
/// identical for all four here, and gives a storage type written as a type-name string.
/// IsConstructorPublic agrees with CreateInstance calling the public constructor. The list order
/// (m_instant, _node, _isActive, overrideAgent) is also the order in which DoDeserialize reads
/// them.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() { MemberName = "m_instant", JsonName = "m_instant", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };
/// <summary>
/// Parameterless and empty; all setup happens in the field initializers above.
/// </summary>
public ReserveCardTask_DirectConverter() {
}
/// <summary>
/// Explicit interface implementation, so VersionInfo is reachable only through an fsIAotConverter
/// reference, not as a member of the converter type itself.
/// </summary>
fsAotVersionInfo fsIAotConverter.VersionInfo {
    get {return _versionInfo;}
}
/// <summary>
/// Builds the default ReserveCardTask on first access and returns that same object afterwards.
/// DoSerialize only reads its fields, passing each as the last argument of a SerializeMember call.
/// </summary>
private static global::ReserveCardTask defaultModel {
    get {
        if (_defaultModel == null) {
            _defaultModel = new global::ReserveCardTask();
        }
        // Once set, the field is never reassigned or cleared anywhere in this class, so every
        // later call returns the first instance built.
        return _defaultModel;
    }
}
/// <summary>
/// Writes m_instant, _isActive and overrideAgent under keys of the same names. _node, though listed
/// in _versionInfo and read by DoDeserialize, is not passed to SerializeMember here. Each call
/// receives the model's value and the default instance's value for the same member.
/// </summary>
protected override fsResult DoSerialize(global::ReserveCardTask model, Dictionary<string, fsData> serialized) {
    // Starts from success, so the returned result carries only what the member calls below report.
    fsResult result = fsResult.Success;
    // Reads the static property once into a local, so all three calls below use the same default
    // object.
    global::ReserveCardTask defaultModel = ReserveCardTask_DirectConverter.defaultModel;
    // Example: for a model whose m_instant is true, this call gets the key "m_instant", the value
    // true, and whatever the constructor left in defaultModel.m_instant.
    result += SerializeMember(serialized, null, "m_instant", model.m_instant, defaultModel.m_instant);
    result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
    result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
    // Returns the combined result of the three member calls. Each call runs regardless of what the
    // previous one reported.
    return result;
}
/// <summary>
/// Reads four keys in the order of _versionInfo: m_instant, _node, _isActive and overrideAgent.
/// Each block loads the current member into a local, lets DeserializeMember assign that local from
/// the dictionary through its out parameter, and stores the local back on the model.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ReserveCardTask model) {
    fsResult result = fsResult.Success;
    {
        bool t_M_INSTANT = model.m_instant;
        result += DeserializeMember(data, null, "m_instant", out t_M_INSTANT);
        // Written back unconditionally, so after this block the model holds whatever
        // DeserializeMember assigned to the out argument.
        model.m_instant = t_M_INSTANT;
    }
    {
        global::NodeCanvas.Framework.Node t__NODE = model._node;
        // _node is read here although DoSerialize writes no "_node" key, so its value depends on
        // the dictionary the caller supplies.
        result += DeserializeMember(data, null, "_node", out t__NODE);
        model._node = t__NODE;
    }
    {
        bool t__ISACTIVE = model._isActive;
        // _isActive is a plain bool, unlike the wrapped parameter types used by several other
        // converters in this file.
        result += DeserializeMember(data, null, "_isActive", out t__ISACTIVE);
        model._isActive = t__ISACTIVE;
    }
    {
        global::NodeCanvas.Framework.Task.TaskAgent t_OVERRIDEAGENT = model.overrideAgent;
        result += DeserializeMember(data, null, "overrideAgent", out t_OVERRIDEAGENT);
        model.overrideAgent = t_OVERRIDEAGENT;
    }
    // Combined result of all four reads; every block runs whatever the earlier blocks returned.
    return result;
}
/// <summary>
/// Ignores both data and storageType and always returns a fresh ReserveCardTask from the public
/// constructor, which is consistent with IsConstructorPublic being true in _versionInfo.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
    return new global::ReserveCardTask();
}
}
    /// <summary>
    /// Converter for ReturnListToPreviousContainerTask. It has the same shape as the
    /// ReserveCardTask converter, with m_cards, a BBParameter wrapping List&lt;CardLink&gt;, in
    /// place of the bool member.
    /// </summary>
    public class ReturnListToPreviousContainerTask_DirectConverter : fsDirectConverter<global::ReturnListToPreviousContainerTask>, fsIAotConverter
{
private static global::ReturnListToPreviousContainerTask _defaultModel;
/// <summary>
/// m_cards is recorded with its full generic storage-type string. The other three entries are
/// _node, _isActive and overrideAgent, which appear in every converter in this file.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() { MemberName = "m_cards", JsonName = "m_cards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };
public ReturnListToPreviousContainerTask_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
    get {return _versionInfo;}
}
/// <summary>
/// Lazily created shared default. After the first read, the same ReturnListToPreviousContainerTask
/// is returned to every DoSerialize call on this class.
/// </summary>
private static global::ReturnListToPreviousContainerTask defaultModel {
    get {
        if (_defaultModel == null) {
            _defaultModel = new global::ReturnListToPreviousContainerTask();
        }
        return _defaultModel;
    }
}
/// <summary>
/// Passes m_cards, _isActive and overrideAgent to SerializeMember, each with its default-instance
/// counterpart. m_cards goes through as one BBParameter object, not element by element. No "_node"
/// key is written.
/// </summary>
protected override fsResult DoSerialize(global::ReturnListToPreviousContainerTask model, Dictionary<string, fsData> serialized) {
    fsResult result = fsResult.Success;
    global::ReturnListToPreviousContainerTask defaultModel = ReturnListToPreviousContainerTask_DirectConverter.defaultModel;
    result += SerializeMember(serialized, null, "m_cards", model.m_cards, defaultModel.m_cards);
    result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
    result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
    return result;
}
/// <summary>
/// Reads m_cards, _node, _isActive and overrideAgent in Members order, each through a local that is
/// assigned back to the model.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ReturnListToPreviousContainerTask model) {
    fsResult result = fsResult.Success;
    {
        global::NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> t_M_CARDS = model.m_cards;
        // The whole BBParameter<List<CardLink>> is assigned from the single "m_cards" entry.
        result += DeserializeMember(data, null, "m_cards", out t_M_CARDS);
        model.m_cards = t_M_CARDS;
    }
    {
        global::NodeCanvas.Framework.Node t__NODE = model._node;
        result += DeserializeMember(data, null, "_node", out t__NODE);
        model._node = t__NODE;
    }
    {
        bool t__ISACTIVE = model._isActive;
        result += DeserializeMember(data, null, "_isActive", out t__ISACTIVE);
        model._isActive = t__ISACTIVE;
    }
    {
        global::NodeCanvas.Framework.Task.TaskAgent t_OVERRIDEAGENT = model.overrideAgent;
        result += DeserializeMember(data, null, "overrideAgent", out t_OVERRIDEAGENT);
        model.overrideAgent = t_OVERRIDEAGENT;
    }
    // Combined result of the four reads.
    return result;
}
/// <summary>
/// Returns a new ReturnListToPreviousContainerTask for any data and storageType.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
    return new global::ReturnListToPreviousContainerTask();
}
}
    /// <summary>
    /// Converter for ReturnToOriginalContainerTask. Its _versionInfo lists none of the task's own
    /// members, only the three members shared by every task type in this file.
    /// </summary>
    public class ReturnToOriginalContainerTask_DirectConverter : fsDirectConverter<global::ReturnToOriginalContainerTask>, fsIAotConverter
{
private static global::ReturnToOriginalContainerTask _defaultModel;
/// <summary>
/// Three entries in this order: _node, _isActive, overrideAgent.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };
public ReturnToOriginalContainerTask_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
    get {return _versionInfo;}
}
/// <summary>
/// Same lazy, shared default instance as the other converters; it is created with the public
/// constructor on first access.
/// </summary>
private static global::ReturnToOriginalContainerTask defaultModel {
    get {
        if (_defaultModel == null) {
            _defaultModel = new global::ReturnToOriginalContainerTask();
        }
        return _defaultModel;
    }
}
/// <summary>
/// Makes only two SerializeMember calls, for _isActive and overrideAgent, each paired with the
/// default instance's value. _node is left out here, as it is in every DoSerialize in this file.
/// </summary>
protected override fsResult DoSerialize(global::ReturnToOriginalContainerTask model, Dictionary<string, fsData> serialized) {
    fsResult result = fsResult.Success;
    global::ReturnToOriginalContainerTask defaultModel = ReturnToOriginalContainerTask_DirectConverter.defaultModel;
    result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
    result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
    return result;
}
/// <summary>
/// Three reads, _node first, in the order of the Members list.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::ReturnToOriginalContainerTask model) {
    fsResult result = fsResult.Success;
    {
        global::NodeCanvas.Framework.Node t__NODE = model._node;
        result += DeserializeMember(data, null, "_node", out t__NODE);
        model._node = t__NODE;
    }
    {
        bool t__ISACTIVE = model._isActive;
        result += DeserializeMember(data, null, "_isActive", out t__ISACTIVE);
        model._isActive = t__ISACTIVE;
    }
    {
        global::NodeCanvas.Framework.Task.TaskAgent t_OVERRIDEAGENT = model.overrideAgent;
        result += DeserializeMember(data, null, "overrideAgent", out t_OVERRIDEAGENT);
        model.overrideAgent = t_OVERRIDEAGENT;
    }
    // Combined result of the three reads.
    return result;
}
/// <summary>
/// Always a fresh instance, whatever data or storageType holds.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
    return new global::ReturnToOriginalContainerTask();
}
}
    /// <summary>
    /// Converter for RevealMapLayoutSlotTask. It has two members of its own: m_revealedSlots, a
    /// BBParameter over List&lt;MapLayoutSlot&gt;, and m_triggerEvent, a BBParameter&lt;bool&gt;.
    /// </summary>
    public class RevealMapLayoutSlotTask_DirectConverter : fsDirectConverter<global::RevealMapLayoutSlotTask>, fsIAotConverter
{
private static global::RevealMapLayoutSlotTask _defaultModel;
/// <summary>
/// Five entries; the task's own members come first, followed by _node, _isActive and overrideAgent.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() { MemberName = "m_revealedSlots", JsonName = "m_revealedSlots", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>>" }, new fsAotVersionInfo.Member() { MemberName = "m_triggerEvent", JsonName = "m_triggerEvent", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };
public RevealMapLayoutSlotTask_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
    get {return _versionInfo;}
}
private static global::RevealMapLayoutSlotTask defaultModel {
    get {
        if (_defaultModel == null) {
            _defaultModel = new global::RevealMapLayoutSlotTask();
        }
        return _defaultModel;
    }
}
/// <summary>
/// Makes four SerializeMember calls in _versionInfo order, with _node skipped: m_revealedSlots,
/// m_triggerEvent, _isActive, overrideAgent.
/// </summary>
protected override fsResult DoSerialize(global::RevealMapLayoutSlotTask model, Dictionary<string, fsData> serialized) {
    fsResult result = fsResult.Success;
    global::RevealMapLayoutSlotTask defaultModel = RevealMapLayoutSlotTask_DirectConverter.defaultModel;
    result += SerializeMember(serialized, null, "m_revealedSlots", model.m_revealedSlots, defaultModel.m_revealedSlots);
    result += SerializeMember(serialized, null, "m_triggerEvent", model.m_triggerEvent, defaultModel.m_triggerEvent);
    result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
    result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
    return result;
}
/// <summary>
/// Makes five reads in Members order, each assigned back to the model through a local.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::RevealMapLayoutSlotTask model) {
    fsResult result = fsResult.Success;
    {
        global::NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>> t_M_REVEALEDSLOTS = model.m_revealedSlots;
        result += DeserializeMember(data, null, "m_revealedSlots", out t_M_REVEALEDSLOTS);
        model.m_revealedSlots = t_M_REVEALEDSLOTS;
    }
    {
        // The local here is typed BBParameter<bool>, unlike the plain bool used for _isActive two
        // blocks later.
        global::NodeCanvas.Framework.BBParameter<bool> t_M_TRIGGEREVENT = model.m_triggerEvent;
        result += DeserializeMember(data, null, "m_triggerEvent", out t_M_TRIGGEREVENT);
        model.m_triggerEvent = t_M_TRIGGEREVENT;
    }
    {
        global::NodeCanvas.Framework.Node t__NODE = model._node;
        result += DeserializeMember(data, null, "_node", out t__NODE);
        model._node = t__NODE;
    }
    {
        bool t__ISACTIVE = model._isActive;
        result += DeserializeMember(data, null, "_isActive", out t__ISACTIVE);
        model._isActive = t__ISACTIVE;
    }
    {
        global::NodeCanvas.Framework.Task.TaskAgent t_OVERRIDEAGENT = model.overrideAgent;
        result += DeserializeMember(data, null, "overrideAgent", out t_OVERRIDEAGENT);
        model.overrideAgent = t_OVERRIDEAGENT;
    }
    // Combined result of the five reads.
    return result;
}
/// <summary>
/// Returns a new RevealMapLayoutSlotTask and ignores both arguments.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
    return new global::RevealMapLayoutSlotTask();
}
}
    /// <summary>
    /// Converter for RevealMapTask, the largest in this file. It has eight members of its own:
    /// seven BBParameters over bool, int or List&lt;CardLink&gt;, plus m_condition, which is a
    /// ConditionTask.
    /// </summary>
    public class RevealMapTask_DirectConverter : fsDirectConverter<global::RevealMapTask>, fsIAotConverter
{
private static global::RevealMapTask _defaultModel;
/// <summary>
/// Eleven entries: the eight task members in declaration order, then _node, _isActive and
/// overrideAgent.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() { MemberName = "m_all", JsonName = "m_all", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "m_numCards", JsonName = "m_numCards", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "m_sort", JsonName = "m_sort", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "m_checkPath", JsonName = "m_checkPath", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "m_moveCamera", JsonName = "m_moveCamera", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "m_condition", JsonName = "m_condition", StorageType = "NodeCanvas.Framework.ConditionTask" }, new fsAotVersionInfo.Member() { MemberName = "m_bbRevealedCards", JsonName = "m_bbRevealedCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "m_triggerOnMapRevealEvent", JsonName = "m_triggerOnMapRevealEvent", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };
public RevealMapTask_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
    get {return _versionInfo;}
}
/// <summary>
/// Lazily built default RevealMapTask; all ten default-value arguments in DoSerialize come from
/// this one object.
/// </summary>
private static global::RevealMapTask defaultModel {
    get {
        if (_defaultModel == null) {
            _defaultModel = new global::RevealMapTask();
        }
        return _defaultModel;
    }
}
/// <summary>
/// Ten SerializeMember calls, which is the eleven Members minus _node, made in the same order as
/// the list.
/// </summary>
protected override fsResult DoSerialize(global::RevealMapTask model, Dictionary<string, fsData> serialized) {
    fsResult result = fsResult.Success;
    global::RevealMapTask defaultModel = RevealMapTask_DirectConverter.defaultModel;
    result += SerializeMember(serialized, null, "m_all", model.m_all, defaultModel.m_all);
    result += SerializeMember(serialized, null, "m_numCards", model.m_numCards, defaultModel.m_numCards);
    result += SerializeMember(serialized, null, "m_sort", model.m_sort, defaultModel.m_sort);
    result += SerializeMember(serialized, null, "m_checkPath", model.m_checkPath, defaultModel.m_checkPath);
    result += SerializeMember(serialized, null, "m_moveCamera", model.m_moveCamera, defaultModel.m_moveCamera);
    // m_condition is itself a ConditionTask. It is passed whole to SerializeMember, paired with
    // the default instance's m_condition.
    result += SerializeMember(serialized, null, "m_condition", model.m_condition, defaultModel.m_condition);
    result += SerializeMember(serialized, null, "m_bbRevealedCards", model.m_bbRevealedCards, defaultModel.m_bbRevealedCards);
    result += SerializeMember(serialized, null, "m_triggerOnMapRevealEvent", model.m_triggerOnMapRevealEvent, defaultModel.m_triggerOnMapRevealEvent);
    result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
    result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
    return result;
}
/// <summary>
/// Eleven reads, one per Members entry in list order. The result combines the outcomes of all
/// eleven.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::RevealMapTask model) {
    fsResult result = fsResult.Success;
    {
        global::NodeCanvas.Framework.BBParameter<bool> t_M_ALL = model.m_all;
        result += DeserializeMember(data, null, "m_all", out t_M_ALL);
        model.m_all = t_M_ALL;
    }
    {
        // m_numCards is the only BBParameter<int> in this converter; the rest of its BBParameters
        // wrap bool or List<CardLink>.
        global::NodeCanvas.Framework.BBParameter<int> t_M_NUMCARDS = model.m_numCards;
        result += DeserializeMember(data, null, "m_numCards", out t_M_NUMCARDS);
        model.m_numCards = t_M_NUMCARDS;
    }
    {
        global::NodeCanvas.Framework.BBParameter<bool> t_M_SORT = model.m_sort;
        result += DeserializeMember(data, null, "m_sort", out t_M_SORT);
        model.m_sort = t_M_SORT;
    }
    {
        global::NodeCanvas.Framework.BBParameter<bool> t_M_CHECKPATH = model.m_checkPath;
        result += DeserializeMember(data, null, "m_checkPath", out t_M_CHECKPATH);
        model.m_checkPath = t_M_CHECKPATH;
    }
    {
        global::NodeCanvas.Framework.BBParameter<bool> t_M_MOVECAMERA = model.m_moveCamera;
        result += DeserializeMember(data, null, "m_moveCamera", out t_M_MOVECAMERA);
        model.m_moveCamera = t_M_MOVECAMERA;
    }
    {
        // The ConditionTask local is read and assigned back in the same way as the BBParameter
        // members.
        global::NodeCanvas.Framework.ConditionTask t_M_CONDITION = model.m_condition;
        result += DeserializeMember(data, null, "m_condition", out t_M_CONDITION);
        model.m_condition = t_M_CONDITION;
    }
    {
        global::NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> t_M_BBREVEALEDCARDS = model.m_bbRevealedCards;
        result += DeserializeMember(data, null, "m_bbRevealedCards", out t_M_BBREVEALEDCARDS);
        model.m_bbRevealedCards = t_M_BBREVEALEDCARDS;
    }
    {
        global::NodeCanvas.Framework.BBParameter<bool> t_M_TRIGGERONMAPREVEALEVENT = model.m_triggerOnMapRevealEvent;
        result += DeserializeMember(data, null, "m_triggerOnMapRevealEvent", out t_M_TRIGGERONMAPREVEALEVENT);
        model.m_triggerOnMapRevealEvent = t_M_TRIGGERONMAPREVEALEVENT;
    }
    {
        global::NodeCanvas.Framework.Node t__NODE = model._node;
        result += DeserializeMember(data, null, "_node", out t__NODE);
        model._node = t__NODE;
    }
    {
        bool t__ISACTIVE = model._isActive;
        result += DeserializeMember(data, null, "_isActive", out t__ISACTIVE);
        model._isActive = t__ISACTIVE;
    }
    {
        global::NodeCanvas.Framework.Task.TaskAgent t_OVERRIDEAGENT = model.overrideAgent;
        result += DeserializeMember(data, null, "overrideAgent", out t_OVERRIDEAGENT);
        model.overrideAgent = t_OVERRIDEAGENT;
    }
    // Combined result of the eleven reads.
    return result;
}
/// <summary>
/// Returns a fresh RevealMapTask and does not inspect data or storageType.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
    return new global::RevealMapTask();
}
}
    /// <summary>
    /// Converter for RingOfPrecautionTask. Its own member, m_cardAppearancePrefab, is stored as a
    /// CardAppearanceLink directly rather than inside a BBParameter.
    /// </summary>
    public class RingOfPrecautionTask_DirectConverter : fsDirectConverter<global::RingOfPrecautionTask>, fsIAotConverter
{
private static global::RingOfPrecautionTask _defaultModel;
/// <summary>
/// Four entries: m_cardAppearancePrefab, then the three shared members.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() { MemberName = "m_cardAppearancePrefab", JsonName = "m_cardAppearancePrefab", StorageType = "CardAppearanceLink" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };
public RingOfPrecautionTask_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
    get {return _versionInfo;}
}
private static global::RingOfPrecautionTask defaultModel {
    get {
        if (_defaultModel == null) {
            _defaultModel = new global::RingOfPrecautionTask();
        }
        return _defaultModel;
    }
}
/// <summary>
/// Three SerializeMember calls: m_cardAppearancePrefab, _isActive and overrideAgent, each against
/// the default instance's value.
/// </summary>
protected override fsResult DoSerialize(global::RingOfPrecautionTask model, Dictionary<string, fsData> serialized) {
    fsResult result = fsResult.Success;
    global::RingOfPrecautionTask defaultModel = RingOfPrecautionTask_DirectConverter.defaultModel;
    result += SerializeMember(serialized, null, "m_cardAppearancePrefab", model.m_cardAppearancePrefab, defaultModel.m_cardAppearancePrefab);
    result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
    result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
    return result;
}
/// <summary>
/// Four reads in Members order, each written back to the model after DeserializeMember assigns the
/// local.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::RingOfPrecautionTask model) {
    fsResult result = fsResult.Success;
    {
        // The local is typed CardAppearanceLink, matching the StorageType string recorded in
        // _versionInfo.
        global::CardAppearanceLink t_M_CARDAPPEARANCEPREFAB = model.m_cardAppearancePrefab;
        result += DeserializeMember(data, null, "m_cardAppearancePrefab", out t_M_CARDAPPEARANCEPREFAB);
        model.m_cardAppearancePrefab = t_M_CARDAPPEARANCEPREFAB;
    }
    {
        global::NodeCanvas.Framework.Node t__NODE = model._node;
        result += DeserializeMember(data, null, "_node", out t__NODE);
        model._node = t__NODE;
    }
    {
        bool t__ISACTIVE = model._isActive;
        result += DeserializeMember(data, null, "_isActive", out t__ISACTIVE);
        model._isActive = t__ISACTIVE;
    }
    {
        global::NodeCanvas.Framework.Task.TaskAgent t_OVERRIDEAGENT = model.overrideAgent;
        result += DeserializeMember(data, null, "overrideAgent", out t_OVERRIDEAGENT);
        model.overrideAgent = t_OVERRIDEAGENT;
    }
    // Combined result of the four reads.
    return result;
}
/// <summary>
/// Returns a new RingOfPrecautionTask for any input.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
    return new global::RingOfPrecautionTask();
}
}
    /// <summary>
    /// Converter for RingOfPreparationTask. It has two StringLink members of its own, m_title and
    /// m_cancel.
    /// </summary>
    public class RingOfPreparationTask_DirectConverter : fsDirectConverter<global::RingOfPreparationTask>, fsIAotConverter
{
private static global::RingOfPreparationTask _defaultModel;
/// <summary>
/// Five entries: m_title, m_cancel, then _node, _isActive and overrideAgent.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() { MemberName = "m_title", JsonName = "m_title", StorageType = "StringLink" }, new fsAotVersionInfo.Member() { MemberName = "m_cancel", JsonName = "m_cancel", StorageType = "StringLink" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };
public RingOfPreparationTask_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
    get {return _versionInfo;}
}
private static global::RingOfPreparationTask defaultModel {
    get {
        if (_defaultModel == null) {
            _defaultModel = new global::RingOfPreparationTask();
        }
        return _defaultModel;
    }
}
/// <summary>
/// Four SerializeMember calls. m_title and m_cancel are each paired with the default instance's
/// StringLink of the same name.
/// </summary>
protected override fsResult DoSerialize(global::RingOfPreparationTask model, Dictionary<string, fsData> serialized) {
    fsResult result = fsResult.Success;
    global::RingOfPreparationTask defaultModel = RingOfPreparationTask_DirectConverter.defaultModel;
    result += SerializeMember(serialized, null, "m_title", model.m_title, defaultModel.m_title);
    result += SerializeMember(serialized, null, "m_cancel", model.m_cancel, defaultModel.m_cancel);
    result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
    result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
    return result;
}
/// <summary>
/// Five reads in Members order; the two StringLink members are read before the three shared ones.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::RingOfPreparationTask model) {
    fsResult result = fsResult.Success;
    {
        global::StringLink t_M_TITLE = model.m_title;
        result += DeserializeMember(data, null, "m_title", out t_M_TITLE);
        model.m_title = t_M_TITLE;
    }
    {
        // m_cancel is handled exactly like m_title above, but under its own key.
        global::StringLink t_M_CANCEL = model.m_cancel;
        result += DeserializeMember(data, null, "m_cancel", out t_M_CANCEL);
        model.m_cancel = t_M_CANCEL;
    }
    {
        global::NodeCanvas.Framework.Node t__NODE = model._node;
        result += DeserializeMember(data, null, "_node", out t__NODE);
        model._node = t__NODE;
    }
    {
        bool t__ISACTIVE = model._isActive;
        result += DeserializeMember(data, null, "_isActive", out t__ISACTIVE);
        model._isActive = t__ISACTIVE;
    }
    {
        global::NodeCanvas.Framework.Task.TaskAgent t_OVERRIDEAGENT = model.overrideAgent;
        result += DeserializeMember(data, null, "overrideAgent", out t_OVERRIDEAGENT);
        model.overrideAgent = t_OVERRIDEAGENT;
    }
    // Combined result of the five reads.
    return result;
}
/// <summary>
/// Returns a fresh RingOfPreparationTask, ignoring data and storageType.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
    return new global::RingOfPreparationTask();
}
}
    /// <summary>
    /// Converter for RollD100Task. Its only member of its own is m_result, a
    /// BBParameter&lt;int&gt;.
    /// </summary>
    public class RollD100Task_DirectConverter : fsDirectConverter<global::RollD100Task>, fsIAotConverter
{
private static global::RollD100Task _defaultModel;
/// <summary>
/// Four entries: m_result, then the three shared members.
/// </summary>
private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() { MemberName = "m_result", JsonName = "m_result", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }} };
public RollD100Task_DirectConverter() {
}
fsAotVersionInfo fsIAotConverter.VersionInfo {
    get {return _versionInfo;}
}
/// <summary>
/// Shared default RollD100Task, built on first read and reused for every later DoSerialize call on
/// this class.
/// </summary>
private static global::RollD100Task defaultModel {
    get {
        if (_defaultModel == null) {
            _defaultModel = new global::RollD100Task();
        }
        return _defaultModel;
    }
}
/// <summary>
/// Three SerializeMember calls: m_result, _isActive and overrideAgent. m_result is passed as the
/// whole BBParameter&lt;int&gt; together with the default instance's m_result.
/// </summary>
protected override fsResult DoSerialize(global::RollD100Task model, Dictionary<string, fsData> serialized) {
    fsResult result = fsResult.Success;
    global::RollD100Task defaultModel = RollD100Task_DirectConverter.defaultModel;
    result += SerializeMember(serialized, null, "m_result", model.m_result, defaultModel.m_result);
    result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
    result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
    return result;
}
/// <summary>
/// Four reads in Members order. The combined result is returned after all of them have run.
/// </summary>
protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::RollD100Task model) {
    fsResult result = fsResult.Success;
    {
        global::NodeCanvas.Framework.BBParameter<int> t_M_RESULT = model.m_result;
        result += DeserializeMember(data, null, "m_result", out t_M_RESULT);
        // The model's m_result is replaced by whatever DeserializeMember assigned to the local.
        model.m_result = t_M_RESULT;
    }
    {
        global::NodeCanvas.Framework.Node t__NODE = model._node;
        result += DeserializeMember(data, null, "_node", out t__NODE);
        model._node = t__NODE;
    }
    {
        bool t__ISACTIVE = model._isActive;
        result += DeserializeMember(data, null, "_isActive", out t__ISACTIVE);
        model._isActive = t__ISACTIVE;
    }
    {
        global::NodeCanvas.Framework.Task.TaskAgent t_OVERRIDEAGENT = model.overrideAgent;
        result += DeserializeMember(data, null, "overrideAgent", out t_OVERRIDEAGENT);
        model.overrideAgent = t_OVERRIDEAGENT;
    }
    // Combined result of the four reads.
    return result;
}
/// <summary>
/// Always returns a new RollD100Task from its public constructor, consistent with
/// IsConstructorPublic in _versionInfo.
/// </summary>
public override object CreateInstance(fsData data, Type storageType) {
    return new global::RollD100Task();
}
}
}
