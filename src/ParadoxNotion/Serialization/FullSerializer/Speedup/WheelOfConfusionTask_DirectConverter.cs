/*
 * Maps WheelOfConfusionTask to and from fsData entries keyed by field name, using hand-written
 * calls per field. A lazily created default instance, shared by all converters of this class,
 * supplies the comparison value passed with each field on serialization, and CreateInstance builds
 * the object that deserialization fills. The member table lists four fields: three are written by
 * DoSerialize, all four are read by DoDeserialize, and every per-field result is folded into one
 * fsResult.
 */
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// The WheelOfConfusionTask_DirectConverter is an AOT approved fsDirectConverter.
    /// </summary>
    public class WheelOfConfusionTask_DirectConverter : fsDirectConverter<WheelOfConfusionTask>, fsIAotConverter
    {
        
        /// <summary>
        /// Shared across all converter instances because it is static; filled in by defaultModel
        /// the first time it is needed.
        /// </summary>
        private static WheelOfConfusionTask _defaultModel;

        public WheelOfConfusionTask_DirectConverter() {
        }

        /// <summary>
        /// Reached only through an fsIAotConverter reference, since it is implemented explicitly;
        /// it hands back this instance's _versionInfo.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Describes the type for fsIAotConverter: public constructor, then m_mode (stored as
        /// WheelOfConfusionTask.Mode), _node, _isActive and overrideAgent. Renaming a field means
        /// changing its MemberName and JsonName here and the key strings in both DoSerialize and
        /// DoDeserialize together.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new[] {
                        new fsAotVersionInfo.Member {
                            MemberName = "m_mode",
                            JsonName = "m_mode",
                            StorageType = @"WheelOfConfusionTask.Mode"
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

        private static WheelOfConfusionTask defaultModel
        {
            get
            {
                // Lazy creation: the first caller builds the default object and every later call
                // reuses it.
                if (_defaultModel == null)
                {
                    _defaultModel = new WheelOfConfusionTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes m_mode, _isActive and overrideAgent, each beside the default instance's value for
        /// the same field; _node from the member table is not written.
        /// </summary>
        protected override fsResult DoSerialize(WheelOfConfusionTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_mode", model.m_mode, defaultInstance.m_mode, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Same copy, update by ref, assign back pattern for each of the four members, so a field
        /// keeps its current value unless DeserializeMember changes the local.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref WheelOfConfusionTask model) {
            var result = fsResult.Success;          

            {
                var t = model.m_mode;
                result += DeserializeMember(data, null, "m_mode", ref t);
                model.m_mode = t;
            }

            {
                // _node has no matching write in DoSerialize, yet it is still read here.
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

            // Carries the merged outcome of all four DeserializeMember calls; each call runs
            // whatever the earlier ones returned.
            return result;
        }

        /// <summary>
        /// Always returns a new WheelOfConfusionTask; the incoming data and storageType are not
        /// consulted.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            {
                return new WheelOfConfusionTask();
            }
        }        

    }
}
