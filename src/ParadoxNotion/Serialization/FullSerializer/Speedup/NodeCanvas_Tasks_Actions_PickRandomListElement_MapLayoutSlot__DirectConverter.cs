using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Tasks_Actions_PickRandomListElement_MapLayoutSlot__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.PickRandomListElement<MapLayoutSlot>>, fsIAotConverter {
        /// <summary>
        /// Static and shared by every instance of this converter; it stays null until defaultModel
        /// first runs.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.PickRandomListElement<MapLayoutSlot> _defaultModel;
        /// <summary>
        /// Five members, without an index entry; each JsonName equals its MemberName, so the keys
        /// used in DoSerialize and DoDeserialize are the field names.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member() {
                    MemberName = "targetList",
                    JsonName = "targetList",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>>"
                }, 
                new fsAotVersionInfo.Member() {
                    MemberName = "saveAs",
                    JsonName = "saveAs",
                    StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>"
                }, 
                new fsAotVersionInfo.Member() {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                }, 
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                }, 
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }}
        };

        public NodeCanvas_Tasks_Actions_PickRandomListElement_MapLayoutSlot__DirectConverter() {
        }

        /// <summary>
        /// Reachable only through an fsIAotConverter reference because the interface is implemented
        /// explicitly.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        private static NodeCanvas.Tasks.Actions.PickRandomListElement<MapLayoutSlot> defaultModel {
            get {
                // Builds the default with the public parameterless constructor on first access;
                // every later call returns that same object.
                if (NodeCanvas_Tasks_Actions_PickRandomListElement_MapLayoutSlot__DirectConverter._defaultModel == null) {
                    NodeCanvas_Tasks_Actions_PickRandomListElement_MapLayoutSlot__DirectConverter._defaultModel = new NodeCanvas.Tasks.Actions.PickRandomListElement<MapLayoutSlot>();
                }
                return NodeCanvas_Tasks_Actions_PickRandomListElement_MapLayoutSlot__DirectConverter._defaultModel;
            }
        }

        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.PickRandomListElement<MapLayoutSlot> model, Dictionary<string, fsData> serialized) {
            fsResult a = fsResult.Success;
            // The default instance whose members are passed alongside the model's own values.
            NodeCanvas.Tasks.Actions.PickRandomListElement<MapLayoutSlot> b = NodeCanvas_Tasks_Actions_PickRandomListElement_MapLayoutSlot__DirectConverter.defaultModel;
            // Each member's fsResult is added into a, so later members are still written after an
            // earlier one reports a problem.
            a += this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>>>(serialized, null, "targetList", model.targetList, b.targetList, false);
            a += this.SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(serialized, null, "saveAs", model.saveAs, b.saveAs, false);
            a += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, b._isActive, false);
            // The fourth and last member's result is combined directly in the return expression.
            return (a + this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, b.overrideAgent, false));
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.PickRandomListElement<MapLayoutSlot> model) {
            fsResult a = fsResult.Success;
            // Seeds the local with the current value so DeserializeMember can update it by
            // reference; the next line writes the result back onto the model.
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>> b = model.targetList;
            a += this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>>>(data, null, "targetList", ref b);
            model.targetList = b;
            NodeCanvas.Framework.BBParameter<MapLayoutSlot> c = model.saveAs;
            a += this.DeserializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(data, null, "saveAs", ref c);
            model.saveAs = c;
            // Read with the same sequence as the other keys, in the order given by the version
            // info.
            NodeCanvas.Framework.Node d = model._node;
            a += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref d);
            model._node = d;
            bool e = model._isActive;
            a += this.DeserializeMember<bool>(data, null, "_isActive", ref e);
            model._isActive = e;
            NodeCanvas.Framework.Task.TaskAgent f = model.overrideAgent;
            a += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref f);
            model.overrideAgent = f;
            // Combined result of the five member reads.
            return a;
        }

        public override object CreateInstance(fsData data, Type storageType) {
            // Both arguments are ignored; the object has only constructor defaults until its
            // members are deserialized.
            return new NodeCanvas.Tasks.Actions.PickRandomListElement<MapLayoutSlot>();
        }
    }
}
