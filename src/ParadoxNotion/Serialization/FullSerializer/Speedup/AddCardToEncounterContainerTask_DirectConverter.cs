/*
 * Converts AddCardToEncounterContainerTask to and from fsData. Its one task-specific member,
 * m_configs, is a plain List of CardActivationConfig rather than a blackboard parameter, so it
 * cannot be bound to a blackboard variable. DoSerialize writes m_configs, _isActive and
 * overrideAgent. DoDeserialize reads those and _node. A lazily made static default task goes with
 * each written value.
 */
using ParadoxNotion;
using ParadoxNotion.Serialization;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Speedup;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class AddCardToEncounterContainerTask_DirectConverter : fsDirectConverter<AddCardToEncounterContainerTask>, fsIAotConverter
    {
        /// <summary>
        /// One default object shared by all instances of this converter, filled in on the first
        /// read of defaultModel.
        /// </summary>
        private static AddCardToEncounterContainerTask _defaultModel;
        /// <summary>
        /// Four entries. Each JSON key repeats its field name, and the list's element type is
        /// spelled out in StorageType.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member { MemberName = "m_configs", JsonName = "m_configs", StorageType = "System.Collections.Generic.List<CardActivationConfig>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }
        private static AddCardToEncounterContainerTask defaultModel
        {
            get
            {
                // Creates the default task once, so the m_configs value from its constructor is
                // the default for every serialize.
                if (_defaultModel == null) { _defaultModel = new AddCardToEncounterContainerTask(); }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(AddCardToEncounterContainerTask model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;
            var defaultModel = AddCardToEncounterContainerTask_DirectConverter.defaultModel;
            // The live list and the default task's list are passed together. Each member's result
            // is merged with += without stopping on failure.
            result += SerializeMember(serialized, null, "m_configs", model.m_configs, defaultModel.m_configs);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AddCardToEncounterContainerTask model)
        {
            fsResult result = fsResult.Success;
            // The list reference goes into a local, through DeserializeMember by ref, and back
            // onto the model. The model ends up holding whichever list the local refers to
            // afterwards.
            var tempm_configs = model.m_configs;
            result += DeserializeMember(data, null, "m_configs", ref tempm_configs);
            model.m_configs = tempm_configs;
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
            // A new task with nothing taken from data. DoDeserialize fills its members next.
            return new AddCardToEncounterContainerTask();
        }
    }
}
