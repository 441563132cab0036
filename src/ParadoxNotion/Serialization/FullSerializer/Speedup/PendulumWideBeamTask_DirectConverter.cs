/*
 * Handles PendulumWideBeamTask for the FullSerializer with explicit member calls. The only
 * task-specific member is the PendulumWideBeamTask.Mode enum. It is written with the two task-base
 * values, each paired with the value from one shared default instance. DoDeserialize reads those
 * three plus "_node" into the object CreateInstance provides. The results of all steps are added
 * into one fsResult.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer.Speedup;


namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class PendulumWideBeamTask_DirectConverter : fsDirectConverter<PendulumWideBeamTask> , fsIAotConverter{
        /// <summary>
        /// Holds the default PendulumWideBeamTask whose mode and base values serve as defaults when
        /// serializing.
        /// </summary>
        private static PendulumWideBeamTask _defaultModel;
        /// <summary>
        /// Four members with keys that match their names. The mode is recorded as the nested enum
        /// type PendulumWideBeamTask.Mode.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_mode", JsonName = "m_mode", StorageType = "PendulumWideBeamTask.Mode" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo => this._versionInfo;
        private static PendulumWideBeamTask defaultModel
        {
            get
            {
                // Created lazily on the first access; the same object is returned after that.
                if (_defaultModel == null)
                    _defaultModel = new PendulumWideBeamTask();
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(PendulumWideBeamTask model, Dictionary<string, fsData> serialized)
        {
            fsResult success = fsResult.Success;
            PendulumWideBeamTask defaultClone = defaultModel;

            // The enum is written under "m_mode" with the default instance's mode beside it.
            success += SerializeMember<PendulumWideBeamTask.Mode>(serialized, null, "m_mode", model.m_mode, defaultClone.m_mode);
            success += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultClone._isActive);
            success += SerializeMember<Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultClone.overrideAgent);

            // Fails if any of the three writes failed.
            return success;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PendulumWideBeamTask model)
        {
            var success = fsResult.Success;

            // Read into a local seeded with the current mode, so an unchanged local restores the
            // same mode.
            PendulumWideBeamTask.Mode _bf_m_mode = model.m_mode;
            success += DeserializeMember<PendulumWideBeamTask.Mode>(data, null, "m_mode", ref _bf_m_mode);
            model.m_mode = _bf_m_mode;

            // The only member with a read but no matching write.
            Node _bf__node = model._node;
            success += DeserializeMember<Node>(data, null, "_node", ref _bf__node);
            model._node = _bf__node;

            bool _bf__isActive = model._isActive;
            success += DeserializeMember<bool>(data, null, "_isActive", ref _bf__isActive);
            model._isActive = _bf__isActive;

            Task.TaskAgent _bf_overrideAgent = model.overrideAgent;
            success += DeserializeMember<Task.TaskAgent>(data, null, "overrideAgent", ref _bf_overrideAgent);
            model.overrideAgent = _bf_overrideAgent;

            // The merged result of the four reads.
            return success;
        }

        /// <summary>
        /// Returns a fresh PendulumWideBeamTask regardless of its arguments.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new PendulumWideBeamTask();
        }
    }
}
