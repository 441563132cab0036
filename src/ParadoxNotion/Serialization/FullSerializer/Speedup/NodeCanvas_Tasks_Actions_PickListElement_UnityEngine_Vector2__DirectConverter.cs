/*
 * Converts the MapLayoutSlot instantiation of PickRandomListElement to and from a dictionary of
 * fsData entries by direct member access instead of reflection. DoSerialize writes targetList,
 * saveAs, _isActive and overrideAgent, passing each value alongside the same member of one shared
 * default instance. DoDeserialize reads those keys plus _node back onto a model, and
 * CreateInstance supplies a new object. The version info lists five members with their JSON keys
 * and storage type names.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Tasks_Actions_PickListElement_UnityEngine_Vector2__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector2>>, fsIAotConverter {
        /// <summary>
        /// Static, so every instance of this converter shares one default object; it is only
        /// reached through defaultModel, which builds it on first use.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector2> _defaultModel;
        /// <summary>
        /// Lists the six covered members in the same order DoDeserialize reads them; JsonName
        /// equals MemberName in every entry, so the dictionary keys used below are the field names
        /// themselves.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]{
                new fsAotVersionInfo.Member() {
                    MemberName = "targetList",
                    JsonName = "targetList",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>"
                }, 
                new fsAotVersionInfo.Member() {
                    MemberName = "index",
                    JsonName = "index",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                }, 
                new fsAotVersionInfo.Member() {
                    MemberName = "saveAs",
                    JsonName = "saveAs",
                    StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"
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

        public NodeCanvas_Tasks_Actions_PickListElement_UnityEngine_Vector2__DirectConverter() {
        }

        /// <summary>
        /// Explicit interface implementation: the version info can be read only through an
        /// fsIAotConverter reference, not as a public member of this class.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        private static NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector2> defaultModel {
            get {
                // The first access builds the instance with the public parameterless constructor,
                // and later calls return that same object.
                if (NodeCanvas_Tasks_Actions_PickListElement_UnityEngine_Vector2__DirectConverter._defaultModel == null) {
                    NodeCanvas_Tasks_Actions_PickListElement_UnityEngine_Vector2__DirectConverter._defaultModel = new NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector2>();
                }
                return NodeCanvas_Tasks_Actions_PickListElement_UnityEngine_Vector2__DirectConverter._defaultModel;
            }
        }

        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector2> model, Dictionary<string, fsData> serialized) {
            fsResult a = fsResult.Success;
            // b is the shared default instance, so each member's current value is passed together
            // with its default-constructed counterpart.
            NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector2> b = NodeCanvas_Tasks_Actions_PickListElement_UnityEngine_Vector2__DirectConverter.defaultModel;
            // Each call adds its fsResult into a, so a problem in one member is kept in the result
            // while the remaining members are still written.
            a += this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>>(serialized, null, "targetList", model.targetList, b.targetList, false);
            a += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "index", model.index, b.index, false);
            a += this.SerializeMember<NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>>(serialized, null, "saveAs", model.saveAs, b.saveAs, false);
            a += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, b._isActive, false);
            // The result of the last member is folded in at the return instead of through another
            // +=.
            return (a + this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, b.overrideAgent, false));
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector2> model) {
            fsResult a = fsResult.Success;
            // The model's current value seeds the local, and whatever DeserializeMember leaves in
            // it by reference is stored back onto the model in the next step.
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>> b = model.targetList;
            a += this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>>(data, null, "targetList", ref b);
            model.targetList = b;
            // The same seed, read and store-back sequence repeats for each key, following the
            // order of the version info.
            NodeCanvas.Framework.BBParameter<int> c = model.index;
            a += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "index", ref c);
            model.index = c;
            NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> d = model.saveAs;
            a += this.DeserializeMember<NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>>(data, null, "saveAs", ref d);
            model.saveAs = d;
            NodeCanvas.Framework.Node e = model._node;
            a += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref e);
            model._node = e;
            bool f = model._isActive;
            a += this.DeserializeMember<bool>(data, null, "_isActive", ref f);
            model._isActive = f;
            NodeCanvas.Framework.Task.TaskAgent g = model.overrideAgent;
            a += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref g);
            model.overrideAgent = g;
            // a holds the combined result of all six reads.
            return a;
        }

        public override object CreateInstance(fsData data, Type storageType) {
            // Ignores both data and storageType; the new object carries only constructor defaults
            // until members are deserialized onto it.
            return new NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector2>();
        }
    }
}
