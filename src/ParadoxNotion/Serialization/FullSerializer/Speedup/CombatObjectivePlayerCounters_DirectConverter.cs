// Fast serialization
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
/// <summary>
/// Serializes CombatObjectivePlayerCounters through four keyed members. Its mode uses this class's
/// own nested Mode enum rather than the one in CombatObjectiveHealth.
/// </summary>
public class CombatObjectivePlayerCounters_DirectConverter : fsDirectConverter<CombatObjectivePlayerCounters>, fsIAotConverter {
    /// <summary>
    /// Default instance shared by every instance of this converter after its first creation.
    /// </summary>
    private static CombatObjectivePlayerCounters _defaultModel;
    /// <summary>
    /// Four members: the nested Mode enum, an int count, a BBParameter&lt;bool&gt; and a bool, each
    /// keyed by its field name.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName = "m_mode", JsonName = "m_mode", StorageType = "CombatObjectivePlayerCounters.Mode"}, new fsAotVersionInfo.Member(){MemberName = "m_num", JsonName = "m_num", StorageType = "int"}, new fsAotVersionInfo.Member(){MemberName = "m_successVar", JsonName = "m_successVar", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member(){MemberName = "m_optional", JsonName = "m_optional", StorageType = "bool"}}};

    fsAotVersionInfo fsIAotConverter.VersionInfo {  get {  return _versionInfo;  } }
    /// <summary>
    /// First access stores a new CombatObjectivePlayerCounters, and later accesses return that same
    /// object.
    /// </summary>
    private static CombatObjectivePlayerCounters defaultModel {  get {  if (_defaultModel == null) {_defaultModel = new CombatObjectivePlayerCounters();}  return _defaultModel;  } }

    /// <summary>
    /// Writes m_mode, m_num, m_successVar and m_optional, each alongside the default instance's
    /// value.
    /// </summary>
    protected override fsResult DoSerialize(CombatObjectivePlayerCounters model, System.Collections.Generic.Dictionary<string, fsData> serialized) 
    {
        // Merges the results of all four writes; no member is skipped because an earlier one
        // failed.
        fsResult success = fsResult.Success;
        CombatObjectivePlayerCounters defaultInstance = defaultModel;

        // Typed with CombatObjectivePlayerCounters.Mode, not CombatObjectiveHealth.Mode, so the
        // two enums are serialized independently.
        success += SerializeMember<CombatObjectivePlayerCounters.Mode>(serialized, null, "m_mode", model.m_mode, defaultInstance.m_mode, false);
        success += SerializeMember<int>(serialized, null, "m_num", model.m_num, defaultInstance.m_num, false);
        success += SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_successVar", model.m_successVar, defaultInstance.m_successVar, false);
        success += SerializeMember<bool>(serialized, null, "m_optional", model.m_optional, defaultInstance.m_optional, false);

        return success;
    }

    /// <summary>
    /// Reads the same four keys back into the model passed by reference, in the same order they are
    /// written.
    /// </summary>
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref CombatObjectivePlayerCounters model) 
    {
        fsResult success = fsResult.Success;

        CombatObjectivePlayerCounters.Mode s_m_mode = model.m_mode;
        success += DeserializeMember<CombatObjectivePlayerCounters.Mode>(data, null, "m_mode", out s_m_mode);
        model.m_mode = s_m_mode;

        // Integer read under the key m_num.
        int s_m_num = model.m_num;
        success += DeserializeMember<int>(data, null, "m_num", out s_m_num);
        model.m_num = s_m_num;

        NodeCanvas.Framework.BBParameter<bool> s_m_successVar = model.m_successVar;
        success += DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_successVar", out s_m_successVar);
        model.m_successVar = s_m_successVar;

        bool s_m_optional = model.m_optional;
        success += DeserializeMember<bool>(data, null, "m_optional", out s_m_optional);
        model.m_optional = s_m_optional;        

        // Combined result of the four reads.
        return success;
    }

    /// <summary>
    /// Ignores both arguments and returns a new CombatObjectivePlayerCounters.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
        return new CombatObjectivePlayerCounters();
    }
}
}
