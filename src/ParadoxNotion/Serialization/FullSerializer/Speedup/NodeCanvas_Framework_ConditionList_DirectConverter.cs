/*
 * Converts a NodeCanvas ConditionList to and from a dictionary of fsData entries keyed by member
 * name, handling each member with its own call. DoSerialize writes five members and passes each
 * one's value from a lazily created default ConditionList next to the live value. CreateInstance
 * supplies a fresh ConditionList, and DoDeserialize fills it one key at a time. The
 * fsIAotConverter side exposes a fixed table of six members and their storage types. Every member
 * call runs, and each call's fsResult is added into one total, so a problem in one member does not
 * stop the others.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Framework_ConditionList_DirectConverter :
            fsDirectConverter<NodeCanvas.Framework.ConditionList>,
            fsIAotConverter {
        /// <summary>
        /// Shared by every instance of this converter; it stays null until defaultModel is first
        /// read.
        /// </summary>
        private static NodeCanvas.Framework.ConditionList _defaultModel;
        /// <summary>
        /// Built on first access with the public parameterless constructor and then reused, so its
        /// fields hold the values a new ConditionList starts with; DoSerialize passes these beside
        /// the live values.
        /// </summary>
        private static NodeCanvas.Framework.ConditionList defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Framework.ConditionList();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Lists all six members that DoDeserialize reads, each with a JSON key equal to its member
        /// name; IsConstructorPublic matches the public constructor that CreateInstance calls.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member {
                        MemberName = "checkMode", JsonName = "checkMode", StorageType = "NodeCanvas.Framework.ConditionList.ConditionsCheckMode"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "conditions", JsonName = "conditions", StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.ConditionTask>"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "_invert", JsonName = "_invert", StorageType = "bool"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                    }
            }
        }
        ;
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        protected override fsResult DoSerialize(NodeCanvas.Framework.ConditionList model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var m = defaultModel;
            // Writes five keys in this order; _node is not among them, although the version table
            // lists it and DoDeserialize reads it.
            result += SerializeMember(serialized, null, "checkMode", model.checkMode, m.checkMode);
            result += SerializeMember(serialized, null, "conditions", model.conditions, m.conditions);
            result += SerializeMember(serialized, null, "_invert", model._invert, m._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, m._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m.overrideAgent);
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // Ignores both the data and the requested storage type and always returns a new
            // ConditionList built with the parameterless constructor.
            return new NodeCanvas.Framework.ConditionList();
}

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.ConditionList model) {
            fsResult result = fsResult.Success;
            // Each member goes through a local seeded with the model's current value;
            // DeserializeMember updates it by ref and the local is assigned back, so the model
            // keeps its own starting value whenever the call leaves the local unchanged.
            var checkMode_temp = model.checkMode;
            result += DeserializeMember(data, null, "checkMode", ref checkMode_temp);
            model.checkMode = checkMode_temp;
            var conditions_temp = model.conditions;
            result += DeserializeMember(data, null, "conditions", ref conditions_temp);
            model.conditions = conditions_temp;
            var _invert_temp = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert_temp);
            model._invert = _invert_temp;
            // _node is read here as well, a key that DoSerialize never writes.
            var _node_temp = model._node;
            result += DeserializeMember(data, null, "_node", ref _node_temp);
            model._node = _node_temp;
            var _isActive_temp = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive_temp);
            model._isActive = _isActive_temp;
            var overrideAgent_temp = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent_temp);
            model.overrideAgent = overrideAgent_temp;
            // The summed result holds whatever the six DeserializeMember calls reported.
            return result;
        }
    }
}
