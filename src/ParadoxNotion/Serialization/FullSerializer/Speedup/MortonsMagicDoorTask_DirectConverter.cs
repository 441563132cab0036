/*
 * Converts MortonsMagicDoorTask objects to and from a dictionary of fsData entries, one named
 * member at a time. DoSerialize writes each member next to the same member of a shared default
 * task. DoDeserialize reads the members back into a task, which CreateInstance can supply as a
 * freshly constructed instance. The _versionInfo table names the keys and storage types that the
 * two methods use, and exposes them through fsIAotConverter.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class MortonsMagicDoorTask_DirectConverter : fsDirectConverter<MortonsMagicDoorTask>, fsIAotConverter
    {
        /// <summary>
        /// Eight entries, each with a JSON name equal to its member name. The three StringLink
        /// members, the slot parameter and the confirm task come first, then _node, _isActive and
        /// overrideAgent. IsConstructorPublic set to true agrees with CreateInstance calling the
        /// public parameterless constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_title", JsonName = "m_title", StorageType = "StringLink" }, new fsAotVersionInfo.Member() { MemberName = "m_select", JsonName = "m_select", StorageType = "StringLink" }, new fsAotVersionInfo.Member() { MemberName = "m_cancel", JsonName = "m_cancel", StorageType = "StringLink" }, new fsAotVersionInfo.Member() { MemberName = "m_exitSlot", JsonName = "m_exitSlot", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" }, new fsAotVersionInfo.Member() { MemberName = "m_confirmTask", JsonName = "m_confirmTask", StorageType = "NodeCanvas.Framework.ActionTask" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        /// <summary>
        /// Explicit interface implementation, so the table is reachable only through an
        /// fsIAotConverter reference. It returns this instance's own table rather than a copy.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return this._versionInfo;
            }
        }

        private static MortonsMagicDoorTask _defaultModel;
        /// <summary>
        /// Built on the first read, then returned unchanged. Because the backing field is static,
        /// every converter of this class hands DoSerialize the same default task, and any change to
        /// that object's members changes the defaults passed for later writes.
        /// </summary>
        private static MortonsMagicDoorTask defaultModel
        {
            get
            {
                if (_defaultModel == null) {
                    _defaultModel = new MortonsMagicDoorTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(MortonsMagicDoorTask model, Dictionary<string, fsData> serialized)
        {
            fsResult _result = fsResult.Success;
            // Seven keys are written: every member in the version table except _node, which
            // DoDeserialize still reads.
            MortonsMagicDoorTask defaultInstance = MortonsMagicDoorTask_DirectConverter.defaultModel;
            // The last argument is false in every call, and the second argument is null in every
            // call.
            _result += this.SerializeMember(serialized, null, "m_title", model.m_title, defaultInstance.m_title, false);
            _result += this.SerializeMember(serialized, null, "m_select", model.m_select, defaultInstance.m_select, false);
            _result += this.SerializeMember(serialized, null, "m_cancel", model.m_cancel, defaultInstance.m_cancel, false);
            _result += this.SerializeMember(serialized, null, "m_exitSlot", model.m_exitSlot, defaultInstance.m_exitSlot, false);
            _result += this.SerializeMember(serialized, null, "m_confirmTask", model.m_confirmTask, defaultInstance.m_confirmTask, false);
            _result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            _result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            // Each += merges one member's fsResult into _result. No call returns early, so a
            // failed m_title still lets the six later members be written.
            return _result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MortonsMagicDoorTask model)
        {
            fsResult _result = fsResult.Success;
            // Each member passes through a local that starts as the model's current value and is
            // assigned back after the call. A member the call leaves untouched therefore keeps
            // what the model already held, for example a value set by the constructor.
            StringLink t_title = model.m_title;
            _result += this.DeserializeMember(data, null, "m_title", ref t_title);
            model.m_title = t_title;
            StringLink t_select = model.m_select;
            _result += this.DeserializeMember(data, null, "m_select", ref t_select);
            model.m_select = t_select;
            StringLink t_cancel = model.m_cancel;
            _result += this.DeserializeMember(data, null, "m_cancel", ref t_cancel);
            model.m_cancel = t_cancel;
            NodeCanvas.Framework.BBParameter<MapLayoutSlot> t_exitSlot = model.m_exitSlot;
            _result += this.DeserializeMember(data, null, "m_exitSlot", ref t_exitSlot);
            model.m_exitSlot = t_exitSlot;
            NodeCanvas.Framework.ActionTask t_confirmTask = model.m_confirmTask;
            _result += this.DeserializeMember(data, null, "m_confirmTask", ref t_confirmTask);
            model.m_confirmTask = t_confirmTask;
            // Read although DoSerialize never writes this key.
            NodeCanvas.Framework.Node t_node = model._node;
            _result += this.DeserializeMember(data, null, "_node", ref t_node);
            model._node = t_node;
            bool t_isActive = model._isActive;
            _result += this.DeserializeMember(data, null, "_isActive", ref t_isActive);
            model._isActive = t_isActive;
            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            _result += this.DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            // The merged outcome of all eight reads, in table order.
            return _result;
        }

        /// <summary>
        /// Ignores data and storageType and returns a new MortonsMagicDoorTask from its
        /// parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new MortonsMagicDoorTask();
        }
        
    }
}
