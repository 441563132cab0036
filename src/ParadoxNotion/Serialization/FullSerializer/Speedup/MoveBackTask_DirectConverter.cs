/*
 * Reads and writes MoveBackTask through explicit per-member calls on a string-keyed fsData
 * dictionary. DoSerialize writes m_blockingCards, _isActive and overrideAgent, each paired with
 * the value from a lazily built default task. DoDeserialize reads those three keys plus _node back
 * into the model.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class MoveBackTask_DirectConverter : fsDirectConverter<MoveBackTask>, fsIAotConverter
    {
        /// <summary>
        /// Four entries. Only m_blockingCards is specific to this task, stored as a BBParameter
        /// wrapping a List&lt;CardLink&gt;. The other three appear in each converter in this group.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_blockingCards", JsonName = "m_blockingCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return this._versionInfo;
            }
        }

        private static MoveBackTask _defaultModel;
        /// <summary>
        /// Created on first access and kept in a static field, so all converters of this class
        /// share one default task for DoSerialize.
        /// </summary>
        private static MoveBackTask defaultModel
        {
            get
            {
                if (_defaultModel == null) {
                    _defaultModel = new MoveBackTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(MoveBackTask model, Dictionary<string, fsData> serialized)
        {
            fsResult _result = fsResult.Success;
            MoveBackTask defaultInstance = MoveBackTask_DirectConverter.defaultModel;
            // The default task's own m_blockingCards goes in as the default argument beside the
            // model's value.
            _result += this.SerializeMember(serialized, null, "m_blockingCards", model.m_blockingCards, defaultInstance.m_blockingCards, false);
            _result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            _result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            // Results are merged with +=. If m_blockingCards fails, _isActive and overrideAgent
            // are still written and the failure stays in the returned result.
            return _result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MoveBackTask model)
        {
            fsResult _result = fsResult.Success;
            // The value is read into a local seeded from the model and then copied back. A member
            // the read does not change keeps its current value.
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>> t_blockingCards = model.m_blockingCards;
            _result += this.DeserializeMember(data, null, "m_blockingCards", ref t_blockingCards);
            model.m_blockingCards = t_blockingCards;
            // DoSerialize writes no _node key, but this read still runs.
            NodeCanvas.Framework.Node t_node = model._node;
            _result += this.DeserializeMember(data, null, "_node", ref t_node);
            model._node = t_node;
            bool t_isActive = model._isActive;
            _result += this.DeserializeMember(data, null, "_isActive", ref t_isActive);
            model._isActive = t_isActive;
            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            _result += this.DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return _result;
        }

        /// <summary>
        /// Returns a new MoveBackTask from the parameterless constructor whatever data or
        /// storageType are passed.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new MoveBackTask();
        }
        
    }
}
