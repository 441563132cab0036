/*
 * Serializes SetPlayerFloatStatModification field by field for the serializer. The task carries
 * optional lower and upper bounds (m_useMin with m_min, m_useMax with m_max), an operation, a
 * rounding choice and a float modifier, plus the shared task fields. DoSerialize writes these
 * under keys equal to the field names alongside a cached default instance, DoDeserialize restores
 * them into a model from CreateInstance, and the version info lists the expected member layout.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter for SetPlayerFloatStatModification; the generic base passes that type into both
    /// overrides.
    /// </summary>
    public class SetPlayerFloatStatModification_DirectConverter : fsDirectConverter<SetPlayerFloatStatModification>, fsIAotConverter
    {
        /// <summary>
        /// Shared, lazily filled default instance used only by DoSerialize.
        /// </summary>
        private static SetPlayerFloatStatModification _defaultModel;
        /// <summary>
        /// Ten entries. m_operation and m_rounding are nested types of
        /// ModifyNumberAgentTask&lt;StatModification&lt;float&gt;&gt;, and their StorageType
        /// strings spell out that generic path. m_min, m_max and m_modifier are all
        /// BBParameter&lt;float&gt;. Each JsonName equals its MemberName.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_useMin", JsonName = "m_useMin", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "m_min", JsonName = "m_min", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member() { MemberName = "m_useMax", JsonName = "m_useMax", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "m_max", JsonName = "m_max", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member() { MemberName = "m_operation", JsonName = "m_operation", StorageType = "ModifyNumberAgentTask<StatModification<float>>.Operation" }, new fsAotVersionInfo.Member() { MemberName = "m_rounding", JsonName = "m_rounding", StorageType = "ModifyNumberAgentTask<StatModification<float>>.Rounding" }, new fsAotVersionInfo.Member() { MemberName = "m_modifier", JsonName = "m_modifier", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return this._versionInfo; } }
        /// <summary>
        /// Constructs the default task on first read and then keeps returning it.
        /// </summary>
        private static SetPlayerFloatStatModification defaultModel { get { if (_defaultModel == null) { _defaultModel = new SetPlayerFloatStatModification(); } return _defaultModel; } }
        /// <summary>
        /// Writes nine fields in the order of the version info list, adding each per-member
        /// fsResult with += so later members are still written after one reports a problem.
        /// </summary>
        protected override fsResult DoSerialize(SetPlayerFloatStatModification model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var defaultModel = SetPlayerFloatStatModification_DirectConverter.defaultModel;
            // The bound flags and bound values are written as separate keys, so m_useMin and m_min
            // each get their own entry, each compared against its own default.
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_useMin", model.@m_useMin, defaultModel.@m_useMin, false);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<float>>(serialized, null, "m_min", model.@m_min, defaultModel.@m_min, false);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_useMax", model.@m_useMax, defaultModel.@m_useMax, false);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<float>>(serialized, null, "m_max", model.@m_max, defaultModel.@m_max, false);
            // Operation and Rounding are the nested types closed over StatModification<float>, so
            // this converter must name the float closure, not the int one.
            result += this.SerializeMember<ModifyNumberAgentTask<StatModification<float>>.Operation>(serialized, null, "m_operation", model.@m_operation, defaultModel.@m_operation, false);
            result += this.SerializeMember<ModifyNumberAgentTask<StatModification<float>>.Rounding>(serialized, null, "m_rounding", model.@m_rounding, defaultModel.@m_rounding, false);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<float>>(serialized, null, "m_modifier", model.@m_modifier, defaultModel.@m_modifier, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model.@_isActive, defaultModel.@_isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.@overrideAgent, defaultModel.@overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Restores ten fields in the order of the version info list. Each field is copied out,
        /// passed by ref to DeserializeMember and copied back.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetPlayerFloatStatModification model)
        {
            var result = fsResult.Success;
            // Starting from the model's own value means the write-back leaves the field unchanged
            // whenever the helper leaves the reference unassigned.
            var m_useMin = model.@m_useMin;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_useMin", ref m_useMin);
            model.@m_useMin = m_useMin;
            var m_min = model.@m_min;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<float>>(data, null, "m_min", ref m_min);
            model.@m_min = m_min;
            var m_useMax = model.@m_useMax;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_useMax", ref m_useMax);
            model.@m_useMax = m_useMax;
            var m_max = model.@m_max;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<float>>(data, null, "m_max", ref m_max);
            model.@m_max = m_max;
            // Same copy, read and write-back pattern, with the generic argument naming the float
            // closure of the nested Operation type.
            var m_operation = model.@m_operation;
            result += this.DeserializeMember<ModifyNumberAgentTask<StatModification<float>>.Operation>(data, null, "m_operation", ref m_operation);
            model.@m_operation = m_operation;
            var m_rounding = model.@m_rounding;
            result += this.DeserializeMember<ModifyNumberAgentTask<StatModification<float>>.Rounding>(data, null, "m_rounding", ref m_rounding);
            model.@m_rounding = m_rounding;
            var m_modifier = model.@m_modifier;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<float>>(data, null, "m_modifier", ref m_modifier);
            model.@m_modifier = m_modifier;
            var node = model.@_node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref node);
            model.@_node = node;
            var isActive = model.@_isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref isActive);
            model.@_isActive = isActive;
            var overrideAgent = model.@overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
            model.@overrideAgent = overrideAgent;
            return result;
        }

        /// <summary>
        /// Returns a new task from the public parameterless constructor; data and storageType play
        /// no part.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new SetPlayerFloatStatModification();
        }
    }
}
