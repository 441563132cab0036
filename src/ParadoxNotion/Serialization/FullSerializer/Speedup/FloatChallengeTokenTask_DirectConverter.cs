/*
 * Serializes a FloatChallengeTokenTask field by field into a dictionary of fsData and reads it
 * back, covering the four members named in _versionInfo. Only m_floatType is specific to this
 * task; it is stored as the nested type FloatChallengeTokenTask.InternalFloatType. CreateInstance
 * supplies the empty task that DoDeserialize then fills. DoSerialize pairs each value with the
 * same field of a single lazily made default task.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {


    public class FloatChallengeTokenTask_DirectConverter : fsDirectConverter<FloatChallengeTokenTask>, fsIAotConverter {

        private static FloatChallengeTokenTask _defaultModel;

        /// <summary>
        /// The StorageType for m_floatType is spelled with its enclosing class name, so moving or
        /// renaming that nested type means updating this string too.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
    {
        IsConstructorPublic = true,
        Members = new fsAotVersionInfo.Member[]
        {
            new fsAotVersionInfo.Member()
            {
                MemberName = "m_floatType",
                JsonName = "m_floatType",
                StorageType = "FloatChallengeTokenTask.InternalFloatType"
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

        /// <summary>
        /// Built on first read with the public constructor, then reused for every later DoSerialize
        /// call.
        /// </summary>
        private static FloatChallengeTokenTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new FloatChallengeTokenTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(FloatChallengeTokenTask model, Dictionary<string, fsData> serialized)  {
            var result = fsResult.Success;
            var _ = defaultModel;
    
            // Three keys are written here; _node is listed in _versionInfo and read in
            // DoDeserialize, but it has no SerializeMember call.
            result += SerializeMember(serialized, null, "m_floatType", model.m_floatType, _.m_floatType);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref FloatChallengeTokenTask model) {
            fsResult result = fsResult.Success;
            // Each member follows the same pattern: copy it out of the model, let
            // DeserializeMember assign the out local, then store it back. The copy itself is never
            // seen by the call.
            FloatChallengeTokenTask.InternalFloatType member_m_floatType = model.m_floatType;
            result += DeserializeMember(data, null, "m_floatType", out member_m_floatType);
            model.m_floatType = member_m_floatType;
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

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new FloatChallengeTokenTask();
        }
    }
    
}
