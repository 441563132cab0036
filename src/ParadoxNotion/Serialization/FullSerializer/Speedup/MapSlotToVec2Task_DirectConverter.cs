/*
 * Moves a MapSlotToVec2Task between object form and a FullSerializer JSON dictionary without
 * reflection. Its member list covers two BBParameter members, m_from holding a MapLayoutSlot and
 * m_to holding a Vector2, plus _node, _isActive and overrideAgent. Serialization passes each
 * written value together with its counterpart from one default object built on first use.
 * Deserialization fills, key by key, the object that CreateInstance constructed. All per-member
 * fsResults are merged, so a bad entry marks the whole call as failed while later members are
 * still read.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using NodeCanvas.Framework;
using UnityEngine;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class MapSlotToVec2Task_DirectConverter : fsDirectConverter<MapSlotToVec2Task>, fsIAotConverter
    {
        private static MapSlotToVec2Task _defaultModel;

        /// <summary>
        /// StorageType strings give full generic names, such as
        /// BBParameter&lt;UnityEngine.Vector2&gt; for m_to. Each JsonName equals its MemberName, so
        /// the JSON keys are the member names.
        /// </summary>
        private fsAotVersionInfo _versionInfo =
            new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[]
                {
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_from",
					JsonName = "m_from",
					StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_to",
					JsonName = "m_to",
					StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"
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
        private static MapSlotToVec2Task defaultModel
        {
            get
            {
                // The default object is built lazily and cached in a static field, so every
                // converter instance uses the same default object.
                if (_defaultModel == null)
                {
                    _defaultModel = new MapSlotToVec2Task();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(MapSlotToVec2Task model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var defaultModelObject = defaultModel;

            // Null for the override converter type leaves the choice of converter to the
            // serializer, which picks one by the declared type BBParameter<MapLayoutSlot>.
            result += SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(serialized, null,  "m_from", model.m_from, defaultModelObject.m_from);
            result += SerializeMember<NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>>(serialized, null,  "m_to", model.m_to, defaultModelObject.m_to);
            result += SerializeMember<bool>(serialized, null,  "_isActive", model._isActive, defaultModelObject._isActive);
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null,  "overrideAgent", model.overrideAgent, defaultModelObject.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MapSlotToVec2Task model)
        {
            var result = fsResult.Success;

            
            var model_m_from = model.m_from;
            // Example: if m_to fails while the other four succeed, DoDeserialize still assigns all
            // five members and returns a failed result.
            result += DeserializeMember(data, null, "m_from", out model_m_from);
            model.m_from = model_m_from;

            var model_m_to = model.m_to;
            result += DeserializeMember(data, null, "m_to", out model_m_to);
            model.m_to = model_m_to;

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
            return new MapSlotToVec2Task();
        }
    }
}
