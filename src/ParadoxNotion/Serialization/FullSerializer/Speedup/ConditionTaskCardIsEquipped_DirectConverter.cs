/*
 * Converts ConditionTaskCardIsEquipped without reflection, and this type carries no members of its
 * own beyond the shared task fields. DoSerialize writes _invert, _isActive and overrideAgent
 * against a shared default instance. DoDeserialize reads those three plus _node. CreateInstance
 * supplies the model, and _versionInfo lists the four members.
 */
using System.Collections.Generic;

                                
                ////This file was auto generated with the full serializer speedup tool

                namespace ParadoxNotion.Serialization.FullSerializer.Speedup
                {
                    
    public class ConditionTaskCardIsEquipped_DirectConverter : FullSerializer.fsDirectConverter<ConditionTaskCardIsEquipped>, FullSerializer.fsIAotConverter
    {
        /// <summary>
        /// Built on first use by defaultModel and then shared by every call.
        /// </summary>
        static ConditionTaskCardIsEquipped _defaultModel;
        static ConditionTaskCardIsEquipped defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskCardIsEquipped();
                }
                return _defaultModel;
            }
        }

        protected override FullSerializer.fsResult DoSerialize(ConditionTaskCardIsEquipped model, Dictionary<string, FullSerializer.fsData> serialized)
        {
            var result = FullSerializer.fsResult.Success;
            ConditionTaskCardIsEquipped defaultValueModel = defaultModel;

             // Three members are written, each with its default counterpart, and their results are
             // accumulated without stopping at a failure.
             result += SerializeMember(serialized, null, "_invert", model._invert, defaultValueModel._invert);result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultValueModel._isActive);result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultValueModel.overrideAgent);
            return result;
        }

        protected override FullSerializer.fsResult DoDeserialize(Dictionary<string, FullSerializer.fsData> data, ref ConditionTaskCardIsEquipped model)
        {
            var result = FullSerializer.fsResult.Success;

            // Each member round-trips through a local passed by ref, so the model's current value
            // is the starting point. _node is read though it is never written by DoSerialize.
            bool past__invert = model._invert; result += DeserializeMember(data, null, "_invert", ref past__invert);model._invert = past__invert;NodeCanvas.Framework.Node past__node = model._node; result += DeserializeMember(data, null, "_node", ref past__node);model._node = past__node;bool past__isActive = model._isActive; result += DeserializeMember(data, null, "_isActive", ref past__isActive);model._isActive = past__isActive;NodeCanvas.Framework.Task.TaskAgent past_overrideAgent = model.overrideAgent; result += DeserializeMember(data, null, "overrideAgent", ref past_overrideAgent);model.overrideAgent = past_overrideAgent;
            return result;
        }

        /// <summary>
        /// Returns a fresh object whatever the data holds.
        /// </summary>
        public override object CreateInstance(FullSerializer.fsData data, System.Type storageType)
        {
            return new ConditionTaskCardIsEquipped();
        }


        FullSerializer.fsAotVersionInfo FullSerializer.fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// Four entries, in the order DoDeserialize reads them.
        /// </summary>
        FullSerializer.fsAotVersionInfo _versionInfo = new FullSerializer.fsAotVersionInfo() {IsConstructorPublic = true,Members = new [] { new FullSerializer.fsAotVersionInfo.Member{MemberName = "_invert",JsonName = "_invert",StorageType = "bool"}, new FullSerializer.fsAotVersionInfo.Member{MemberName = "_node",JsonName = "_node",StorageType = "NodeCanvas.Framework.Node"}, new FullSerializer.fsAotVersionInfo.Member{MemberName = "_isActive",JsonName = "_isActive",StorageType = "bool"}, new FullSerializer.fsAotVersionInfo.Member{MemberName = "overrideAgent",JsonName = "overrideAgent",StorageType = "NodeCanvas.Framework.Task.TaskAgent"}, }};
    }

                }
