/*
 * Maps a GraphSerializationData object onto keyed fsData entries: its version, type, name,
 * comments, nodes, connections, primeNode, canvasGroups and localBlackboard. DoSerialize writes
 * all nine members in that order and pairs each with the value from a lazily created default
 * instance; only nodes and connections pass an extra true argument to SerializeMember.
 * CreateInstance returns a new GraphSerializationData, and DoDeserialize fills its nine members in
 * the same order through ref locals. Every member call runs, and its fsResult is added into the
 * returned total.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Framework_Internal_GraphSerializationData_DirectConverter :
            fsDirectConverter<NodeCanvas.Framework.Internal.GraphSerializationData>,
            fsIAotConverter {
        /// <summary>
        /// Shared by all instances of this converter and null until defaultModel first builds it.
        /// </summary>
        private static NodeCanvas.Framework.Internal.GraphSerializationData _defaultModel;
        /// <summary>
        /// Lazily constructs one GraphSerializationData and returns it on every later read, so
        /// DoSerialize can pass default values without allocating each time.
        /// </summary>
        private static NodeCanvas.Framework.Internal.GraphSerializationData defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Framework.Internal.GraphSerializationData();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Nine members, matching both methods one for one; localBlackboard is declared by the
        /// interface type IBlackboard, not a concrete class.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member {
                        MemberName = "version", JsonName = "version", StorageType = "float"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "type", JsonName = "type", StorageType = "System.Type"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "name", JsonName = "name", StorageType = "string"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "comments", JsonName = "comments", StorageType = "string"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "nodes", JsonName = "nodes", StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.Node>"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "connections", JsonName = "connections", StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.Connection>"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "primeNode", JsonName = "primeNode", StorageType = "NodeCanvas.Framework.Node"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "canvasGroups", JsonName = "canvasGroups", StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.CanvasGroup>"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "localBlackboard", JsonName = "localBlackboard", StorageType = "NodeCanvas.Framework.IBlackboard"
                    }
            }
        }
        ;
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        protected override fsResult DoSerialize(NodeCanvas.Framework.Internal.GraphSerializationData model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var m = defaultModel;
            // version is written first, ahead of the graph contents.
            result += SerializeMember(serialized, null, "version", model.version, m.version);
            result += SerializeMember(serialized, null, "type", model.type, m.type);
            result += SerializeMember(serialized, null, "name", model.name, m.name);
            result += SerializeMember(serialized, null, "comments", model.comments, m.comments);
            // Only these two calls in this converter pass a trailing true to SerializeMember.
            result += SerializeMember(serialized, null, "nodes", model.nodes, m.nodes, true);
            result += SerializeMember(serialized, null, "connections", model.connections, m.connections, true);
            // primeNode is written as a separate member after the node list.
            result += SerializeMember(serialized, null, "primeNode", model.primeNode, m.primeNode);
            result += SerializeMember(serialized, null, "canvasGroups", model.canvasGroups, m.canvasGroups);
            // The last member written; its declared storage type is the interface IBlackboard.
            result += SerializeMember(serialized, null, "localBlackboard", model.localBlackboard, m.localBlackboard);
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // Uses the public parameterless constructor and ignores data and storageType.
            return new NodeCanvas.Framework.Internal.GraphSerializationData();
}

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Internal.GraphSerializationData model) {
            fsResult result = fsResult.Success;
            // Each member is copied into a local, passed by ref to DeserializeMember, and assigned
            // back, so the model keeps its constructed value for any member the call leaves
            // unchanged.
            var version_temp = model.version;
            result += DeserializeMember(data, null, "version", ref version_temp);
            model.version = version_temp;
            var type_temp = model.type;
            result += DeserializeMember(data, null, "type", ref type_temp);
            model.type = type_temp;
            var name_temp = model.name;
            result += DeserializeMember(data, null, "name", ref name_temp);
            model.name = name_temp;
            var comments_temp = model.comments;
            result += DeserializeMember(data, null, "comments", ref comments_temp);
            model.comments = comments_temp;
            // If DeserializeMember swaps in a different list, the model takes that list; if it
            // fills the existing list, the reassignment leaves the same reference.
            var nodes_temp = model.nodes;
            result += DeserializeMember(data, null, "nodes", ref nodes_temp);
            model.nodes = nodes_temp;
            var connections_temp = model.connections;
            result += DeserializeMember(data, null, "connections", ref connections_temp);
            model.connections = connections_temp;
            // primeNode is read after nodes, in the order DoSerialize wrote them.
            var primeNode_temp = model.primeNode;
            result += DeserializeMember(data, null, "primeNode", ref primeNode_temp);
            model.primeNode = primeNode_temp;
            var canvasGroups_temp = model.canvasGroups;
            result += DeserializeMember(data, null, "canvasGroups", ref canvasGroups_temp);
            model.canvasGroups = canvasGroups_temp;
            var localBlackboard_temp = model.localBlackboard;
            result += DeserializeMember(data, null, "localBlackboard", ref localBlackboard_temp);
            model.localBlackboard = localBlackboard_temp;
            // Holds the combined outcome of all nine member reads.
            return result;
        }
    }
}
