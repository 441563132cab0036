/*
 * Reads and writes AddAchievementCountTask through fsData dictionaries, member by member.
 * DoSerialize emits m_id, m_value, _isActive and overrideAgent in that order. DoDeserialize reads
 * the same four plus _node. CreateInstance returns the bare task that DoDeserialize fills through
 * its ref parameter. The task's static OnAchievementCount delegate is not among the members, so
 * subscriptions are not stored.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Speedup;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class AddAchievementCountTask_DirectConverter : fsDirectConverter<AddAchievementCountTask>, fsIAotConverter
    {
        /// <summary>
        /// Static and shared by every instance of this converter. It stays null until defaultModel
        /// is first read.
        /// </summary>
        private static AddAchievementCountTask _defaultModel;
        /// <summary>
        /// Five members, each keyed by its own field name. The BBParameter entries record their
        /// generic argument in the storage type text.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member { MemberName = "m_id", JsonName = "m_id", StorageType = "NodeCanvas.Framework.BBParameter<string>" },
                new fsAotVersionInfo.Member { MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<int>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }
        private static AddAchievementCountTask defaultModel
        {
            get
            {
                // First access runs the task's constructor once. That sets m_id to a parameter
                // made with no arguments and m_value to a parameter holding 1, and these are the
                // defaults every later serialize call receives.
                if (_defaultModel == null) { _defaultModel = new AddAchievementCountTask(); }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(AddAchievementCountTask model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;
            var defaultModel = AddAchievementCountTask_DirectConverter.defaultModel;
            // Each call gets the live parameter and the default object's matching one. Results are
            // merged with += and no call returns early, so every member is attempted.
            result += SerializeMember(serialized, null, "m_id", model.m_id, defaultModel.m_id);
            result += SerializeMember(serialized, null, "m_value", model.m_value, defaultModel.m_value);
            // _node is listed in the version info and read in DoDeserialize, but it is not written
            // here.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AddAchievementCountTask model)
        {
            fsResult result = fsResult.Success;
            // Each member goes from model to local, through DeserializeMember by ref, and back.
            // This works for fields and properties alike.
            var tempm_id = model.m_id;
            result += DeserializeMember(data, null, "m_id", ref tempm_id);
            model.m_id = tempm_id;
            var tempm_value = model.m_value;
            result += DeserializeMember(data, null, "m_value", ref tempm_value);
            model.m_value = tempm_value;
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
            // Plain constructor, ignoring data and storageType. DoDeserialize then overwrites its
            // parameters.
            return new AddAchievementCountTask();
        }
    }
}
