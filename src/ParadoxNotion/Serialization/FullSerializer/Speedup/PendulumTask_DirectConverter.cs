/*
 * Serializes PendulumTask for the FullSerializer without reflection. DoSerialize writes a
 * BBParameter-wrapped ChanceType, a Pendulum.Data block and the two task-base values. Each is
 * paired with the value from a default instance built once and shared. DoDeserialize reads those
 * four plus "_node", using a local for each member that it assigns back afterwards. Pendulum.Data
 * has its own direct converter in this set, Pendulum_Data_DirectConverter.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer.Speedup;


namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class PendulumTask_DirectConverter : fsDirectConverter<PendulumTask> , fsIAotConverter{
        /// <summary>
        /// Holds the default PendulumTask that provides comparison values for DoSerialize.
        /// </summary>
        private static PendulumTask _defaultModel;
        /// <summary>
        /// Five members are listed; m_pendulumData is stored as Pendulum.Data, and the rest are
        /// blackboard, node and base-task types.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_chanceVar", JsonName = "m_chanceVar", StorageType = "NodeCanvas.Framework.BBParameter<ChanceType>" }, new fsAotVersionInfo.Member() { MemberName = "m_pendulumData", JsonName = "m_pendulumData", StorageType = "Pendulum.Data" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo => this._versionInfo;
        private static PendulumTask defaultModel
        {
            get
            {
                // Lazily constructed once and then returned on every later call.
                if (_defaultModel == null)
                    _defaultModel = new PendulumTask();
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(PendulumTask model, Dictionary<string, fsData> serialized)
        {
            fsResult success = fsResult.Success;
            // A reference to the shared default, not a copy.
            PendulumTask defaultClone = defaultModel;

            success += SerializeMember<BBParameter<ChanceType>>(serialized, null, "m_chanceVar", model.m_chanceVar, defaultClone.m_chanceVar);
            // The whole Pendulum.Data object is handed over as one member under a single key. Its
            // inner fields are not written by this class.
            success += SerializeMember<Pendulum.Data>(serialized, null, "m_pendulumData", model.m_pendulumData, defaultClone.m_pendulumData);
            success += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultClone._isActive);
            success += SerializeMember<Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultClone.overrideAgent);

            // The merged result of the four writes.
            return success;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PendulumTask model)
        {
            var success = fsResult.Success;

            BBParameter<ChanceType> _bf_m_chanceVar = model.m_chanceVar;
            success += DeserializeMember<BBParameter<ChanceType>>(data, null, "m_chanceVar", ref _bf_m_chanceVar);
            model.m_chanceVar = _bf_m_chanceVar;

            // The model's current Pendulum.Data is the starting value; whatever DeserializeMember
            // leaves in the local replaces the model's reference.
            Pendulum.Data _bf_m_pendulumData = model.m_pendulumData;
            success += DeserializeMember<Pendulum.Data>(data, null, "m_pendulumData", ref _bf_m_pendulumData);
            model.m_pendulumData = _bf_m_pendulumData;

            // Read even though DoSerialize writes no "_node" key.
            Node _bf__node = model._node;
            success += DeserializeMember<Node>(data, null, "_node", ref _bf__node);
            model._node = _bf__node;

            bool _bf__isActive = model._isActive;
            success += DeserializeMember<bool>(data, null, "_isActive", ref _bf__isActive);
            model._isActive = _bf__isActive;

            Task.TaskAgent _bf_overrideAgent = model.overrideAgent;
            success += DeserializeMember<Task.TaskAgent>(data, null, "overrideAgent", ref _bf_overrideAgent);
            model.overrideAgent = _bf_overrideAgent;

            // Successful only if all five reads succeeded.
            return success;
        }

        /// <summary>
        /// Returns a new PendulumTask, disregarding the data and storage type arguments.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new PendulumTask();
        }
    }
}
