/*
 * Converts ModifyIntAgentTask to a name-keyed dictionary of fsData and back by handling each field
 * directly. Writing covers m_operation, the int blackboard modifier, _isActive and overrideAgent,
 * each paired with the value that a single shared default task holds. Reading restores those four
 * plus _node, in the order the table lists, into an object made by CreateInstance.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class ModifyIntAgentTask_DirectConverter : fsDirectConverter<ModifyIntAgentTask>, fsIAotConverter
    {
        static ModifyIntAgentTask _defaultModel;
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member()
            {
                // Unlike the float converter, there is no rounding member; the operation type is
                // nested in ModifyNumberAgentTask<IntAgent>.
                MemberName = "m_operation",
                JsonName = "m_operation",
                StorageType = "ModifyNumberAgentTask<IntAgent>.Operation"
            }, new fsAotVersionInfo.Member()
            {
                MemberName = "m_modifier",
                JsonName = "m_modifier",
                StorageType = "NodeCanvas.Framework.BBParameter<int>"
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
        /// <summary>
        /// The converter holds no state of its own beyond the per-instance version table built by
        /// its field initializer.
        /// </summary>
        public ModifyIntAgentTask_DirectConverter() { }
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
        /// <summary>
        /// Creates the default task on first access; because it is static, the one instance is
        /// shared by all converters of this type.
        /// </summary>
        static ModifyIntAgentTask defaultModel { get { if (_defaultModel == null)
                {
                    _defaultModel = new ModifyIntAgentTask();
                } return _defaultModel; } }
        protected override fsResult DoSerialize(ModifyIntAgentTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var _ = defaultModel;
            // m_operation is written before m_modifier, matching the table; each call adds its
            // result, so a failure does not skip later members.
            result += SerializeMember(serialized, null, "m_operation", model.m_operation, _.m_operation);
            result += SerializeMember(serialized, null, "m_modifier", model.m_modifier, _.m_modifier);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _.overrideAgent);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ModifyIntAgentTask model)
        {
            var result = fsResult.Success;
            // The value read from model.m_operation only seeds the variable's type. After the out
            // call, the field holds whatever DeserializeMember produced, so a missing key cannot
            // leave the old value in place.
            var tmp_m_operation = model.m_operation;
            result += DeserializeMember(data, null, "m_operation", out tmp_m_operation);
            model.m_operation = tmp_m_operation;
            var tmp_m_modifier = model.m_modifier;
            result += DeserializeMember(data, null, "m_modifier", out tmp_m_modifier);
            model.m_modifier = tmp_m_modifier;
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
        /// Returns a new task each time; both arguments are ignored.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ModifyIntAgentTask();
        }
    }
}
