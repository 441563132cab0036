// Fast serialization
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
/// <summary>
/// Handles CombatObjectiveExitTrigger, which has only m_successVar and m_optional to write and read
/// back.
/// </summary>
public class CombatObjectiveExitTrigger_DirectConverter : fsDirectConverter<CombatObjectiveExitTrigger>, fsIAotConverter {
    /// <summary>
    /// Shared default instance, created on first use.
    /// </summary>
    private static CombatObjectiveExitTrigger _defaultModel;
    /// <summary>
    /// Two members, a BBParameter&lt;bool&gt; and a bool, each stored under its own field name.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName = "m_successVar", JsonName = "m_successVar", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member(){MemberName = "m_optional", JsonName = "m_optional", StorageType = "bool"}}};

    fsAotVersionInfo fsIAotConverter.VersionInfo {  get {  return _versionInfo;  } }
    /// <summary>
    /// Built once with the public constructor, then returned on every later read.
    /// </summary>
    private static CombatObjectiveExitTrigger defaultModel {  get {  if (_defaultModel == null) {_defaultModel = new CombatObjectiveExitTrigger();}  return _defaultModel;  } }

    /// <summary>
    /// Writes both members alongside the default instance's values.
    /// </summary>
    protected override fsResult DoSerialize(CombatObjectiveExitTrigger model, System.Collections.Generic.Dictionary<string, fsData> serialized) 
    {
        // The results of both writes are merged here.
        fsResult success = fsResult.Success;
        CombatObjectiveExitTrigger defaultInstance = defaultModel;

        success += SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_successVar", model.m_successVar, defaultInstance.m_successVar, false);
        success += SerializeMember<bool>(serialized, null, "m_optional", model.m_optional, defaultInstance.m_optional, false);

        return success;
    }

    /// <summary>
    /// Reads the two keys in order into the model passed by reference.
    /// </summary>
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref CombatObjectiveExitTrigger model) 
    {
        fsResult success = fsResult.Success;

        NodeCanvas.Framework.BBParameter<bool> s_m_successVar = model.m_successVar;
        success += DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_successVar", out s_m_successVar);
        model.m_successVar = s_m_successVar;

        bool s_m_optional = model.m_optional;
        success += DeserializeMember<bool>(data, null, "m_optional", out s_m_optional);
        model.m_optional = s_m_optional;        

        // Combines the results of both reads.
        return success;
    }

    /// <summary>
    /// Returns a new CombatObjectiveExitTrigger and ignores both arguments.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
        return new CombatObjectiveExitTrigger();
    }
}
}
