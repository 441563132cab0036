// Fast serialization
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
/// <summary>
/// Round-trips CombatObjectivePlayerDamageTaken through three keyed members: a plain float, a
/// BBParameter&lt;bool&gt; and a bool.
/// </summary>
public class CombatObjectivePlayerDamageTaken_DirectConverter : fsDirectConverter<CombatObjectivePlayerDamageTaken>, fsIAotConverter {
    /// <summary>
    /// Static storage for the shared default instance.
    /// </summary>
    private static CombatObjectivePlayerDamageTaken _defaultModel;
    /// <summary>
    /// m_damage is stored as a plain float here, unlike the BBParameter&lt;float&gt; amount used by
    /// the health objectives.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName = "m_damage", JsonName = "m_damage", StorageType = "float"}, new fsAotVersionInfo.Member(){MemberName = "m_successVar", JsonName = "m_successVar", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member(){MemberName = "m_optional", JsonName = "m_optional", StorageType = "bool"}}};

    fsAotVersionInfo fsIAotConverter.VersionInfo {  get {  return _versionInfo;  } }
    /// <summary>
    /// Lazily created once and reused, giving a fixed set of default values for comparison.
    /// </summary>
    private static CombatObjectivePlayerDamageTaken defaultModel {  get {  if (_defaultModel == null) {_defaultModel = new CombatObjectivePlayerDamageTaken();}  return _defaultModel;  } }

    /// <summary>
    /// Writes each of the three members next to the default instance's value.
    /// </summary>
    protected override fsResult DoSerialize(CombatObjectivePlayerDamageTaken model, System.Collections.Generic.Dictionary<string, fsData> serialized) 
    {
        // Each write's result is merged here, so all three writes happen even if one fails.
        fsResult success = fsResult.Success;
        CombatObjectivePlayerDamageTaken defaultInstance = defaultModel;

        success += SerializeMember<float>(serialized, null, "m_damage", model.m_damage, defaultInstance.m_damage, false);
        success += SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_successVar", model.m_successVar, defaultInstance.m_successVar, false);
        success += SerializeMember<bool>(serialized, null, "m_optional", model.m_optional, defaultInstance.m_optional, false);

        return success;
    }

    /// <summary>
    /// Restores m_damage, m_successVar and m_optional in order onto the model created by
    /// CreateInstance.
    /// </summary>
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref CombatObjectivePlayerDamageTaken model) 
    {
        fsResult success = fsResult.Success;

        // Float read under the key m_damage and then assigned back to the model.
        float s_m_damage = model.m_damage;
        success += DeserializeMember<float>(data, null, "m_damage", out s_m_damage);
        model.m_damage = s_m_damage;

        NodeCanvas.Framework.BBParameter<bool> s_m_successVar = model.m_successVar;
        success += DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_successVar", out s_m_successVar);
        model.m_successVar = s_m_successVar;

        bool s_m_optional = model.m_optional;
        success += DeserializeMember<bool>(data, null, "m_optional", out s_m_optional);
        model.m_optional = s_m_optional;        

        // Returns the merged outcome of the three reads.
        return success;
    }

    /// <summary>
    /// Creates a new CombatObjectivePlayerDamageTaken on each call, regardless of the data or the
    /// storage type.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
        return new CombatObjectivePlayerDamageTaken();
    }
}
}
