/*
 * Reads and writes a FloatToIntTask as a dictionary of fsData entries, one per field, using the
 * field names as keys. Its two task-specific fields are blackboard parameters: m_source holds a
 * float and m_target holds an int. The rest are the node reference, the active flag and the agent
 * override. CreateInstance makes the blank task and DoDeserialize assigns all five listed members.
 * DoSerialize writes four of them, comparing each with a shared default task.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {


    public class FloatToIntTask_DirectConverter : fsDirectConverter<FloatToIntTask>, fsIAotConverter {

        /// <summary>
        /// Holds the default task built by defaultModel; it stays null until the first
        /// serialization.
        /// </summary>
        private static FloatToIntTask _defaultModel;

        /// <summary>
        /// Five entries, each with MemberName equal to JsonName. StorageType strings are full type
        /// names, such as NodeCanvas.Framework.BBParameter&lt;float&gt; for m_source.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
    {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[]
        {
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_source",
                JsonName = "m_source",
                StorageType = "NodeCanvas.Framework.BBParameter<float>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_target",
                JsonName = "m_target",
                StorageType = "NodeCanvas.Framework.BBParameter<int>"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "_node",
                JsonName = "_node",
                StorageType = "NodeCanvas.Framework.Node"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "_isActive",
                JsonName = "_isActive",
                StorageType = "bool"
            },
            new fsAotVersionInfo.Member()
            {
                MemberName = "overrideAgent",
                JsonName = "overrideAgent",
                StorageType = "NodeCanvas.Framework.Task.TaskAgent"
            }
        }
    };
        fsAotVersionInfo fsIAotConverter.VersionInfo { 
            get { return _versionInfo; }
        }

        private static FloatToIntTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new FloatToIntTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(FloatToIntTask model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var _ = defaultModel;
    
            // In every call the fourth argument is the default task's own value of the field named
            // by the key string, so the key, the live field and the default field must all name
            // the same member.
            result += SerializeMember(serialized, null, "m_source", model.m_source, _.m_source);
            result += SerializeMember(serialized, null, "m_target", model.m_target, _.m_target);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref FloatToIntTask model) {
            fsResult result = fsResult.Success;
            // Reads m_source first, then m_target, then the three trailing members. Each read's
            // fsResult is added to result and nothing returns early, so one bad entry does not
            // stop the remaining fields from being read.
            NodeCanvas.Framework.BBParameter<float> member_m_source = model.m_source;
            result += DeserializeMember(data, null, "m_source", out member_m_source);
            model.m_source = member_m_source;
            NodeCanvas.Framework.BBParameter<int> member_m_target = model.m_target;
            result += DeserializeMember(data, null, "m_target", out member_m_target);
            model.m_target = member_m_target;
            NodeCanvas.Framework.Node member__node = model._node;
            result += DeserializeMember(data, null, "_node", out member__node);
            model._node = member__node;
            bool member__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out member__isActive);
            model._isActive = member__isActive;
            NodeCanvas.Framework.Task.TaskAgent member_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out member_overrideAgent);
            model.overrideAgent = member_overrideAgent;

            return result;
        }

        /// <summary>
        /// Both arguments are unused; the task comes from its public parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new FloatToIntTask();
        }
    }
    
}
