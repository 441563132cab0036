// Fast serialization
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
/// <summary>
/// Serializes the six members of CombatObjectiveCombinedEnemyHealth by name and restores them in
/// the same order. It uses the same keys and types as the CombatObjectivePlayerHealth converter.
/// </summary>
public class CombatObjectiveCombinedEnemyHealth_DirectConverter : fsDirectConverter<CombatObjectiveCombinedEnemyHealth>, fsIAotConverter {
    /// <summary>
    /// Static, so the default object is shared by every instance of this converter.
    /// </summary>
    private static CombatObjectiveCombinedEnemyHealth _defaultModel;
    /// <summary>
    /// Six entries. m_mode and m_relativeTo are typed by the nested enums of CombatObjectiveHealth,
    /// m_amount is a BBParameter&lt;float&gt;, and the rest are a BBParameter&lt;bool&gt; and two
    /// bools.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName = "m_mode", JsonName = "m_mode", StorageType = "CombatObjectiveHealth.Mode"}, new fsAotVersionInfo.Member(){MemberName = "m_amount", JsonName = "m_amount", StorageType = "NodeCanvas.Framework.BBParameter<float>"}, new fsAotVersionInfo.Member(){MemberName = "m_isRatio", JsonName = "m_isRatio", StorageType = "bool"}, new fsAotVersionInfo.Member(){MemberName = "m_relativeTo", JsonName = "m_relativeTo", StorageType = "CombatObjectiveHealth.RelativeTo"}, new fsAotVersionInfo.Member(){MemberName = "m_successVar", JsonName = "m_successVar", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member(){MemberName = "m_optional", JsonName = "m_optional", StorageType = "bool"}}};

    fsAotVersionInfo fsIAotConverter.VersionInfo {  get {  return _versionInfo;  } }
    /// <summary>
    /// The first read constructs the default and later reads reuse it, so the baseline values stay
    /// the same across serialize calls.
    /// </summary>
    private static CombatObjectiveCombinedEnemyHealth defaultModel {  get {  if (_defaultModel == null) {_defaultModel = new CombatObjectiveCombinedEnemyHealth();}  return _defaultModel;  } }

    /// <summary>
    /// Writes each of the six members together with the default instance's value for that key.
    /// </summary>
    protected override fsResult DoSerialize(CombatObjectiveCombinedEnemyHealth model, System.Collections.Generic.Dictionary<string, fsData> serialized) 
    {
        // Every member's result is merged in turn, and no step returns early.
        fsResult success = fsResult.Success;
        CombatObjectiveCombinedEnemyHealth defaultInstance = defaultModel;

        // The enum type comes from CombatObjectiveHealth, not from this class, so changes to that
        // nested type affect both health converters.
        success += SerializeMember<CombatObjectiveHealth.Mode>(serialized, null, "m_mode", model.m_mode, defaultInstance.m_mode, false);
        success += SerializeMember<NodeCanvas.Framework.BBParameter<float>>(serialized, null, "m_amount", model.m_amount, defaultInstance.m_amount, false);
        // Kept as a separate bool from m_amount; each is written under its own key.
        success += SerializeMember<bool>(serialized, null, "m_isRatio", model.m_isRatio, defaultInstance.m_isRatio, false);
        success += SerializeMember<CombatObjectiveHealth.RelativeTo>(serialized, null, "m_relativeTo", model.m_relativeTo, defaultInstance.m_relativeTo, false);
        success += SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_successVar", model.m_successVar, defaultInstance.m_successVar, false);
        success += SerializeMember<bool>(serialized, null, "m_optional", model.m_optional, defaultInstance.m_optional, false);

        return success;
    }

    /// <summary>
    /// Restores the six members by key into the model that CreateInstance created, going through a
    /// typed local for each one.
    /// </summary>
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref CombatObjectiveCombinedEnemyHealth model) 
    {
        fsResult success = fsResult.Success;

        // The key must match the string used in DoSerialize and the version info, or the value
        // will not be found.
        CombatObjectiveHealth.Mode s_m_mode = model.m_mode;
        success += DeserializeMember<CombatObjectiveHealth.Mode>(data, null, "m_mode", out s_m_mode);
        model.m_mode = s_m_mode;

        NodeCanvas.Framework.BBParameter<float> s_m_amount = model.m_amount;
        success += DeserializeMember<NodeCanvas.Framework.BBParameter<float>>(data, null, "m_amount", out s_m_amount);
        model.m_amount = s_m_amount;

        bool s_m_isRatio = model.m_isRatio;
        success += DeserializeMember<bool>(data, null, "m_isRatio", out s_m_isRatio);
        model.m_isRatio = s_m_isRatio;

        CombatObjectiveHealth.RelativeTo s_m_relativeTo = model.m_relativeTo;
        success += DeserializeMember<CombatObjectiveHealth.RelativeTo>(data, null, "m_relativeTo", out s_m_relativeTo);
        model.m_relativeTo = s_m_relativeTo;

        NodeCanvas.Framework.BBParameter<bool> s_m_successVar = model.m_successVar;
        success += DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_successVar", out s_m_successVar);
        model.m_successVar = s_m_successVar;

        bool s_m_optional = model.m_optional;
        success += DeserializeMember<bool>(data, null, "m_optional", out s_m_optional);
        model.m_optional = s_m_optional;        

        // Reports the merged outcome of all six reads.
        return success;
    }

    /// <summary>
    /// Always returns a new CombatObjectiveCombinedEnemyHealth and ignores the data and the
    /// requested type.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
        return new CombatObjectiveCombinedEnemyHealth();
    }
}
}
