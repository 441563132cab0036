/*
 * Serializes ArmourOfGluttonyTask to FullSerializer's dictionary form and back, one named field
 * per call, and describes those fields in an AOT version record. Five fields are BBParameter
 * wrappers: four of type int and one of type float. CreateInstance gives a blank task, which
 * DoDeserialize fills through the ref model. DoSerialize writes each field alongside the matching
 * value on a shared default task created once on demand. Results of all member calls are merged,
 * with nothing cut short by an earlier failure.
 */
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class ArmourOfGluttonyTask_DirectConverter : fsDirectConverter<ArmourOfGluttonyTask>, fsIAotConverter
    {
        /// <summary>
        /// Eight members whose JSON keys equal their field names. StorageType distinguishes the
        /// BBParameter&lt;int&gt; entries from the single BBParameter&lt;float&gt; entry,
        /// m_defencePercentageIncrement.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member
                {
                    MemberName = "m_foodThreshold",
                    JsonName = "m_foodThreshold",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_foodInterval",
                    JsonName = "m_foodInterval",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_foodMaximum",
                    JsonName = "m_foodMaximum",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_defencePercentageIncrement",
                    JsonName = "m_defencePercentageIncrement",
                    StorageType = "NodeCanvas.Framework.BBParameter<float>"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_currentDefenceAdded",
                    JsonName = "m_currentDefenceAdded",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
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
        private static ArmourOfGluttonyTask _defaultModel;
        /// <summary>
        /// Lazily constructs one ArmourOfGluttonyTask and keeps it in the static field for all
        /// later serialize calls.
        /// </summary>
        private static ArmourOfGluttonyTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new ArmourOfGluttonyTask();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes seven keys. Each call receives both the model's value and the default task's
        /// value for that key, and every result is added in so the remaining fields still run after
        /// a failure.
        /// </summary>
        protected override fsResult DoSerialize(ArmourOfGluttonyTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // Looked up once so the lazy getter is not invoked for each of the seven fields.
            ArmourOfGluttonyTask defaultModelInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_foodThreshold", model.m_foodThreshold, defaultModelInstance.m_foodThreshold);

            result += SerializeMember(serialized, null, "m_foodInterval", model.m_foodInterval, defaultModelInstance.m_foodInterval);

            result += SerializeMember(serialized, null, "m_foodMaximum", model.m_foodMaximum, defaultModelInstance.m_foodMaximum);

            result += SerializeMember(serialized, null, "m_defencePercentageIncrement", model.m_defencePercentageIncrement, defaultModelInstance.m_defencePercentageIncrement);

            result += SerializeMember(serialized, null, "m_currentDefenceAdded", model.m_currentDefenceAdded, defaultModelInstance.m_currentDefenceAdded);

            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelInstance._isActive);

            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelInstance.overrideAgent);

            return result;
        }
        /// <summary>
        /// Reads all eight keys from the version table, in the same order, into the model object.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ArmourOfGluttonyTask model)
        {
            var result = fsResult.Success;
            {
                NodeCanvas.Framework.BBParameter<int> t;
                t = model.m_foodThreshold;
                // t is an out argument, so m_foodThreshold becomes the BBParameter object
                // DeserializeMember assigns, replacing the wrapper the model held. The following
                // three BBParameter blocks follow the same pattern.
                result += DeserializeMember(data, null, "m_foodThreshold", out t);
                model.m_foodThreshold = t;
            }

            {
                NodeCanvas.Framework.BBParameter<int> t;
                t = model.m_foodInterval;
                result += DeserializeMember(data, null, "m_foodInterval", out t);
                model.m_foodInterval = t;
            }

            {
                NodeCanvas.Framework.BBParameter<int> t;
                t = model.m_foodMaximum;
                result += DeserializeMember(data, null, "m_foodMaximum", out t);
                model.m_foodMaximum = t;
            }

            {
                NodeCanvas.Framework.BBParameter<float> t;
                t = model.m_defencePercentageIncrement;
                // This is the only float-typed parameter, so it is read as BBParameter<float>, not
                // BBParameter<int>.
                result += DeserializeMember(data, null, "m_defencePercentageIncrement", out t);
                model.m_defencePercentageIncrement = t;
            }

            {
                NodeCanvas.Framework.BBParameter<int> t;
                t = model.m_currentDefenceAdded;
                // m_currentDefenceAdded is stored and restored like the other parameters, so any
                // value it holds is saved along with the task.
                result += DeserializeMember(data, null, "m_currentDefenceAdded", out t);
                model.m_currentDefenceAdded = t;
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

            // Merged result of all eight member reads.
            return result;
        }
        /// <summary>
        /// Builds a new ArmourOfGluttonyTask without looking at data or storageType. Its fields are
        /// set afterwards by DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ArmourOfGluttonyTask();
        }
    }
}
