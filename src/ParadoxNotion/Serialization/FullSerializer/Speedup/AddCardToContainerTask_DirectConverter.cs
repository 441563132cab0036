/*
 * Serializes and deserializes AddCardToContainerTask by hand against fsData dictionaries. The
 * task's own members are two blackboard parameters, one holding a CardContainer and one a bool,
 * followed by _isActive and overrideAgent. DoSerialize writes four keys. DoDeserialize reads those
 * four and also _node. A static default task, created on first use, is passed to each
 * SerializeMember call next to the value being written.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using ParadoxNotion;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Speedup;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class AddCardToContainerTask_DirectConverter : fsDirectConverter<AddCardToContainerTask>, fsIAotConverter
    {
        /// <summary>
        /// Shared across converter instances and left null until defaultModel builds it.
        /// </summary>
        private static AddCardToContainerTask _defaultModel;
        /// <summary>
        /// JSON keys match the field names exactly. The literal strings here and in the two methods
        /// below must stay in step with the task's fields.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member { MemberName = "m_container", JsonName = "m_container", StorageType = "NodeCanvas.Framework.BBParameter<CardContainer>" },
                new fsAotVersionInfo.Member { MemberName = "m_useDefault", JsonName = "m_useDefault", StorageType = "NodeCanvas.Framework.BBParameter<bool>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }
        private static AddCardToContainerTask defaultModel
        {
            get
            {
                // Lazy creation: the task constructor runs on the first serialize and never again
                // for this converter type.
                if (_defaultModel == null) { _defaultModel = new AddCardToContainerTask(); }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(AddCardToContainerTask model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;
            var defaultModel = AddCardToContainerTask_DirectConverter.defaultModel;
            // Every call runs regardless of earlier results, and += merges each member's fsResult
            // into one.
            result += SerializeMember(serialized, null, "m_container", model.m_container, defaultModel.m_container);
            result += SerializeMember(serialized, null, "m_useDefault", model.m_useDefault, defaultModel.m_useDefault);
            // _node is not among the keys written.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AddCardToContainerTask model)
        {
            fsResult result = fsResult.Success;
            // The local-and-write-back pattern allows ref passing for a field or a property. The
            // model receives whatever parameter object the local holds afterwards.
            var tempm_container = model.m_container;
            result += DeserializeMember(data, null, "m_container", ref tempm_container);
            model.m_container = tempm_container;
            var tempm_useDefault = model.m_useDefault;
            result += DeserializeMember(data, null, "m_useDefault", ref tempm_useDefault);
            model.m_useDefault = tempm_useDefault;
            // _node is read here although DoSerialize does not write that key.
            var temp_node = model._node;
            result += DeserializeMember(data, null, "_node", ref temp_node);
            model._node = temp_node;
            var temp_isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref temp_isActive);
            model._isActive = temp_isActive;
            var tempoverrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref tempoverrideAgent);
            model.overrideAgent = tempoverrideAgent;
            return result;
        }
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            // Returns a new task regardless of data. DoDeserialize supplies the member values.
            return new AddCardToContainerTask();
        }
    }
}
