/*
 * Converts a TaskAgent to and from two keyed fsData entries, _value stored as System.Object and
 * _name as a string, both written and read in that order. A lazily created default TaskAgent
 * supplies the second value for each SerializeMember call. CreateInstance returns a new TaskAgent,
 * and DoDeserialize sets both members through ref locals. The two calls' fsResults are added into
 * the returned one.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Framework_Task_TaskAgent_DirectConverter :
            fsDirectConverter<NodeCanvas.Framework.Task.TaskAgent>,
            fsIAotConverter {
        /// <summary>
        /// Shared by all instances of this converter and null until first requested.
        /// </summary>
        private static NodeCanvas.Framework.Task.TaskAgent _defaultModel;
        /// <summary>
        /// Built once with the parameterless constructor, so its _value and _name are those of a
        /// new TaskAgent.
        /// </summary>
        private static NodeCanvas.Framework.Task.TaskAgent defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Framework.Task.TaskAgent();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Two members, the same two that DoSerialize writes and DoDeserialize reads.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member {
                        MemberName = "_value", JsonName = "_value", StorageType = "System.Object"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "_name", JsonName = "_name", StorageType = "string"
                    }
            }
        }
        ;
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        protected override fsResult DoSerialize(NodeCanvas.Framework.Task.TaskAgent model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var m = defaultModel;
            // _value is handed over as an object; the member is declared with storage type
            // System.Object.
            result += SerializeMember(serialized, null, "_value", model._value, m._value);
            result += SerializeMember(serialized, null, "_name", model._name, m._name);
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // Returns a new TaskAgent regardless of data or storageType.
            return new NodeCanvas.Framework.Task.TaskAgent();
}

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Task.TaskAgent model) {
            fsResult result = fsResult.Success;
            // The local is seeded from the model and assigned back, so _value keeps its
            // constructed value if DeserializeMember leaves the local unchanged.
            var _value_temp = model._value;
            result += DeserializeMember(data, null, "_value", ref _value_temp);
            model._value = _value_temp;
            var _name_temp = model._name;
            result += DeserializeMember(data, null, "_name", ref _name_temp);
            model._name = _name_temp;
            return result;
        }
    }
}
