/*
 * Turns a MarkCardTask into a FullSerializer JSON dictionary and back using direct member access
 * instead of reflection. Its own member is m_mark, a BBParameter holding a CardMarkLink, listed
 * together with _node, _isActive and overrideAgent. Serialization passes each value along with the
 * matching value of a shared default object made on first use. Deserialization assigns each key
 * onto the fresh object created by CreateInstance. Per-member results are added together, so the
 * caller sees failure if any member failed.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class MarkCardTask_DirectConverter : fsDirectConverter<MarkCardTask>, fsIAotConverter
    {
        private static MarkCardTask _defaultModel;

        /// <summary>
        /// JsonName matches MemberName for every entry, so the JSON keys are exactly the member
        /// names used by DoSerialize and DoDeserialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo =
            new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[]
                {
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_mark",
					JsonName = "m_mark",
					StorageType = "NodeCanvas.Framework.BBParameter<CardMarkLink>"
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
        private static MarkCardTask defaultModel
        {
            get
            {
                // The default object is built once and cached statically, and every later call
                // reuses that same object.
                if (_defaultModel == null)
                {
                    _defaultModel = new MarkCardTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(MarkCardTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var defaultModelObject = defaultModel;

            // A null override converter type means the serializer picks the converter for
            // BBParameter<CardMarkLink> itself.
            result += SerializeMember<NodeCanvas.Framework.BBParameter<CardMarkLink>>(serialized, null,  "m_mark", model.m_mark, defaultModelObject.m_mark);
            result += SerializeMember<bool>(serialized, null,  "_isActive", model._isActive, defaultModelObject._isActive);
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null,  "overrideAgent", model.overrideAgent, defaultModelObject.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MarkCardTask model)
        {
            var result = fsResult.Success;

            // Each member is read into a local, passed as out, and then stored back, which also
            // works when the member is a property. Results keep accumulating after a failure.
            var model_m_mark = model.m_mark;
            result += DeserializeMember(data, null, "m_mark", out model_m_mark);
            model.m_mark = model_m_mark;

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
            return new MarkCardTask();
        }
    }
}
