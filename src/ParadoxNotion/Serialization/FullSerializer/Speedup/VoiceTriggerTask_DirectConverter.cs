/*
 * Converts VoiceTriggerTask to and from a dictionary of fsData entries keyed by field name, with
 * each field handled by a written-out call. CreateInstance supplies a fresh object, DoDeserialize
 * fills its fields, and DoSerialize writes fields out next to the matching values of one lazily
 * built default instance that all converters of this class share. The member table behind
 * fsIAotConverter.VersionInfo lists five fields; DoSerialize writes four of them and DoDeserialize
 * reads all five. Each step's fsResult is merged into one returned result.
 */
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// The VoiceTriggerTask_DirectConverter is an AOT approved fsDirectConverter.
    /// </summary>
    public class VoiceTriggerTask_DirectConverter : fsDirectConverter<VoiceTriggerTask>, fsIAotConverter
    {
        
        /// <summary>
        /// Static, so every converter of this class shares one default object; it stays null until
        /// defaultModel is first read.
        /// </summary>
        private static VoiceTriggerTask _defaultModel;

        public VoiceTriggerTask_DirectConverter() {
        }

        /// <summary>
        /// Explicit interface implementation: the member table can be reached only through an
        /// fsIAotConverter reference, not through the converter's own type.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Per-instance description of the converted type: a public constructor plus five members,
        /// each with field name, JSON key and storage type written as text. Each JSON key matches
        /// the key string used in DoSerialize and DoDeserialize, and the members are listed in the
        /// same order DoDeserialize reads them.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new[] {
                        new fsAotVersionInfo.Member {
                            MemberName = "m_voiceTrigger",
                            JsonName = "m_voiceTrigger",
                            StorageType = @"NodeCanvas.Framework.BBParameter<Voice.Trigger>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_voiceParam",
                            JsonName = "m_voiceParam",
                            StorageType = @"NodeCanvas.Framework.BBParameter<string>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "_node",
                            JsonName = "_node",
                            StorageType = @"NodeCanvas.Framework.Node"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "_isActive",
                            JsonName = "_isActive",
                            StorageType = @"bool"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "overrideAgent",
                            JsonName = "overrideAgent",
                            StorageType = @"NodeCanvas.Framework.Task.TaskAgent"
                        }
            }
        };    

        private static VoiceTriggerTask defaultModel
        {
            get
            {
                // Built on first access only; later calls return the same object, so DoSerialize
                // compares against one fixed set of default values.
                if (_defaultModel == null)
                {
                    _defaultModel = new VoiceTriggerTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Each SerializeMember call writes under its key into serialized and receives both the
        /// model's value and the default instance's value for that field; the null second argument
        /// and the trailing false are the same in every call.
        /// </summary>
        protected override fsResult DoSerialize(VoiceTriggerTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_voiceTrigger", model.m_voiceTrigger, defaultInstance.m_voiceTrigger, false);
            result += SerializeMember(serialized, null, "m_voiceParam", model.m_voiceParam, defaultInstance.m_voiceParam, false);
            // There is no SerializeMember call for _node, so the dictionary this method fills
            // never gets a _node key even though the member table lists one.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Reads every field named in the member table, in table order. Each block copies the field
        /// into a local t, lets DeserializeMember update t by ref, then assigns t back, so the
        /// model keeps its prior value unless DeserializeMember changes t.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref VoiceTriggerTask model) {
            var result = fsResult.Success;          

            {
                var t = model.m_voiceTrigger;
                result += DeserializeMember(data, null, "m_voiceTrigger", ref t);
                model.m_voiceTrigger = t;
            }

            {
                var t = model.m_voiceParam;
                result += DeserializeMember(data, null, "m_voiceParam", ref t);
                model.m_voiceParam = t;
            }

            {
                // _node is read here although DoSerialize writes no _node key; the value it held
                // before this block is what goes in as t.
                var t = model._node;
                result += DeserializeMember(data, null, "_node", ref t);
                model._node = t;
            }

            {
                var t = model._isActive;
                result += DeserializeMember(data, null, "_isActive", ref t);
                model._isActive = t;
            }

            {
                var t = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", ref t);
                model.overrideAgent = t;
            }

            // The five results are combined with += and no block returns early, so a failure in
            // one field does not stop the later fields from being read.
            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and returns a new VoiceTriggerTask through its public
        /// parameterless constructor, which matches IsConstructorPublic in the member table.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            {
                return new VoiceTriggerTask();
            }
        }        

    }
}
