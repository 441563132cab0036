/*
 * Converts MoveRandomTask to and from a dictionary of fsData entries with one explicit call per
 * member. DoSerialize writes the five task-specific members plus _isActive and overrideAgent, each
 * paired with the matching value of a shared default task. DoDeserialize walks the same keys plus
 * _node, copying each into a local and back onto the model. CreateInstance supplies a plain
 * constructed task.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class MoveRandomTask_DirectConverter : fsDirectConverter<MoveRandomTask>, fsIAotConverter
    {
        /// <summary>
        /// The slot and both card members are BBParameter wrappers, as is m_avoidBlockingSpices,
        /// whose storage type is BBParameter&lt;bool&gt;. m_dontTravel is listed as a plain bool.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_bbTargetSlot", JsonName = "m_bbTargetSlot", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" }, new fsAotVersionInfo.Member() { MemberName = "m_bbTargetCard", JsonName = "m_bbTargetCard", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>" }, new fsAotVersionInfo.Member() { MemberName = "m_bbNewCard", JsonName = "m_bbNewCard", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>" }, new fsAotVersionInfo.Member() { MemberName = "m_dontTravel", JsonName = "m_dontTravel", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_avoidBlockingSpices", JsonName = "m_avoidBlockingSpices", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        /// <summary>
        /// Hands out this converter's own _versionInfo through the fsIAotConverter interface.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return this._versionInfo;
            }
        }

        private static MoveRandomTask _defaultModel;
        /// <summary>
        /// Lazily creates one MoveRandomTask with the null check and caches it statically. Every
        /// converter of this class uses the same default object.
        /// </summary>
        private static MoveRandomTask defaultModel
        {
            get
            {
                if (_defaultModel == null) {
                    _defaultModel = new MoveRandomTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(MoveRandomTask model, Dictionary<string, fsData> serialized)
        {
            fsResult _result = fsResult.Success;
            // Seven SerializeMember calls follow, one per key except _node, and each call gets the
            // model's value and the default's value.
            MoveRandomTask defaultInstance = MoveRandomTask_DirectConverter.defaultModel;
            _result += this.SerializeMember(serialized, null, "m_bbTargetSlot", model.m_bbTargetSlot, defaultInstance.m_bbTargetSlot, false);
            _result += this.SerializeMember(serialized, null, "m_bbTargetCard", model.m_bbTargetCard, defaultInstance.m_bbTargetCard, false);
            // m_bbTargetCard and m_bbNewCard share the type BBParameter<CardLink> but are written
            // under separate keys.
            _result += this.SerializeMember(serialized, null, "m_bbNewCard", model.m_bbNewCard, defaultInstance.m_bbNewCard, false);
            // m_dontTravel is passed as a plain bool, while the next member is a BBParameter<bool>
            // wrapper.
            _result += this.SerializeMember(serialized, null, "m_dontTravel", model.m_dontTravel, defaultInstance.m_dontTravel, false);
            _result += this.SerializeMember(serialized, null, "m_avoidBlockingSpices", model.m_avoidBlockingSpices, defaultInstance.m_avoidBlockingSpices, false);
            _result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            _result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            // Each += folds one member's fsResult into the total. A failure partway through does
            // not skip the remaining writes.
            return _result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MoveRandomTask model)
        {
            fsResult _result = fsResult.Success;
            // The local starts from the model's current m_bbTargetSlot and is written back
            // afterwards. If DeserializeMember does not assign it, the model's value is unchanged.
            NodeCanvas.Framework.BBParameter<MapLayoutSlot> t_bbTargetSlot = model.m_bbTargetSlot;
            _result += this.DeserializeMember(data, null, "m_bbTargetSlot", ref t_bbTargetSlot);
            model.m_bbTargetSlot = t_bbTargetSlot;
            NodeCanvas.Framework.BBParameter<CardLink> t_bbTargetCard = model.m_bbTargetCard;
            _result += this.DeserializeMember(data, null, "m_bbTargetCard", ref t_bbTargetCard);
            model.m_bbTargetCard = t_bbTargetCard;
            NodeCanvas.Framework.BBParameter<CardLink> t_bbNewCard = model.m_bbNewCard;
            _result += this.DeserializeMember(data, null, "m_bbNewCard", ref t_bbNewCard);
            model.m_bbNewCard = t_bbNewCard;
            // Same read-through-local pattern for the plain bool. With m_dontTravel true on the
            // model and the call leaving the local alone, the model still holds true afterwards.
            bool t_dontTravel = model.m_dontTravel;
            _result += this.DeserializeMember(data, null, "m_dontTravel", ref t_dontTravel);
            model.m_dontTravel = t_dontTravel;
            NodeCanvas.Framework.BBParameter<bool> t_avoidBlockingSpices = model.m_avoidBlockingSpices;
            _result += this.DeserializeMember(data, null, "m_avoidBlockingSpices", ref t_avoidBlockingSpices);
            model.m_avoidBlockingSpices = t_avoidBlockingSpices;
            // Read here even though DoSerialize writes no _node key.
            NodeCanvas.Framework.Node t_node = model._node;
            _result += this.DeserializeMember(data, null, "_node", ref t_node);
            model._node = t_node;
            bool t_isActive = model._isActive;
            _result += this.DeserializeMember(data, null, "_isActive", ref t_isActive);
            model._isActive = t_isActive;
            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            _result += this.DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            // Returns the merged result of all eight reads.
            return _result;
        }

        /// <summary>
        /// Neither argument is used; the result is a new MoveRandomTask from the public
        /// parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new MoveRandomTask();
        }
        
    }
}
