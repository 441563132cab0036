/*
 * Converts SetPoisonDamagePercent through direct field access. Its fields are Modifiable,
 * Operation with valueB, and SecondOperation with valueC, the same set SetMaxHealthTask carries
 * after its announcement fields. DoSerialize compares each field with one cached default instance
 * while writing keys equal to the field names. DoDeserialize reads those keys and _node back into
 * a model that CreateInstance builds with the public parameterless constructor.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter tied to SetPoisonDamagePercent; the generic base types both overrides to it.
    /// </summary>
    public class SetPoisonDamagePercent_DirectConverter : fsDirectConverter<SetPoisonDamagePercent>, fsIAotConverter
    {
        /// <summary>
        /// Static storage for the default task, null until defaultModel is first read.
        /// </summary>
        private static SetPoisonDamagePercent _defaultModel;
        /// <summary>
        /// Eight member entries whose JSON names equal the field names. Operation and
        /// SecondOperation are stored as ParadoxNotion.OperationMethod, and valueB and valueC are
        /// stored as BBParameter&lt;float&gt;.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "Modifiable", JsonName = "Modifiable", StorageType = "SetModifiableFloatTaskTemplate.ModifiableType" }, new fsAotVersionInfo.Member() { MemberName = "Operation", JsonName = "Operation", StorageType = "ParadoxNotion.OperationMethod" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member() { MemberName = "SecondOperation", JsonName = "SecondOperation", StorageType = "ParadoxNotion.OperationMethod" }, new fsAotVersionInfo.Member() { MemberName = "valueC", JsonName = "valueC", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return this._versionInfo; } }
        /// <summary>
        /// Builds the default SetPoisonDamagePercent once and returns the same object on each later
        /// call.
        /// </summary>
        private static SetPoisonDamagePercent defaultModel { get { if (_defaultModel == null) { _defaultModel = new SetPoisonDamagePercent(); } return _defaultModel; } }
        /// <summary>
        /// Writes seven fields and merges every per-member result with +=. Each member is attempted
        /// even if an earlier one reports a problem.
        /// </summary>
        protected override fsResult DoSerialize(SetPoisonDamagePercent model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // A single local read of the static default, reused for every member below.
            var defaultModel = SetPoisonDamagePercent_DirectConverter.defaultModel;
            result += this.SerializeMember<SetModifiableFloatTaskTemplate.ModifiableType>(serialized, null, "Modifiable", model.@Modifiable, defaultModel.@Modifiable, false);
            // Operation and SecondOperation share the OperationMethod type, but their keys differ,
            // so swapping the key strings would exchange the two settings.
            result += this.SerializeMember<OperationMethod>(serialized, null, "Operation", model.@Operation, defaultModel.@Operation, false);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<float>>(serialized, null, "valueB", model.@valueB, defaultModel.@valueB, false);
            result += this.SerializeMember<OperationMethod>(serialized, null, "SecondOperation", model.@SecondOperation, defaultModel.@SecondOperation, false);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<float>>(serialized, null, "valueC", model.@valueC, defaultModel.@valueC, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model.@_isActive, defaultModel.@_isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.@overrideAgent, defaultModel.@overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Fills the supplied model from eight keys in the version info order, using a local per
        /// field because DeserializeMember needs a ref target.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetPoisonDamagePercent model)
        {
            var result = fsResult.Success;
            // The local is seeded from the model, so the assignment after the read keeps the prior
            // value whenever the helper leaves the reference as it was.
            var modifiable = model.@Modifiable;
            result += this.DeserializeMember<SetModifiableFloatTaskTemplate.ModifiableType>(data, null, "Modifiable", ref modifiable);
            model.@Modifiable = modifiable;
            var operation = model.@Operation;
            result += this.DeserializeMember<OperationMethod>(data, null, "Operation", ref operation);
            model.@Operation = operation;
            var valueB = model.@valueB;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<float>>(data, null, "valueB", ref valueB);
            model.@valueB = valueB;
            var secondOperation = model.@SecondOperation;
            result += this.DeserializeMember<OperationMethod>(data, null, "SecondOperation", ref secondOperation);
            model.@SecondOperation = secondOperation;
            var valueC = model.@valueC;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<float>>(data, null, "valueC", ref valueC);
            model.@valueC = valueC;
            var node = model.@_node;
            result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref node);
            model.@_node = node;
            var isActive = model.@_isActive;
            result += this.DeserializeMember<bool>(data, null, "_isActive", ref isActive);
            model.@_isActive = isActive;
            var overrideAgent = model.@overrideAgent;
            result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
            model.@overrideAgent = overrideAgent;
            return result;
        }

        /// <summary>
        /// Returns a fresh SetPoisonDamagePercent on every call, regardless of data or storageType,
        /// for DoDeserialize to populate.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new SetPoisonDamagePercent();
        }
    }
}
