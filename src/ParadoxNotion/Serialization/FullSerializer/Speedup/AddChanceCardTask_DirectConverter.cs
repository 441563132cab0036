/*
 * Member-by-member fsData conversion for AddChanceCardTask. Its own members are m_bbCards, a
 * blackboard parameter wrapping a list of CardLink, and m_chanceTypeDescriptors, a plain list of a
 * type nested in ChanceCardTask. DoSerialize writes those two plus _isActive and overrideAgent.
 * DoDeserialize reads the same four and _node. CreateInstance and a lazily built static default
 * task complete the converter.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class AddChanceCardTask_DirectConverter : fsDirectConverter<AddChanceCardTask>, fsIAotConverter
    {
        /// <summary>
        /// Static default task, null until defaultModel first runs, then reused by every instance
        /// of this converter.
        /// </summary>
        private static AddChanceCardTask _defaultModel;
        /// <summary>
        /// The descriptor entry names its element type as ChanceCardTask.ChanceTypeDescriptor, a
        /// type nested in ChanceCardTask, not in AddChanceCardTask.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member { MemberName = "m_bbCards", JsonName = "m_bbCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" },
                new fsAotVersionInfo.Member { MemberName = "m_chanceTypeDescriptors", JsonName = "m_chanceTypeDescriptors", StorageType = "System.Collections.Generic.List<ChanceCardTask.ChanceTypeDescriptor>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }
        private static AddChanceCardTask defaultModel
        {
            get
            {
                // Constructed once on demand. Its two list members are the defaults passed with
                // every later write.
                if (_defaultModel == null) { _defaultModel = new AddChanceCardTask(); }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(AddChanceCardTask model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;
            var defaultModel = AddChanceCardTask_DirectConverter.defaultModel;
            // The card list is wrapped in a BBParameter, so it may come from a blackboard. The
            // descriptors on the next line are a fixed list held by the task.
            result += SerializeMember(serialized, null, "m_bbCards", model.m_bbCards, defaultModel.m_bbCards);
            result += SerializeMember(serialized, null, "m_chanceTypeDescriptors", model.m_chanceTypeDescriptors, defaultModel.m_chanceTypeDescriptors);
            // fsResult values are merged with +=, and no failure ends the method early.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AddChanceCardTask model)
        {
            fsResult result = fsResult.Success;
            // Each member is copied to a local, passed by ref so DeserializeMember can replace it,
            // and copied back. This works whether the member is a field or a property.
            var tempm_bbCards = model.m_bbCards;
            result += DeserializeMember(data, null, "m_bbCards", ref tempm_bbCards);
            model.m_bbCards = tempm_bbCards;
            var tempm_chanceTypeDescriptors = model.m_chanceTypeDescriptors;
            result += DeserializeMember(data, null, "m_chanceTypeDescriptors", ref tempm_chanceTypeDescriptors);
            model.m_chanceTypeDescriptors = tempm_chanceTypeDescriptors;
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
            // data and storageType are unused; DoDeserialize fills the new task.
            return new AddChanceCardTask();
        }
    }
}
