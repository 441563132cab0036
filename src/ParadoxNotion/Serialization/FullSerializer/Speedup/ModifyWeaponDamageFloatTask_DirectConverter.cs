/*
 * Converts ModifyWeaponDamageFloatTask to and from fsData field by field; its one own field,
 * m_value, is a float blackboard parameter. m_value, _isActive and overrideAgent are written
 * beside the values of one shared default task. Reading restores those and _node, in table order,
 * onto a task from CreateInstance.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class ModifyWeaponDamageFloatTask_DirectConverter : fsDirectConverter<ModifyWeaponDamageFloatTask>, fsIAotConverter
    {
        static ModifyWeaponDamageFloatTask _defaultModel;
        /// <summary>
        /// All four entries have JsonName equal to MemberName; the float StorageType is what
        /// separates this table from the int-valued ModifyWeaponDamage one.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member()
            {
                MemberName = "m_value",
                JsonName = "m_value",
                StorageType = "NodeCanvas.Framework.BBParameter<float>"
            }, new fsAotVersionInfo.Member()
            {
                MemberName = "_node",
                JsonName = "_node",
                StorageType = "NodeCanvas.Framework.Node"
            }, new fsAotVersionInfo.Member()
            {
                MemberName = "_isActive",
                JsonName = "_isActive",
                StorageType = "bool"
            }, new fsAotVersionInfo.Member()
            {
                MemberName = "overrideAgent",
                JsonName = "overrideAgent",
                StorageType = "NodeCanvas.Framework.Task.TaskAgent"
            } }
        };
        public ModifyWeaponDamageFloatTask_DirectConverter() { }
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
        /// <summary>
        /// The default task is created on the first serialization and kept in the static field for
        /// all later ones.
        /// </summary>
        static ModifyWeaponDamageFloatTask defaultModel { get { if (_defaultModel == null)
                {
                    _defaultModel = new ModifyWeaponDamageFloatTask();
                } return _defaultModel; } }
        protected override fsResult DoSerialize(ModifyWeaponDamageFloatTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var _ = defaultModel;
            // Writes m_value first; its result and the two after it are summed into one fsResult
            // rather than returned early.
            result += SerializeMember(serialized, null, "m_value", model.m_value, _.m_value);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _.overrideAgent);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ModifyWeaponDamageFloatTask model)
        {
            // Reads follow the table order exactly: m_value, _node, _isActive, overrideAgent.
            var result = fsResult.Success;
            // Because DeserializeMember must assign its out argument, model.m_value is always
            // replaced, even when the data lacks an m_value key.
            var tmp_m_value = model.m_value;
            result += DeserializeMember(data, null, "m_value", out tmp_m_value);
            model.m_value = tmp_m_value;
            var tmp__node = model._node;
            result += DeserializeMember(data, null, "_node", out tmp__node);
            model._node = tmp__node;
            var tmp__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out tmp__isActive);
            model._isActive = tmp__isActive;
            var tmp_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;
            return result;
        }
        /// <summary>
        /// Returns a new task from the public constructor and uses neither argument.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ModifyWeaponDamageFloatTask();
        }
    }
}
