/*
 * Serializes ModifyThiefDataAgentTask, whose own fields are three nested action tasks, one typed
 * on CardAgent and two on IntAgent. They sit next to the _isActive and overrideAgent fields common
 * to the other task converters. Each nested task is passed to SerializeMember and
 * DeserializeMember as a single value under its field name. Reads cover all six table members,
 * _node included, on a task from CreateInstance; writes cover five, each paired with the same
 * field of a shared default task.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class ModifyThiefDataAgentTask_DirectConverter : fsDirectConverter<ModifyThiefDataAgentTask>, fsIAotConverter
    {
        static ModifyThiefDataAgentTask _defaultModel;
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member()
            {
                // StorageType records ActionTask<CardAgent> and ActionTask<IntAgent>, so the gold
                // and food entries share a type while the equipment entry differs.
                MemberName = "m_modifyEquipmentAction",
                JsonName = "m_modifyEquipmentAction",
                StorageType = "NodeCanvas.Framework.ActionTask<CardAgent>"
            }, new fsAotVersionInfo.Member()
            {
                MemberName = "m_modifyGoldTask",
                JsonName = "m_modifyGoldTask",
                StorageType = "NodeCanvas.Framework.ActionTask<IntAgent>"
            }, new fsAotVersionInfo.Member()
            {
                MemberName = "m_modifyFoodTask",
                JsonName = "m_modifyFoodTask",
                StorageType = "NodeCanvas.Framework.ActionTask<IntAgent>"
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
        public ModifyThiefDataAgentTask_DirectConverter() { }
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
        /// <summary>
        /// Built once through the public constructor and then reused, so whatever nested tasks that
        /// constructor leaves in place are the defaults passed to every serialization.
        /// </summary>
        static ModifyThiefDataAgentTask defaultModel { get { if (_defaultModel == null)
                {
                    _defaultModel = new ModifyThiefDataAgentTask();
                } return _defaultModel; } }
        protected override fsResult DoSerialize(ModifyThiefDataAgentTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var _ = defaultModel;
            // The three nested tasks are written first, in table order, then _isActive and
            // overrideAgent; every result joins the running total.
            result += SerializeMember(serialized, null, "m_modifyEquipmentAction", model.m_modifyEquipmentAction, _.m_modifyEquipmentAction);
            result += SerializeMember(serialized, null, "m_modifyGoldTask", model.m_modifyGoldTask, _.m_modifyGoldTask);
            result += SerializeMember(serialized, null, "m_modifyFoodTask", model.m_modifyFoodTask, _.m_modifyFoodTask);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _.overrideAgent);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ModifyThiefDataAgentTask model)
        {
            // Six reads follow; a failure on one nested task is merged into the result, and the
            // remaining members are still read.
            var result = fsResult.Success;
            // The temporary takes ActionTask<CardAgent> as its type from the field, which is the
            // type DeserializeMember is asked for; the starting value itself is overwritten by the
            // out call.
            var tmp_m_modifyEquipmentAction = model.m_modifyEquipmentAction;
            result += DeserializeMember(data, null, "m_modifyEquipmentAction", out tmp_m_modifyEquipmentAction);
            model.m_modifyEquipmentAction = tmp_m_modifyEquipmentAction;
            // Gold and food tasks share the ActionTask<IntAgent> type, so swapping their key
            // literals would compile and silently swap the two on load.
            var tmp_m_modifyGoldTask = model.m_modifyGoldTask;
            result += DeserializeMember(data, null, "m_modifyGoldTask", out tmp_m_modifyGoldTask);
            model.m_modifyGoldTask = tmp_m_modifyGoldTask;
            var tmp_m_modifyFoodTask = model.m_modifyFoodTask;
            result += DeserializeMember(data, null, "m_modifyFoodTask", out tmp_m_modifyFoodTask);
            model.m_modifyFoodTask = tmp_m_modifyFoodTask;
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
        /// Creates a task with the public constructor, regardless of data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ModifyThiefDataAgentTask();
        }
    }
}
