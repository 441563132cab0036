/*
 * Converts an AddElementToList task over int to and from a dictionary of fsData entries keyed by
 * field name. The five members in _versionInfo are the targetList and targetElement parameters,
 * _node, _isActive and overrideAgent. DoSerialize writes every member except _node, each paired
 * with the matching field of one default task that is built on first use. DoDeserialize reads all
 * five names into the model through locals passed by ref. CreateInstance gives DoDeserialize-style
 * reading a new task to fill.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    
    
    public class NodeCanvas_Tasks_Actions_AddElementToList_int__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddElementToList<int>>, fsIAotConverter {
        
        /// <summary>
        /// Static, so the default task is shared by every object of this converter class.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.AddElementToList<int> _defaultModel;

        /// <summary>
        /// fsIAotConverter description of the five members. Each JSON key repeats its field name,
        /// and each storage type is kept as a text type name, such as the BBParameter of int used
        /// for targetElement.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = 
            new [] {
                new fsAotVersionInfo.Member {
                    MemberName = "targetList",
                    JsonName = "targetList",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<int>>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "targetElement",
                    JsonName = "targetElement",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
            }
        };
        
        /// <summary>
        /// Reachable only through fsIAotConverter because the property is implemented explicitly.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        
        private static NodeCanvas.Tasks.Actions.AddElementToList<int> defaultModel {
            get {
                // The first call creates the default task and later calls return it, so its fields
                // are fixed defaults for all serializations.
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.AddElementToList<int>();
                }
                return _defaultModel;
            }
        }
        
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.AddElementToList<int> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Tasks.Actions.AddElementToList<int> defaultInstance = defaultModel;
            // Every call in this method passes false as its last argument.
            result += SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<int>>>(serialized, null, "targetList", model.targetList, defaultInstance.targetList, false);
            result += SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "targetElement", model.targetElement, defaultInstance.targetElement, false);
            // The write sequence skips _node and goes straight from targetElement to _isActive.
            result += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            // All four results are added into one, and a failed member does not stop the rest.
            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddElementToList<int> model) {
            fsResult result = fsResult.Success;
            // A local is needed to pass the field by ref. Because it starts as the current
            // targetList, an unassigned local writes that same value back.
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<int>> tempTargetList = model.targetList;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<int>>>(data, null, "targetList", ref tempTargetList);
            model.targetList = tempTargetList;
            NodeCanvas.Framework.BBParameter<int> tempTargetElement = model.targetElement;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "targetElement", ref tempTargetElement);
            model.targetElement = tempTargetElement;
            // "_node" is not among the keys DoSerialize writes. model._node changes here only if
            // DeserializeMember assigns the local.
            NodeCanvas.Framework.Node tempNode = model._node;
            result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tempNode);
            model._node = tempNode;
            bool tempIsActive = model._isActive;
            result += DeserializeMember<bool>(data, null, "_isActive", ref tempIsActive);
            model._isActive = tempIsActive;
            NodeCanvas.Framework.Task.TaskAgent tempOverrideAgent = model.overrideAgent;
            result += DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tempOverrideAgent);
            model.overrideAgent = tempOverrideAgent;
            // Returns the combined outcome of all five reads.
            return result;
        }
        
        /// <summary>
        /// Creates a new AddElementToList of int without using data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.AddElementToList<int>();
        }
    }
}
