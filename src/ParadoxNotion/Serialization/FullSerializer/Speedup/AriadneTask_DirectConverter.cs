/*
 * Converts AriadneTask objects to and from FullSerializer key/value data without reflection, and
 * exposes the field list as an AOT version record. Four of the fields are StringLink values, one
 * is a nested ActionTask, and the rest are the task's own node, active flag and agent override.
 * DoDeserialize fills the blank object returned by CreateInstance in place through the ref model.
 * DoSerialize writes each field together with the value from a lazily built default AriadneTask.
 * Every field's fsResult is summed, so all fields are processed even when one fails.
 */
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class AriadneTask_DirectConverter : fsDirectConverter<AriadneTask>, fsIAotConverter
    {
        /// <summary>
        /// Eight members, each with a JSON key equal to its field name. m_confirmTask is stored as
        /// NodeCanvas.Framework.ActionTask, so the nested task is handled like any other member.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member
                {
                    MemberName = "m_promptText",
                    JsonName = "m_promptText",
                    StorageType = "StringLink"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_duplicatePromptText",
                    JsonName = "m_duplicatePromptText",
                    StorageType = "StringLink"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_confirm",
                    JsonName = "m_confirm",
                    StorageType = "StringLink"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_cancel",
                    JsonName = "m_cancel",
                    StorageType = "StringLink"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_confirmTask",
                    JsonName = "m_confirmTask",
                    StorageType = "NodeCanvas.Framework.ActionTask"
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
        private static AriadneTask _defaultModel;
        /// <summary>
        /// One default AriadneTask per converter type, created on the first read of this property
        /// and then reused.
        /// </summary>
        private static AriadneTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new AriadneTask();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Seven keys are written in sequence. Each call gets the model's value and the default
        /// task's value for that key, and the results are added up with no early return.
        /// </summary>
        protected override fsResult DoSerialize(AriadneTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // Fetched once so all seven calls use the same default object.
            AriadneTask defaultModelInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_promptText", model.m_promptText, defaultModelInstance.m_promptText);

            result += SerializeMember(serialized, null, "m_duplicatePromptText", model.m_duplicatePromptText, defaultModelInstance.m_duplicatePromptText);

            result += SerializeMember(serialized, null, "m_confirm", model.m_confirm, defaultModelInstance.m_confirm);

            result += SerializeMember(serialized, null, "m_cancel", model.m_cancel, defaultModelInstance.m_cancel);

            result += SerializeMember(serialized, null, "m_confirmTask", model.m_confirmTask, defaultModelInstance.m_confirmTask);

            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelInstance._isActive);

            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelInstance.overrideAgent);

            return result;
        }
        /// <summary>
        /// Reads the eight table keys in the table's order and assigns each into the model that the
        /// ref parameter refers to.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AriadneTask model)
        {
            var result = fsResult.Success;
            {
                StringLink t;
                t = model.m_promptText;
                // t is an out argument, so m_promptText takes the value DeserializeMember assigns,
                // not the one copied on the line above. The next three StringLink blocks work the
                // same way.
                result += DeserializeMember(data, null, "m_promptText", out t);
                model.m_promptText = t;
            }

            {
                StringLink t;
                t = model.m_duplicatePromptText;
                result += DeserializeMember(data, null, "m_duplicatePromptText", out t);
                model.m_duplicatePromptText = t;
            }

            {
                StringLink t;
                t = model.m_confirm;
                result += DeserializeMember(data, null, "m_confirm", out t);
                model.m_confirm = t;
            }

            {
                StringLink t;
                t = model.m_cancel;
                result += DeserializeMember(data, null, "m_cancel", out t);
                model.m_cancel = t;
            }

            {
                NodeCanvas.Framework.ActionTask t;
                t = model.m_confirmTask;
                // The nested ActionTask is read through the same DeserializeMember call, and the
                // model's reference is then replaced by the task object that call assigns.
                result += DeserializeMember(data, null, "m_confirmTask", out t);
                model.m_confirmTask = t;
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

            // Combined outcome of all eight member reads.
            return result;
        }
        /// <summary>
        /// Ignores data and storageType and returns a new AriadneTask via its public parameterless
        /// constructor. DoDeserialize then fills in its fields.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new AriadneTask();
        }
    }
}
