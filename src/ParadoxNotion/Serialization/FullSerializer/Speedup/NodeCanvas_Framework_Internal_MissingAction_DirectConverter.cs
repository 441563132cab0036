/*
 * Converts a MissingAction to and from keyed fsData entries for its missingType and recoveryState
 * strings and its _node, _isActive and overrideAgent members. DoSerialize writes four of these,
 * all but _node, next to the values of a lazily built default MissingAction. DoDeserialize reads
 * all five into the instance that CreateInstance returns. The version table declares the same five
 * members, and each member call's fsResult is added into a single returned result.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Framework_Internal_MissingAction_DirectConverter :
            fsDirectConverter<NodeCanvas.Framework.Internal.MissingAction>,
            fsIAotConverter {
        /// <summary>
        /// Shared by every instance of this converter; stays null until first read through
        /// defaultModel.
        /// </summary>
        private static NodeCanvas.Framework.Internal.MissingAction _defaultModel;
        /// <summary>
        /// Built once with the parameterless constructor and reused, so the values passed to
        /// SerializeMember are those of a newly created MissingAction.
        /// </summary>
        private static NodeCanvas.Framework.Internal.MissingAction defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Framework.Internal.MissingAction();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Five members whose JSON keys equal their names; overrideAgent is stored as a TaskAgent,
        /// the type handled by the TaskAgent converter in this namespace.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member {
                        MemberName = "missingType", JsonName = "missingType", StorageType = "string"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "recoveryState", JsonName = "recoveryState", StorageType = "string"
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
        protected override fsResult DoSerialize(NodeCanvas.Framework.Internal.MissingAction model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var m = defaultModel;
            // The two strings come first, then _isActive and overrideAgent; no _node key is
            // written.
            result += SerializeMember(serialized, null, "missingType", model.missingType, m.missingType);
            result += SerializeMember(serialized, null, "recoveryState", model.recoveryState, m.recoveryState);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, m._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m.overrideAgent);
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // Always returns a new MissingAction, whatever data or storageType is passed.
            return new NodeCanvas.Framework.Internal.MissingAction();
}

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Internal.MissingAction model) {
            fsResult result = fsResult.Success;
            // The local starts as the model's current value and is assigned back after
            // DeserializeMember, so each member keeps its constructed value unless the call
            // changes the local.
            var missingType_temp = model.missingType;
            result += DeserializeMember(data, null, "missingType", ref missingType_temp);
            model.missingType = missingType_temp;
            var recoveryState_temp = model.recoveryState;
            result += DeserializeMember(data, null, "recoveryState", ref recoveryState_temp);
            model.recoveryState = recoveryState_temp;
            // _node is read here, though DoSerialize writes no _node key.
            var _node_temp = model._node;
            result += DeserializeMember(data, null, "_node", ref _node_temp);
            model._node = _node_temp;
            var _isActive_temp = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive_temp);
            model._isActive = _isActive_temp;
            var overrideAgent_temp = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent_temp);
            model.overrideAgent = overrideAgent_temp;
            // The summed result covers all five DeserializeMember calls.
            return result;
        }
    }
}
