// Fast serialization
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
/// <summary>
/// Converts a ColbjornTask to and from a dictionary of named fsData entries, one member at a time,
/// with each member's type written out as a generic argument.
/// </summary>
public class ColbjornTask_DirectConverter : fsDirectConverter<ColbjornTask>, fsIAotConverter {
    /// <summary>
    /// Backing field for defaultModel. It is static, so every instance of this converter shares the
    /// same default object once that object exists.
    /// </summary>
    private static ColbjornTask _defaultModel;
    /// <summary>
    /// Lists the members this converter handles. Each entry pairs a field name with its JSON key
    /// (the two are identical here) and the field's type as a string. IsConstructorPublic matches
    /// CreateInstance calling the public constructor directly.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName = "m_title", JsonName = "m_title", StorageType = "StringLink"}, new fsAotVersionInfo.Member(){MemberName = "m_select", JsonName = "m_select", StorageType = "StringLink"}, new fsAotVersionInfo.Member(){MemberName = "m_cancel", JsonName = "m_cancel", StorageType = "StringLink"}, new fsAotVersionInfo.Member(){MemberName = "m_confirmTask", JsonName = "m_confirmTask", StorageType = "NodeCanvas.Framework.ActionTask"}, new fsAotVersionInfo.Member(){MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member(){MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

    /// <summary>
    /// This is an explicit interface implementation, so the version info can be reached only
    /// through an fsIAotConverter reference.
    /// </summary>
    fsAotVersionInfo fsIAotConverter.VersionInfo {  get {  return _versionInfo;  } }
    /// <summary>
    /// Built lazily with the parameterless constructor on the first read and reused after that. Its
    /// field values are the baseline passed alongside every member in DoSerialize.
    /// </summary>
    private static ColbjornTask defaultModel {  get {  if (_defaultModel == null) {_defaultModel = new ColbjornTask();}  return _defaultModel;  } }

    /// <summary>
    /// Writes six members into the serialized dictionary, using the same keys the version info
    /// lists.
    /// </summary>
    protected override fsResult DoSerialize(ColbjornTask model, System.Collections.Generic.Dictionary<string, fsData> serialized) 
    {
        // Starts from success and merges in each member's result. An error on one member is
        // carried into the returned result, and the remaining members are still written.
        fsResult success = fsResult.Success;
        // Reads the shared default once, so all six calls compare against the same object.
        ColbjornTask defaultInstance = defaultModel;

        // Each call passes the model's value together with the default instance's value for the
        // same key, typed by the generic argument.
        success += SerializeMember<StringLink>(serialized, null, "m_title", model.m_title, defaultInstance.m_title, false);
        success += SerializeMember<StringLink>(serialized, null, "m_select", model.m_select, defaultInstance.m_select, false);
        success += SerializeMember<StringLink>(serialized, null, "m_cancel", model.m_cancel, defaultInstance.m_cancel, false);
        success += SerializeMember<NodeCanvas.Framework.ActionTask>(serialized, null, "m_confirmTask", model.m_confirmTask, defaultInstance.m_confirmTask, false);
        success += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
        success += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);

        return success;
    }

    /// <summary>
    /// Reads the members back by key into the instance passed by reference, which CreateInstance
    /// supplies when the serializer builds a new object.
    /// </summary>
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ColbjornTask model) 
    {
        fsResult success = fsResult.Success;

        // For each member, the helper writes into the local and the local is copied onto the
        // model, while the call's result is merged into success.
        StringLink s_m_title = model.m_title;
        success += DeserializeMember<StringLink>(data, null, "m_title", out s_m_title);
        model.m_title = s_m_title;

        StringLink s_m_select = model.m_select;
        success += DeserializeMember<StringLink>(data, null, "m_select", out s_m_select);
        model.m_select = s_m_select;

        StringLink s_m_cancel = model.m_cancel;
        success += DeserializeMember<StringLink>(data, null, "m_cancel", out s_m_cancel);
        model.m_cancel = s_m_cancel;

        NodeCanvas.Framework.ActionTask s_m_confirmTask = model.m_confirmTask;
        success += DeserializeMember<NodeCanvas.Framework.ActionTask>(data, null, "m_confirmTask", out s_m_confirmTask);
        model.m_confirmTask = s_m_confirmTask;

        NodeCanvas.Framework.Node s__node = model._node;
        success += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", out s__node);
        model._node = s__node;

        bool s__isActive = model._isActive;
        success += DeserializeMember<bool>(data, null, "_isActive", out s__isActive);
        model._isActive = s__isActive;

        NodeCanvas.Framework.Task.TaskAgent s_overrideAgent = model.overrideAgent;
        success += DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out s_overrideAgent);
        model.overrideAgent = s_overrideAgent;        

        // The merged result covers every member read; a failed read does not stop the later
        // members from being attempted.
        return success;
    }

    /// <summary>
    /// Ignores both the data and the requested storage type and returns a new ColbjornTask on every
    /// call, using the public constructor recorded in the version info.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
        return new ColbjornTask();
    }
}
}
