/*
 * Converts AloneTask objects field by field between the object and FullSerializer's fsData
 * dictionary, and publishes the field set as an AOT version record. A blank AloneTask from
 * CreateInstance is filled in place by DoDeserialize. DoSerialize writes each field along with the
 * value from a shared default task. Member results are accumulated with no early exit.
 */
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class AloneTask_DirectConverter : fsDirectConverter<AloneTask>, fsIAotConverter
    {
        /// <summary>
        /// JSON keys match the field names one to one. m_mode is recorded as the nested
        /// AloneTask.Mode type.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member
                {
                    MemberName = "m_mode",
                    JsonName = "m_mode",
                    StorageType = "AloneTask.Mode"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
            }
        };fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return _versionInfo;
            }
        }
        private static AloneTask _defaultModel;
        /// <summary>
        /// Static cache holding one default AloneTask, created on first read and reused after that.
        /// </summary>
        private static AloneTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new AloneTask();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes three keys. Each call passes the model's value together with the default task's
        /// value, and every result is added in, so a failed key does not stop the rest.
        /// </summary>
        protected override fsResult DoSerialize(AloneTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            AloneTask defaultModelInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_mode", model.m_mode, defaultModelInstance.m_mode);

            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelInstance._isActive);

            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelInstance.overrideAgent);

            return result;
        }
        /// <summary>
        /// Reads the four keys listed in the version table, in the same order, into the model the
        /// ref parameter refers to.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AloneTask model)
        {
            var result = fsResult.Success;
            {
                AloneTask.Mode t;
                t = model.m_mode;
                // As an out argument, t must be assigned by DeserializeMember, and m_mode takes
                // that value rather than the one copied just above.
                result += DeserializeMember(data, null, "m_mode", out t);
                model.m_mode = t;
            }

            {
                NodeCanvas.Framework.Node t;
                t = model._node;
                result += DeserializeMember(data, null, "_node", out t);
                model._node = t;
            }

            {
                bool t;
                t = model._isActive;
                result += DeserializeMember(data, null, "_isActive", out t);
                model._isActive = t;
            }

            {
                NodeCanvas.Framework.Task.TaskAgent t;
                t = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", out t);
                model.overrideAgent = t;
            }

            // Outcome merged from all four reads.
            return result;
        }
        /// <summary>
        /// Returns a fresh AloneTask regardless of its arguments, so DoDeserialize has an object to
        /// fill.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new AloneTask();
        }
    }
}
