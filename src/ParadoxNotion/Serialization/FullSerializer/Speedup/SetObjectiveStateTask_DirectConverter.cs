/*
 * Maps SetObjectiveStateTask to the serializer's dictionary form and back through explicit
 * per-field code. Serialization writes m_channel, m_state, _isActive and overrideAgent, comparing
 * each against the field of one cached default task. Deserialization reads those keys plus _node
 * into locals and assigns them to the model, after CreateInstance has made a blank task with the
 * public constructor.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter bound to the single type SetObjectiveStateTask; both override signatures are typed
    /// to it.
    /// </summary>
    public class SetObjectiveStateTask_DirectConverter : fsDirectConverter<SetObjectiveStateTask>, fsIAotConverter
    {
        /// <summary>
        /// Holds the shared default model; it starts as null and is filled on first use of
        /// defaultModel.
        /// </summary>
        private static SetObjectiveStateTask _defaultModel;
        /// <summary>
        /// Five members; m_state is the nested enum-like type ObjectiveChannel.Objective.StateType,
        /// held here only as a name string. JSON keys repeat the field names exactly, so renaming a
        /// field without updating this list and the literal keys below breaks the mapping.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_channel", JsonName = "m_channel", StorageType = "NodeCanvas.Framework.BBParameter<ObjectiveChannel>" }, new fsAotVersionInfo.Member() { MemberName = "m_state", JsonName = "m_state", StorageType = "ObjectiveChannel.Objective.StateType" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return this._versionInfo; } }
        /// <summary>
        /// The null check makes construction happen once; every later read returns the same
        /// SetObjectiveStateTask.
        /// </summary>
        private static SetObjectiveStateTask defaultModel { get { if (_defaultModel == null) { _defaultModel = new SetObjectiveStateTask(); } return _defaultModel; } }
        /// <summary>
        /// Accumulates four per-field fsResult values with +=. The outcome of every member call
        /// lands in the returned result, and each call runs regardless of the ones before it.
        /// </summary>
        protected override fsResult DoSerialize(SetObjectiveStateTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var defaultModel = SetObjectiveStateTask_DirectConverter.defaultModel;
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<ObjectiveChannel>>(serialized, null, "m_channel", model.@m_channel, defaultModel.@m_channel, false);
            // m_state is passed as a plain value, not wrapped in a BBParameter, and it is compared
            // against the default task's m_state.
            result += this.SerializeMember<ObjectiveChannel.Objective.StateType>(serialized, null, "m_state", model.@m_state, defaultModel.@m_state, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model.@_isActive, defaultModel.@_isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.@overrideAgent, defaultModel.@overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads five keys into the supplied model one field at a time, each through a local so the
        /// field can be passed by ref.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetObjectiveStateTask model)
        {
            var result = fsResult.Success;
            var m_channel = model.@m_channel;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<ObjectiveChannel>>(data, null, "m_channel", ref m_channel);
            model.@m_channel = m_channel;
            // The local begins as the model's current state, so if the helper does not assign it,
            // the assignment below rewrites the same value.
            var m_state = model.@m_state;
            result += this.DeserializeMember<ObjectiveChannel.Objective.StateType>(data, null, "m_state", ref m_state);
            model.@m_state = m_state;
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
        /// Always returns a new SetObjectiveStateTask and ignores the data and storage type it is
        /// given.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new SetObjectiveStateTask();
        }
    }
}
