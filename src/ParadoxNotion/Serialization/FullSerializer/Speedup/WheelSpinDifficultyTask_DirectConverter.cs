/*
 * Converts WheelSpinDifficultyTask to and from fsData entries named after its fields. A static
 * default instance, built the first time it is read, supplies the comparison value for each field
 * written by DoSerialize, and CreateInstance provides a fresh object that DoDeserialize fills in
 * place. The member table lists m_amount, _node, _isActive and overrideAgent; serialization writes
 * all of them except _node, deserialization reads all four, and the per-field fsResults are added
 * together.
 */
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// The WheelSpinDifficultyTask_DirectConverter is an AOT approved fsDirectConverter.
    /// </summary>
    public class WheelSpinDifficultyTask_DirectConverter : fsDirectConverter<WheelSpinDifficultyTask>, fsIAotConverter
    {
        
        /// <summary>
        /// Static, so one default WheelSpinDifficultyTask is shared by all converters of this
        /// class; null until defaultModel first runs.
        /// </summary>
        private static WheelSpinDifficultyTask _defaultModel;

        public WheelSpinDifficultyTask_DirectConverter() {
        }

        /// <summary>
        /// Explicit interface member: callers must go through fsIAotConverter to reach the table.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Table for fsIAotConverter: public constructor, then m_amount stored as a BBParameter of
        /// int, followed by _node, _isActive and overrideAgent. Key strings here must stay equal to
        /// those in DoSerialize and DoDeserialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new[] {
                        new fsAotVersionInfo.Member {
                            MemberName = "m_amount",
                            JsonName = "m_amount",
                            StorageType = @"NodeCanvas.Framework.BBParameter<int>"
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

        private static WheelSpinDifficultyTask defaultModel
        {
            get
            {
                // Built on first read only and then reused for every later serialization.
                if (_defaultModel == null)
                {
                    _defaultModel = new WheelSpinDifficultyTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Three SerializeMember calls, each given the default instance's value for the same field;
        /// _node is not among them.
        /// </summary>
        protected override fsResult DoSerialize(WheelSpinDifficultyTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_amount", model.m_amount, defaultInstance.m_amount, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Reads the four members in table order, each through a local that is updated by ref and
        /// then assigned back to the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref WheelSpinDifficultyTask model) {
            var result = fsResult.Success;          

            {
                var t = model.m_amount;
                result += DeserializeMember(data, null, "m_amount", ref t);
                model.m_amount = t;
            }

            {
                // Read back although DoSerialize writes no _node key; t starts as the model's
                // current _node.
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

            // Holds the combined outcome of the four reads; a failing read does not stop the ones
            // after it.
            return result;
        }

        /// <summary>
        /// Always a new WheelSpinDifficultyTask; data and storageType are unused.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            {
                return new WheelSpinDifficultyTask();
            }
        }        

    }
}
