/*
 * Handles FullSerializer conversion of ModifyArtifactQuantity by naming each member in code rather
 * than finding members by reflection. The listed members are m_value, a BBParameter<int>, and
 * _node, _isActive and overrideAgent. When serializing, each written value is paired with the same
 * member of a default object that is built once and cached. When deserializing, each key is
 * assigned onto the new object from CreateInstance. Results of all member calls are merged, so the
 * returned fsResult fails if any member did.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class ModifyArtifactQuantity_DirectConverter : fsDirectConverter<ModifyArtifactQuantity>, fsIAotConverter
    {
        private static ModifyArtifactQuantity _defaultModel;

        /// <summary>
        /// Every JsonName equals its MemberName, so renaming a member of the model also means
        /// updating these strings and the keys used below.
        /// </summary>
        private fsAotVersionInfo _versionInfo =
            new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[]
                {
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_value",
					JsonName = "m_value",
					StorageType = "NodeCanvas.Framework.BBParameter<int>"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "_node",
					JsonName = "_node",
					StorageType = "NodeCanvas.Framework.Node"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "_isActive",
					JsonName = "_isActive",
					StorageType = "bool"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "overrideAgent",
					JsonName = "overrideAgent",
					StorageType = "NodeCanvas.Framework.Task.TaskAgent"
				}
                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
        private static ModifyArtifactQuantity defaultModel
        {
            get
            {
                // The static default object is created on the first serialize call and reused by
                // every later one.
                if (_defaultModel == null)
                {
                    _defaultModel = new ModifyArtifactQuantity();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(ModifyArtifactQuantity model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var defaultModelObject = defaultModel;

            // The null second argument is the override converter type, so the serializer chooses a
            // converter from BBParameter<int>.
            result += SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null,  "m_value", model.m_value, defaultModelObject.m_value);
            result += SerializeMember<bool>(serialized, null,  "_isActive", model._isActive, defaultModelObject._isActive);
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null,  "overrideAgent", model.overrideAgent, defaultModelObject.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ModifyArtifactQuantity model)
        {
            var result = fsResult.Success;

            
            var model_m_value = model.m_value;
            // A local is used because out needs an assignable variable, which also covers a
            // property member. Any failure is merged, and the next key is still read.
            result += DeserializeMember(data, null, "m_value", out model_m_value);
            model.m_value = model_m_value;

            var model__node = model._node;
            result += DeserializeMember(data, null, "_node", out model__node);
            model._node = model__node;

            var model__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out model__isActive);
            model._isActive = model__isActive;

            var model_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out model_overrideAgent);
            model.overrideAgent = model_overrideAgent;


            return result;
        }

        public override object CreateInstance(fsData data, Type storageType)
        {
            return new ModifyArtifactQuantity();
        }
    }
}
