/*
 * Maps SetListElement<UnityEngine.Vector2> to and from a dictionary of fsData values keyed by
 * member name, with a separate typed call for each member. Deserialization starts from the fresh
 * object returned by CreateInstance and fills it in DoDeserialize. Serialization in DoSerialize
 * passes each member together with the same member of a shared default instance. _versionInfo
 * names the same members as strings for the fsIAotConverter interface.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class NodeCanvas_Tasks_Actions_SetListElement_UnityEngine_Vector2__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Vector2>>, fsIAotConverter
    {
        /// <summary>
        /// One default per converter class, built on first access of defaultModel; every instance
        /// of this converter reads the same object.
        /// </summary>
        static NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Vector2> _defaultModel;
        static NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Vector2> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Vector2>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Each entry's JsonName is the literal key used in DoSerialize and DoDeserialize. The
        /// storage type strings spell out UnityEngine.Vector2 and the
        /// List&lt;UnityEngine.Vector2&gt; wrapper in full.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="targetList", JsonName="targetList", StorageType="NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>"},new fsAotVersionInfo.Member(){MemberName="index", JsonName="index", StorageType="NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member(){MemberName="targetValue", JsonName="targetValue", StorageType="NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"},new fsAotVersionInfo.Member(){MemberName="_node", JsonName="_node", StorageType="NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member(){MemberName="_isActive", JsonName="_isActive", StorageType="bool"},new fsAotVersionInfo.Member(){MemberName="overrideAgent", JsonName="overrideAgent", StorageType="NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Returns the table this converter instance built when it was constructed, not a fresh
        /// copy.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Writes targetList, index, targetValue, _isActive and overrideAgent in that order, with
        /// no write for _node. The returned result folds together all five outcomes.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Vector2> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // Reading the default once here also triggers its creation on the first serialization.
            var defaultInst = defaultModel;
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>>(serialized, null, "targetList", model.targetList, defaultInst.targetList);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "index", model.index, defaultInst.index);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>>(serialized, null, "targetValue", model.targetValue, defaultInst.targetValue);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInst._isActive);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads six keys, _node included. Routing each value through a local, instead of passing
        /// the member by ref directly, keeps the code valid if a member is a property; the local is
        /// seeded with the model's current value.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Vector2> model) {
            fsResult result = fsResult.Success;
            var temptargetList = model.targetList;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>>(data, null, "targetList", ref temptargetList);
            model.targetList = temptargetList;
            var tempindex = model.index;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "index", ref tempindex);
            model.index = tempindex;
            var temptargetValue = model.targetValue;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>>(data, null, "targetValue", ref temptargetValue);
            model.targetValue = temptargetValue;
            // This is the one member read but not written by this converter.
            var temp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref temp_node);
            model._node = temp_node;
            var temp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref temp_isActive);
            model._isActive = temp_isActive;
            var tempoverrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tempoverrideAgent);
            model.overrideAgent = tempoverrideAgent;
            return result;
        }

        /// <summary>
        /// Always returns a new SetListElement&lt;UnityEngine.Vector2&gt;; the incoming data is not
        /// inspected here and is applied afterwards by DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetListElement<UnityEngine.Vector2>();
        }
    }


}
