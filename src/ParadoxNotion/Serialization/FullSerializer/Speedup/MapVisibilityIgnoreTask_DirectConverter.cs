/*
 * Converts a MapVisibilityIgnoreTask to and from a FullSerializer JSON dictionary by naming each
 * member in code. Its member list names seven entries: a single MapLayoutSlot parameter, a
 * list-of-slots parameter, the nested ModeType value m_modeType, a bool parameter
 * m_refreshVisibility, and _node, _isActive and overrideAgent. DoSerialize passes each written
 * member together with the same member of one default object that is created the first time it is
 * needed. DoDeserialize copies the keys onto the fresh object from CreateInstance, in the order of
 * the member list. Member results are merged, so the return value fails if any single member
 * failed.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class MapVisibilityIgnoreTask_DirectConverter : fsDirectConverter<MapVisibilityIgnoreTask>, fsIAotConverter
    {
        private static MapVisibilityIgnoreTask _defaultModel;

        /// <summary>
        /// m_modeType is recorded with the storage type MapVisibilityIgnoreTask.ModeType, a type
        /// nested in the task. The other members specific to this type are BBParameter wrappers.
        /// </summary>
        private fsAotVersionInfo _versionInfo =
            new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[]
                {
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_slotToIgnore",
					JsonName = "m_slotToIgnore",
					StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_slotsToIgnore",
					JsonName = "m_slotsToIgnore",
					StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>>"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_modeType",
					JsonName = "m_modeType",
					StorageType = "MapVisibilityIgnoreTask.ModeType"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_refreshVisibility",
					JsonName = "m_refreshVisibility",
					StorageType = "NodeCanvas.Framework.BBParameter<bool>"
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
        private static MapVisibilityIgnoreTask defaultModel
        {
            get
            {
                // A single default object is constructed on the first call and cached statically,
                // so later calls reuse the same default values.
                if (_defaultModel == null)
                {
                    _defaultModel = new MapVisibilityIgnoreTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(MapVisibilityIgnoreTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var defaultModelObject = defaultModel;

            result += SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(serialized, null,  "m_slotToIgnore", model.m_slotToIgnore, defaultModelObject.m_slotToIgnore);
            result += SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>>>(serialized, null,  "m_slotsToIgnore", model.m_slotsToIgnore, defaultModelObject.m_slotsToIgnore);
            // m_modeType is passed as its own type rather than wrapped in a BBParameter, so its
            // converter is picked from ModeType.
            result += SerializeMember<MapVisibilityIgnoreTask.ModeType>(serialized, null,  "m_modeType", model.m_modeType, defaultModelObject.m_modeType);
            result += SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null,  "m_refreshVisibility", model.m_refreshVisibility, defaultModelObject.m_refreshVisibility);
            result += SerializeMember<bool>(serialized, null,  "_isActive", model._isActive, defaultModelObject._isActive);
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null,  "overrideAgent", model.overrideAgent, defaultModelObject.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MapVisibilityIgnoreTask model)
        {
            var result = fsResult.Success;

            
            // Members are read in the same order as the version info list. Each goes through a
            // local so that out works even if the member is a property.
            var model_m_slotToIgnore = model.m_slotToIgnore;
            result += DeserializeMember(data, null, "m_slotToIgnore", out model_m_slotToIgnore);
            model.m_slotToIgnore = model_m_slotToIgnore;

            var model_m_slotsToIgnore = model.m_slotsToIgnore;
            result += DeserializeMember(data, null, "m_slotsToIgnore", out model_m_slotsToIgnore);
            model.m_slotsToIgnore = model_m_slotsToIgnore;

            var model_m_modeType = model.m_modeType;
            // Example: data holding good m_slotToIgnore, m_slotsToIgnore and m_refreshVisibility
            // entries but a bad m_modeType entry still has every member assigned, and the merged
            // result is reported as failed.
            result += DeserializeMember(data, null, "m_modeType", out model_m_modeType);
            model.m_modeType = model_m_modeType;

            var model_m_refreshVisibility = model.m_refreshVisibility;
            result += DeserializeMember(data, null, "m_refreshVisibility", out model_m_refreshVisibility);
            model.m_refreshVisibility = model_m_refreshVisibility;

            var model__node = model._node;
            result += DeserializeMember(data, null, "_node", out model__node);
            model._node = model__node;

            var model__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out model__isActive);
            model._isActive = model__isActive;

            var model_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out model_overrideAgent);
            model.overrideAgent = model_overrideAgent;


            // The merged fsResult carries every member's outcome. The model itself was updated
            // through the ref parameter.
            return result;
        }

        public override object CreateInstance(fsData data, Type storageType)
        {
            return new MapVisibilityIgnoreTask();
        }
    }
}
