/*
 * Serializes and deserializes SetInt tasks member by member against a dictionary of fsData values,
 * with one typed call and one literal key per member. CreateInstance supplies the empty object
 * that DoDeserialize populates. DoSerialize pairs each member with its counterpart on a lazily
 * built static SetInt used as the default. The _versionInfo table repeats the member names and
 * storage types as strings for fsIAotConverter.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class NodeCanvas_Tasks_Actions_SetInt_DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetInt>, fsIAotConverter
    {
        /// <summary>
        /// Shared across all converter instances because it is static; it stays null until the
        /// first DoSerialize call reads defaultModel.
        /// </summary>
        static NodeCanvas.Tasks.Actions.SetInt _defaultModel;
        static NodeCanvas.Tasks.Actions.SetInt defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetInt();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// The storage types here are strings, not Type objects, and the three value entries are
        /// BBParameter&lt;int&gt; rather than the float form; they spell out the same generic
        /// arguments used in DoSerialize and DoDeserialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="valueA", JsonName="valueA", StorageType="NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member(){MemberName="Operation", JsonName="Operation", StorageType="ParadoxNotion.OperationMethod"},new fsAotVersionInfo.Member(){MemberName="valueB", JsonName="valueB", StorageType="NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member(){MemberName="SecondOperation", JsonName="SecondOperation", StorageType="ParadoxNotion.OperationMethod"},new fsAotVersionInfo.Member(){MemberName="valueC", JsonName="valueC", StorageType="NodeCanvas.Framework.BBParameter<int>"},new fsAotVersionInfo.Member(){MemberName="_node", JsonName="_node", StorageType="NodeCanvas.Framework.Node"},new fsAotVersionInfo.Member(){MemberName="_isActive", JsonName="_isActive", StorageType="bool"},new fsAotVersionInfo.Member(){MemberName="overrideAgent", JsonName="overrideAgent", StorageType="NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Explicit implementation, so callers see the table only through an fsIAotConverter
        /// reference.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Seven entries go out, in the order valueA, Operation, valueB, SecondOperation, valueC,
        /// _isActive, overrideAgent; _node is absent here although DoDeserialize reads it.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetInt model, Dictionary<string, fsData> serialized) {
            // Starts as success and only accumulates through +=, so a problem with one member does
            // not stop the remaining calls.
            fsResult result = fsResult.Success;
            var defaultInst = defaultModel;
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "valueA", model.valueA, defaultInst.valueA);
            result += this.SerializeMember<OperationMethod>(serialized, null, "Operation", model.Operation, defaultInst.Operation);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "valueB", model.valueB, defaultInst.valueB);
            result += this.SerializeMember<OperationMethod>(serialized, null, "SecondOperation", model.SecondOperation, defaultInst.SecondOperation);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "valueC", model.valueC, defaultInst.valueC);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInst._isActive);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInst.overrideAgent);
            return result;
        }

        /// <summary>
        /// Every member goes through the same three steps: copy the current value to a local, let
        /// DeserializeMember update it through ref, then assign it back. Assigning through a local
        /// also works for properties, which C# cannot pass by ref.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetInt model) {
            fsResult result = fsResult.Success;
            var tempvalueA = model.valueA;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "valueA", ref tempvalueA);
            model.valueA = tempvalueA;
            var tempOperation = model.Operation;
            result += this.DeserializeMember<OperationMethod>(data, null, "Operation", ref tempOperation);
            model.Operation = tempOperation;
            var tempvalueB = model.valueB;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "valueB", ref tempvalueB);
            model.valueB = tempvalueB;
            var tempSecondOperation = model.SecondOperation;
            result += this.DeserializeMember<OperationMethod>(data, null, "SecondOperation", ref tempSecondOperation);
            model.SecondOperation = tempSecondOperation;
            var tempvalueC = model.valueC;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "valueC", ref tempvalueC);
            model.valueC = tempvalueC;
            var temp_node = model._node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref temp_node);
            model._node = temp_node;
            var temp_isActive = model._isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref temp_isActive);
            model._isActive = temp_isActive;
            var tempoverrideAgent = model.overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tempoverrideAgent);
            model.overrideAgent = tempoverrideAgent;
            // The assignments above happen whatever each call reports, so the model holds the
            // locals' final values even when result records a failure.
            return result;
        }

        /// <summary>
        /// The data and storageType arguments are unused; the object is always built with SetInt's
        /// public parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetInt();
        }
    }


}
