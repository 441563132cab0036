/*
 * Handles PendulumReplayTask for the FullSerializer with hand-written member code instead of
 * reflection. DoSerialize writes a difficulty offset, a time offset, a nested confirm ActionTask
 * and the two task-base values. Each is paired with the value from one lazily built default
 * instance. DoDeserialize reads those five plus "_node", seeding every local with the model's
 * current value and assigning it back. Results are summed into a single fsResult, and
 * CreateInstance gives the framework a new object to fill.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer.Speedup;


namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class PendulumReplayTask_DirectConverter : fsDirectConverter<PendulumReplayTask> , fsIAotConverter{
        /// <summary>
        /// Stores the default PendulumReplayTask that supplies comparison values to
        /// SerializeMember. One instance is shared across all converters of this type.
        /// </summary>
        private static PendulumReplayTask _defaultModel;
        /// <summary>
        /// Six members are listed, each with a JSON key equal to its member name. One storage type
        /// is the base ActionTask, so the confirm task is described by its declared type.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_difficultyOffset", JsonName = "m_difficultyOffset", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "m_timeOffset", JsonName = "m_timeOffset", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member() { MemberName = "m_confirmTask", JsonName = "m_confirmTask", StorageType = "NodeCanvas.Framework.ActionTask" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo => this._versionInfo;
        private static PendulumReplayTask defaultModel
        {
            get
            {
                // The default is constructed only once, the first time it is needed.
                if (_defaultModel == null)
                    _defaultModel = new PendulumReplayTask();
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(PendulumReplayTask model, Dictionary<string, fsData> serialized)
        {
            fsResult success = fsResult.Success;
            // A direct reference to the shared default; altering it would change what every later
            // call compares against.
            PendulumReplayTask defaultClone = defaultModel;

            // The int and float offsets are both BBParameter-wrapped and are written under their
            // own keys.
            success += SerializeMember<BBParameter<int>>(serialized, null, "m_difficultyOffset", model.m_difficultyOffset, defaultClone.m_difficultyOffset);
            success += SerializeMember<BBParameter<float>>(serialized, null, "m_timeOffset", model.m_timeOffset, defaultClone.m_timeOffset);
            // The nested task is passed with the declared type ActionTask, so this class writes no
            // fields of its own for it; its contents are left to the serializer.
            success += SerializeMember<ActionTask>(serialized, null, "m_confirmTask", model.m_confirmTask, defaultClone.m_confirmTask);
            success += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultClone._isActive);
            success += SerializeMember<Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultClone.overrideAgent);

            // The sum of five results, successful only if every step succeeded.
            return success;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PendulumReplayTask model)
        {
            var success = fsResult.Success;

            // The copy-in, ref, copy-out pattern lets DeserializeMember replace the value, and
            // also works if the member is a property.
            BBParameter<int> _bf_m_difficultyOffset = model.m_difficultyOffset;
            success += DeserializeMember<BBParameter<int>>(data, null, "m_difficultyOffset", ref _bf_m_difficultyOffset);
            model.m_difficultyOffset = _bf_m_difficultyOffset;

            BBParameter<float> _bf_m_timeOffset = model.m_timeOffset;
            success += DeserializeMember<BBParameter<float>>(data, null, "m_timeOffset", ref _bf_m_timeOffset);
            model.m_timeOffset = _bf_m_timeOffset;

            ActionTask _bf_m_confirmTask = model.m_confirmTask;
            success += DeserializeMember<ActionTask>(data, null, "m_confirmTask", ref _bf_m_confirmTask);
            model.m_confirmTask = _bf_m_confirmTask;

            // The only member read without a matching write in DoSerialize.
            Node _bf__node = model._node;
            success += DeserializeMember<Node>(data, null, "_node", ref _bf__node);
            model._node = _bf__node;

            bool _bf__isActive = model._isActive;
            success += DeserializeMember<bool>(data, null, "_isActive", ref _bf__isActive);
            model._isActive = _bf__isActive;

            Task.TaskAgent _bf_overrideAgent = model.overrideAgent;
            success += DeserializeMember<Task.TaskAgent>(data, null, "overrideAgent", ref _bf_overrideAgent);
            model.overrideAgent = _bf_overrideAgent;

            // Returns the merged outcome of the six reads.
            return success;
        }

        /// <summary>
        /// Always returns a new PendulumReplayTask, ignoring the data and the storage type passed
        /// in.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new PendulumReplayTask();
        }
    }
}
