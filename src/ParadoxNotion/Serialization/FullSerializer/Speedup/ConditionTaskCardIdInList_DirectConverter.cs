/*
 * Handles FullSerializer conversion for ConditionTaskCardIdInList with hand-written member access.
 * m_targetList, _invert, _isActive and overrideAgent are written alongside the values of a shared
 * default instance. On reading, _node is restored as well. CreateInstance supplies a blank
 * instance for DoDeserialize to populate, and _versionInfo records the expected member names and
 * storage types.
 */
using System.Collections.Generic;

                                
                ////This file was auto generated with the full serializer speedup tool

                namespace ParadoxNotion.Serialization.FullSerializer.Speedup
                {
                    
    public class ConditionTaskCardIdInList_DirectConverter : FullSerializer.fsDirectConverter<ConditionTaskCardIdInList>, FullSerializer.fsIAotConverter
    {
        /// <summary>
        /// One static default instance, built when defaultModel is first read.
        /// </summary>
        static ConditionTaskCardIdInList _defaultModel;
        static ConditionTaskCardIdInList defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskCardIdInList();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Builds the result by adding each member's fsResult, starting from Success.
        /// </summary>
        protected override FullSerializer.fsResult DoSerialize(ConditionTaskCardIdInList model, Dictionary<string, FullSerializer.fsData> serialized)
        {
            var result = FullSerializer.fsResult.Success;
            ConditionTaskCardIdInList defaultValueModel = defaultModel;

             // There is no early return between members, so all four SerializeMember calls run
             // even if one reports failure.
             result += SerializeMember(serialized, null, "m_targetList", model.m_targetList, defaultValueModel.m_targetList);result += SerializeMember(serialized, null, "_invert", model._invert, defaultValueModel._invert);result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultValueModel._isActive);result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultValueModel.overrideAgent);
            return result;
        }

        protected override FullSerializer.fsResult DoDeserialize(Dictionary<string, FullSerializer.fsData> data, ref ConditionTaskCardIdInList model)
        {
            var result = FullSerializer.fsResult.Success;

            // The local-copy, ref and write-back sequence lets each DeserializeMember call see the
            // model's current value and store its result back. _node is included here, unlike in
            // DoSerialize.
            NodeCanvas.Framework.BBParameter<List<CardLink>> past_m_targetList = model.m_targetList; result += DeserializeMember(data, null, "m_targetList", ref past_m_targetList);model.m_targetList = past_m_targetList;bool past__invert = model._invert; result += DeserializeMember(data, null, "_invert", ref past__invert);model._invert = past__invert;NodeCanvas.Framework.Node past__node = model._node; result += DeserializeMember(data, null, "_node", ref past__node);model._node = past__node;bool past__isActive = model._isActive; result += DeserializeMember(data, null, "_isActive", ref past__isActive);model._isActive = past__isActive;NodeCanvas.Framework.Task.TaskAgent past_overrideAgent = model.overrideAgent; result += DeserializeMember(data, null, "overrideAgent", ref past_overrideAgent);model.overrideAgent = past_overrideAgent;
            return result;
        }

        /// <summary>
        /// Always returns a new instance regardless of the data, leaving all member values to
        /// DoDeserialize.
        /// </summary>
        public override object CreateInstance(FullSerializer.fsData data, System.Type storageType)
        {
            return new ConditionTaskCardIdInList();
        }


        FullSerializer.fsAotVersionInfo FullSerializer.fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// Five member records in deserialization order, with m_targetList typed as a BBParameter
        /// of a List of CardLink.
        /// </summary>
        FullSerializer.fsAotVersionInfo _versionInfo = new FullSerializer.fsAotVersionInfo() {IsConstructorPublic = true,Members = new [] { new FullSerializer.fsAotVersionInfo.Member{MemberName = "m_targetList",JsonName = "m_targetList",StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"}, new FullSerializer.fsAotVersionInfo.Member{MemberName = "_invert",JsonName = "_invert",StorageType = "bool"}, new FullSerializer.fsAotVersionInfo.Member{MemberName = "_node",JsonName = "_node",StorageType = "NodeCanvas.Framework.Node"}, new FullSerializer.fsAotVersionInfo.Member{MemberName = "_isActive",JsonName = "_isActive",StorageType = "bool"}, new FullSerializer.fsAotVersionInfo.Member{MemberName = "overrideAgent",JsonName = "overrideAgent",StorageType = "NodeCanvas.Framework.Task.TaskAgent"}, }};
    }

                }
