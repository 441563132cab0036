// Fast serialization
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
/// <summary>
/// Serializes CombatObjectiveAbilityUse as four keyed members and restores them in the same order,
/// with each member's type fixed at compile time.
/// </summary>
public class CombatObjectiveAbilityUse_DirectConverter : fsDirectConverter<CombatObjectiveAbilityUse>, fsIAotConverter {
    /// <summary>
    /// Static, so the lazily built default object is shared by all instances of this converter.
    /// </summary>
    private static CombatObjectiveAbilityUse _defaultModel;
    /// <summary>
    /// Member table with four entries: an int, a list of CardLink, a BBParameter&lt;bool&gt; and a
    /// bool. Each JSON key equals its field name.
    /// </summary>
    private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName = "m_requiredUses", JsonName = "m_requiredUses", StorageType = "int"}, new fsAotVersionInfo.Member(){MemberName = "m_equipmentCards", JsonName = "m_equipmentCards", StorageType = "System.Collections.Generic.List<CardLink>"}, new fsAotVersionInfo.Member(){MemberName = "m_successVar", JsonName = "m_successVar", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member(){MemberName = "m_optional", JsonName = "m_optional", StorageType = "bool"}}};

    fsAotVersionInfo fsIAotConverter.VersionInfo {  get {  return _versionInfo;  } }
    /// <summary>
    /// Created on first access and then returned unchanged, so every serialize call compares
    /// against the same default values.
    /// </summary>
    private static CombatObjectiveAbilityUse defaultModel {  get {  if (_defaultModel == null) {_defaultModel = new CombatObjectiveAbilityUse();}  return _defaultModel;  } }

    /// <summary>
    /// Writes m_requiredUses, m_equipmentCards, m_successVar and m_optional, pairing each one with
    /// the default instance's value.
    /// </summary>
    protected override fsResult DoSerialize(CombatObjectiveAbilityUse model, System.Collections.Generic.Dictionary<string, fsData> serialized) 
    {
        // Each member's result is merged into this value and nothing returns early, so all four
        // members are always attempted.
        fsResult success = fsResult.Success;
        CombatObjectiveAbilityUse defaultInstance = defaultModel;

        success += SerializeMember<int>(serialized, null, "m_requiredUses", model.m_requiredUses, defaultInstance.m_requiredUses, false);
        // The list is handed to the helper as a single value of type List<CardLink>, alongside the
        // default instance's list.
        success += SerializeMember<System.Collections.Generic.List<CardLink>>(serialized, null, "m_equipmentCards", model.m_equipmentCards, defaultInstance.m_equipmentCards, false);
        success += SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_successVar", model.m_successVar, defaultInstance.m_successVar, false);
        success += SerializeMember<bool>(serialized, null, "m_optional", model.m_optional, defaultInstance.m_optional, false);

        return success;
    }

    /// <summary>
    /// Fills the model that CreateInstance produced, reading each key into a typed local and
    /// assigning it back to the field.
    /// </summary>
    protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref CombatObjectiveAbilityUse model) 
    {
        fsResult success = fsResult.Success;

        // Integer count read under the key m_requiredUses, then stored on the model.
        int s_m_requiredUses = model.m_requiredUses;
        success += DeserializeMember<int>(data, null, "m_requiredUses", out s_m_requiredUses);
        model.m_requiredUses = s_m_requiredUses;

        System.Collections.Generic.List<CardLink> s_m_equipmentCards = model.m_equipmentCards;
        success += DeserializeMember<System.Collections.Generic.List<CardLink>>(data, null, "m_equipmentCards", out s_m_equipmentCards);
        model.m_equipmentCards = s_m_equipmentCards;

        NodeCanvas.Framework.BBParameter<bool> s_m_successVar = model.m_successVar;
        success += DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_successVar", out s_m_successVar);
        model.m_successVar = s_m_successVar;

        bool s_m_optional = model.m_optional;
        success += DeserializeMember<bool>(data, null, "m_optional", out s_m_optional);
        model.m_optional = s_m_optional;        

        // Carries any error from the four reads, combined into one result.
        return success;
    }

    /// <summary>
    /// Always returns a fresh CombatObjectiveAbilityUse and ignores both arguments.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
        return new CombatObjectiveAbilityUse();
    }
}
}
