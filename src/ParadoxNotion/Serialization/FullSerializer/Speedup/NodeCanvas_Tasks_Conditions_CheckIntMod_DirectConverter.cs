/*
 * Handles JSON conversion for a CheckIntMod condition, which carries three int blackboard
 * parameters, valueA, valueB and valueC, with a CompareMethod checkType placed between valueB and
 * valueC, plus _invert and the common task fields. Writing hands each field, together with the
 * same field of one lazily created default instance, to SerializeMember. Reading walks the same
 * keys plus _node, copying each result into the referenced model. Every per-member fsResult is
 * merged into the value returned to the caller.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class NodeCanvas_Tasks_Conditions_CheckIntMod_DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.CheckIntMod>, fsIAotConverter
    {
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// Eight entries in the order valueA, valueB, checkType, valueC. In CheckInt, by contrast,
        /// checkType sits between its two operands.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member { MemberName = "checkType", JsonName = "checkType", StorageType = "ParadoxNotion.CompareMethod" }, new fsAotVersionInfo.Member { MemberName = "valueC", JsonName = "valueC", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        private static NodeCanvas.Tasks.Conditions.CheckIntMod _defaultModel;

        /// <summary>
        /// Shared static default, constructed once through the public constructor and not modified
        /// afterwards by this class.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.CheckIntMod defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.CheckIntMod();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes seven fields. _node is the one member of the version info that is left out. Each
        /// SerializeMember outcome is folded into result.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.CheckIntMod model, Dictionary<string, fsData> serialized)
        {
            fsResult result = fsResult.Success;
            var reference_default_model_1 = defaultModel;
            result += SerializeMember(serialized, null, "valueA", model.valueA, reference_default_model_1.valueA, false);
            result += SerializeMember(serialized, null, "valueB", model.valueB, reference_default_model_1.valueB, false);
            // checkType is written third, after both valueA and valueB, following the version info
            // order.
            result += SerializeMember(serialized, null, "checkType", model.checkType, reference_default_model_1.checkType, false);
            result += SerializeMember(serialized, null, "valueC", model.valueC, reference_default_model_1.valueC, false);
            result += SerializeMember(serialized, null, "_invert", model._invert, reference_default_model_1._invert, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, reference_default_model_1._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, reference_default_model_1.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Reads the eight members in version-info order. Each local is copied back into the model
        /// right after its DeserializeMember call.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.CheckIntMod model)
        {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.BBParameter<int> t1 = model.valueA;
            result += DeserializeMember(data, null, "valueA", out t1);
            model.valueA = t1;
            NodeCanvas.Framework.BBParameter<int> t2 = model.valueB;
            result += DeserializeMember(data, null, "valueB", out t2);
            model.valueB = t2;
            // CompareMethod is a value type, so t3 holds a copy, and the model sees the new value
            // only through the assignment that follows.
            ParadoxNotion.CompareMethod t3 = model.checkType;
            result += DeserializeMember(data, null, "checkType", out t3);
            model.checkType = t3;
            // valueC is read last of the three int parameters, after checkType, which matches its
            // position in the member table.
            NodeCanvas.Framework.BBParameter<int> t4 = model.valueC;
            result += DeserializeMember(data, null, "valueC", out t4);
            model.valueC = t4;
            bool t5 = model._invert;
            result += DeserializeMember(data, null, "_invert", out t5);
            model._invert = t5;
            NodeCanvas.Framework.Node t8 = model._node;
            result += DeserializeMember(data, null, "_node", out t8);
            model._node = t8;
            bool t9 = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t9);
            model._isActive = t9;
            NodeCanvas.Framework.Task.TaskAgent t10 = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t10);
            model.overrideAgent = t10;
            return result;
        }

        /// <summary>
        /// Creates a CheckIntMod with constructor values, ignoring the JSON and the storage type.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new NodeCanvas.Tasks.Conditions.CheckIntMod();
        }
    }
}
