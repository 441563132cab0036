/*
 * Converts SetMaxHealthTask to and from the serializer's dictionary form by reading and writing
 * its fields directly. DoSerialize walks the task's fields in a fixed order and pairs each one
 * with the same field on a single cached default instance, writing entries under the JSON names.
 * DoDeserialize reads those keys back into a model that already exists, and CreateInstance builds
 * that model with the parameterless constructor. The version info records the member layout this
 * converter was written against and is exposed through fsIAotConverter.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Typed converter for SetMaxHealthTask only: the base fsDirectConverter hands DoSerialize and
    /// DoDeserialize a model already typed as SetMaxHealthTask, so neither method casts.
    /// </summary>
    public class SetMaxHealthTask_DirectConverter : fsDirectConverter<SetMaxHealthTask>, fsIAotConverter
    {
        /// <summary>
        /// Backing store for defaultModel, shared by every instance of this converter; it stays
        /// null until defaultModel is first read.
        /// </summary>
        private static SetMaxHealthTask _defaultModel;
        /// <summary>
        /// Ten member descriptions: nine match a SerializeMember call in DoSerialize, and all ten
        /// match a DeserializeMember call in DoDeserialize. Each JsonName equals its MemberName, so
        /// a dictionary key such as "valueB" names the field valueB directly. StorageType is a type
        /// name held as a string, for example "NodeCanvas.Framework.BBParameter&lt;float&gt;" for
        /// valueB and valueC. If a field is added to or renamed on the task, this list, both method
        /// bodies and the key strings must change together.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_announce", JsonName = "m_announce", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "m_announceIconData", JsonName = "m_announceIconData", StorageType = "Announcement.IconData" }, new fsAotVersionInfo.Member() { MemberName = "Modifiable", JsonName = "Modifiable", StorageType = "SetModifiableFloatTaskTemplate.ModifiableType" }, new fsAotVersionInfo.Member() { MemberName = "Operation", JsonName = "Operation", StorageType = "ParadoxNotion.OperationMethod" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member() { MemberName = "SecondOperation", JsonName = "SecondOperation", StorageType = "ParadoxNotion.OperationMethod" }, new fsAotVersionInfo.Member() { MemberName = "valueC", JsonName = "valueC", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        /// <summary>
        /// Explicit interface implementation, so VersionInfo is visible only through an
        /// fsIAotConverter reference, not on the converter type itself.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return this._versionInfo; } }
        /// <summary>
        /// Creates the default SetMaxHealthTask lazily on first access and returns that same
        /// instance afterwards, so every serialize call compares against one shared object rather
        /// than building a new task each time.
        /// </summary>
        private static SetMaxHealthTask defaultModel { get { if (_defaultModel == null) { _defaultModel = new SetMaxHealthTask(); } return _defaultModel; } }
        /// <summary>
        /// Writes each field into serialized under its JSON name and folds every per-member
        /// fsResult into one. The code makes no early return, so a problem with one member does not
        /// stop the members after it.
        /// </summary>
        protected override fsResult DoSerialize(SetMaxHealthTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // The static property is read once into a local, so each of the following calls uses
            // the same default instance.
            var defaultModel = SetMaxHealthTask_DirectConverter.defaultModel;
            // Each call passes null as the override converter type, the JSON key, the model's
            // current value and the default model's value for the same field; the final false is
            // the same on every member.
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_announce", model.@m_announce, defaultModel.@m_announce, false);
            result += this.SerializeMember<Announcement.IconData>(serialized, null, "m_announceIconData", model.@m_announceIconData, defaultModel.@m_announceIconData, false);
            result += this.SerializeMember<SetModifiableFloatTaskTemplate.ModifiableType>(serialized, null, "Modifiable", model.@Modifiable, defaultModel.@Modifiable, false);
            result += this.SerializeMember<OperationMethod>(serialized, null, "Operation", model.@Operation, defaultModel.@Operation, false);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<float>>(serialized, null, "valueB", model.@valueB, defaultModel.@valueB, false);
            result += this.SerializeMember<OperationMethod>(serialized, null, "SecondOperation", model.@SecondOperation, defaultModel.@SecondOperation, false);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<float>>(serialized, null, "valueC", model.@valueC, defaultModel.@valueC, false);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model.@_isActive, defaultModel.@_isActive, false);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.@overrideAgent, defaultModel.@overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Fills an existing model from data, so fields whose keys are read keep the model's prior
        /// value as the starting point of each read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetMaxHealthTask model)
        {
            var result = fsResult.Success;
            // The field is copied into a local, passed by ref and written back. If
            // DeserializeMember leaves the reference unassigned, the write-back stores the value
            // the model already had.
            var m_announce = model.@m_announce;
            result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_announce", ref m_announce);
            model.@m_announce = m_announce;
            var m_announceIconData = model.@m_announceIconData;
            result += this.DeserializeMember<Announcement.IconData>(data, null, "m_announceIconData", ref m_announceIconData);
            model.@m_announceIconData = m_announceIconData;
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
        /// Ignores both data and storageType and always returns a fresh SetMaxHealthTask from its
        /// public parameterless constructor, which is what IsConstructorPublic = true in the
        /// version info describes.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new SetMaxHealthTask();
        }
    }
}
