/*
 * Serializes and deserializes SetOtherBlackboardVariable tasks through explicit per-member calls
 * on a dictionary of fsData values. CreateInstance produces an empty task that DoDeserialize
 * fills. DoSerialize passes each member together with its counterpart from a static default
 * instance. _versionInfo records the same five members as strings for fsIAotConverter.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class NodeCanvas_Tasks_Actions_SetOtherBlackboardVariable_DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetOtherBlackboardVariable>, fsIAotConverter
    {
        /// <summary>
        /// Created on first access through defaultModel and then shared by every instance of this
        /// converter.
        /// </summary>
        static NodeCanvas.Tasks.Actions.SetOtherBlackboardVariable _defaultModel;
        static NodeCanvas.Tasks.Actions.SetOtherBlackboardVariable defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetOtherBlackboardVariable();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// newValue is listed with the non-generic storage type BBParameter, unlike
        /// targetVariableName, which is BBParameter&lt;string&gt;.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="targetVariableName", JsonName="targetVariableName", StorageType="NodeCanvas.Framework.BBParameter<string>"},new fsAotVersionInfo.Member(){MemberName="newValue", JsonName="newValue", StorageType="NodeCanvas.Framework.BBParameter"},new fsAotVersionInfo.Member(){MemberName="_node", JsonName="_node", StorageType="NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member(){MemberName="_isActive", JsonName="_isActive", StorageType="bool"},new fsAotVersionInfo.Member(){MemberName="overrideAgent", JsonName="overrideAgent", StorageType="NodeCanvas.Framework.Task.TaskAgent"}}};

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Four keys are written: targetVariableName, newValue, _isActive and overrideAgent; _node
        /// is not among them.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetOtherBlackboardVariable model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultInst = defaultModel;
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<string>>(serialized, null, "targetVariableName", model.targetVariableName, defaultInst.targetVariableName);
            // newValue goes through SerializeMember with the non-generic BBParameter as its type
            // argument, matching the storage type in the member table.
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter>(serialized, null, "newValue", model.newValue, defaultInst.newValue);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInst._isActive);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads five members, _node included, each through a local seeded from the model and
        /// assigned back after the ref call. The local is what lets properties be handled, since
        /// they cannot be passed by ref.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetOtherBlackboardVariable model) {
            fsResult result = fsResult.Success;
            var temptargetVariableName = model.targetVariableName;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<string>>(data, null, "targetVariableName", ref temptargetVariableName);
            model.targetVariableName = temptargetVariableName;
            var tempnewValue = model.newValue;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter>(data, null, "newValue", ref tempnewValue);
            model.newValue = tempnewValue;
            var temp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref temp_node);
            model._node = temp_node;
            var temp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref temp_isActive);
            model._isActive = temp_isActive;
            var tempoverrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tempoverrideAgent);
            model.overrideAgent = tempoverrideAgent;
            // Carries the combined outcome of all five reads; every assignment above has already
            // happened regardless of it.
            return result;
        }

        /// <summary>
        /// Returns a new SetOtherBlackboardVariable without looking at data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetOtherBlackboardVariable();
        }
    }


}
