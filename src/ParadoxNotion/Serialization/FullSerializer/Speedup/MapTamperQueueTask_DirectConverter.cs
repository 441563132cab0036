/*
 * Reads and writes a MapTamperQueueTask through a FullSerializer direct converter, reaching its
 * members by name instead of by reflection. The one member specific to this type is m_cardPrefabs,
 * a BBParameter holding a List<CardLink>; the others are _node, _isActive and overrideAgent.
 * DoSerialize hands each written value to SerializeMember together with the value from a cached
 * default object. DoDeserialize assigns each key onto the instance that CreateInstance produced.
 * Each call's fsResult is folded into one with +=.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class MapTamperQueueTask_DirectConverter : fsDirectConverter<MapTamperQueueTask>, fsIAotConverter
    {
        private static MapTamperQueueTask _defaultModel;

        /// <summary>
        /// The StorageType for m_cardPrefabs spells out the nested generic
        /// BBParameter&lt;System.Collections.Generic.List&lt;CardLink&gt;&gt;. IsConstructorPublic
        /// matches the direct new in CreateInstance.
        /// </summary>
        private fsAotVersionInfo _versionInfo =
            new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[]
                {
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_cardPrefabs",
					JsonName = "m_cardPrefabs",
					StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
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
        private static MapTamperQueueTask defaultModel
        {
            get
            {
                // The default object is made once on first access and then shared across all
                // converter instances and calls.
                if (_defaultModel == null)
                {
                    _defaultModel = new MapTamperQueueTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(MapTamperQueueTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var defaultModelObject = defaultModel;

            // The list parameter is passed as one value, so the serializer's converter for that
            // BBParameter type also handles the list inside it.
            result += SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(serialized, null,  "m_cardPrefabs", model.m_cardPrefabs, defaultModelObject.m_cardPrefabs);
            result += SerializeMember<bool>(serialized, null,  "_isActive", model._isActive, defaultModelObject._isActive);
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null,  "overrideAgent", model.overrideAgent, defaultModelObject.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MapTamperQueueTask model)
        {
            var result = fsResult.Success;

            
            var model_m_cardPrefabs = model.m_cardPrefabs;
            // Passing the value through a local keeps the out argument valid whether m_cardPrefabs
            // is a field or a property. The result is merged, so later keys are still read.
            result += DeserializeMember(data, null, "m_cardPrefabs", out model_m_cardPrefabs);
            model.m_cardPrefabs = model_m_cardPrefabs;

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
            return new MapTamperQueueTask();
        }
    }
}
