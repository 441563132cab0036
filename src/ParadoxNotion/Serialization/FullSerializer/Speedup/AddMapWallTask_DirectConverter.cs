/*
 * Converts AddMapWallTask to and from fsData member by member. Its own members are two blackboard
 * parameters: m_mapWallType holds a MapWallLink and m_mapWallLocation holds a MapLayoutMapWall.
 * They are followed by the task-level _isActive and overrideAgent. DoSerialize writes those four
 * keys, and DoDeserialize reads the same four plus _node. The static default task, built lazily,
 * is handed to each SerializeMember call beside the live value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class AddMapWallTask_DirectConverter : fsDirectConverter<AddMapWallTask>, fsIAotConverter
    {
        /// <summary>
        /// Null until defaultModel first builds it; after that, every converter instance shares it.
        /// </summary>
        private static AddMapWallTask _defaultModel;
        /// <summary>
        /// Five entries keyed by field name. Both map wall parameters record their wrapped type in
        /// StorageType.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member { MemberName = "m_mapWallType", JsonName = "m_mapWallType", StorageType = "NodeCanvas.Framework.BBParameter<MapWallLink>" },
                new fsAotVersionInfo.Member { MemberName = "m_mapWallLocation", JsonName = "m_mapWallLocation", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutMapWall>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }
        private static AddMapWallTask defaultModel
        {
            get
            {
                // The constructor runs once here. Its parameter objects serve as the default side
                // of every later SerializeMember call.
                if (_defaultModel == null) { _defaultModel = new AddMapWallTask(); }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(AddMapWallTask model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;
            var defaultModel = AddMapWallTask_DirectConverter.defaultModel;
            // The type parameter is written before the location parameter, then the two task-level
            // members. Each outcome is merged with +=, and the method never returns early.
            result += SerializeMember(serialized, null, "m_mapWallType", model.m_mapWallType, defaultModel.m_mapWallType);
            result += SerializeMember(serialized, null, "m_mapWallLocation", model.m_mapWallLocation, defaultModel.m_mapWallLocation);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AddMapWallTask model)
        {
            fsResult result = fsResult.Success;
            // Each parameter is copied into a local, passed by ref and assigned back. If
            // DeserializeMember replaces the parameter object, the replacement ends up on the
            // task.
            var tempm_mapWallType = model.m_mapWallType;
            result += DeserializeMember(data, null, "m_mapWallType", ref tempm_mapWallType);
            model.m_mapWallType = tempm_mapWallType;
            var tempm_mapWallLocation = model.m_mapWallLocation;
            result += DeserializeMember(data, null, "m_mapWallLocation", ref tempm_mapWallLocation);
            model.m_mapWallLocation = tempm_mapWallLocation;
            // _node is read here, though DoSerialize writes no such key.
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
            // Fresh task, ignoring data and storageType.
            return new AddMapWallTask();
        }
    }
}
