/*
 * Converts SpiceTask, a task with thirteen stored members, to and from a FullSerializer dictionary
 * keyed by member name. CreateInstance builds the empty task, and DoDeserialize copies each key
 * into its field in the order of the member table. DoSerialize writes each field with the shared
 * default instance's value beside it: twelve of the thirteen are written, and _node is only read.
 * Most members are blackboard parameters, while m_useGridPosition and m_specificPlacement are
 * plain bools.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class SpiceTask_DirectConverter : fsDirectConverter<SpiceTask>, fsIAotConverter {
        private static SpiceTask _defaultModel;
        /// <summary>
        /// The table lists the fields handled below in the same order. m_spicePlacements is stored
        /// as a blackboard parameter that wraps a list of Vector2. JSON names match member names.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<SpiceLink>" }, new fsAotVersionInfo.Member { MemberName = "m_targetSlot", JsonName = "m_targetSlot", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" }, new fsAotVersionInfo.Member { MemberName = "m_bbStartingCard", JsonName = "m_bbStartingCard", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>" }, new fsAotVersionInfo.Member { MemberName = "m_useGridPosition", JsonName = "m_useGridPosition", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "m_targetGridPosition", JsonName = "m_targetGridPosition", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>" }, new fsAotVersionInfo.Member { MemberName = "m_proximity", JsonName = "m_proximity", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member { MemberName = "m_specificPlacement", JsonName = "m_specificPlacement", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "m_spicePlacements", JsonName = "m_spicePlacements", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>" }, new fsAotVersionInfo.Member { MemberName = "m_rotation", JsonName = "m_rotation", StorageType = "NodeCanvas.Framework.BBParameter<Spice.Direction>" }, new fsAotVersionInfo.Member { MemberName = "m_allowLastSelectedSlot", JsonName = "m_allowLastSelectedSlot", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        public SpiceTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        /// <summary>
        /// One default SpiceTask is built on first use and shared by all converter instances; its
        /// fields supply the second value of each SerializeMember call.
        /// </summary>
        private static SpiceTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new SpiceTask();
                }

                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(SpiceTask model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            // Read once into a local so that every member below is paired with the same default
            // object.
            SpiceTask defaultInstance = defaultModel;

            // Each member's fsResult is merged into the running result with +=, so a failure on
            // one field is kept while the remaining fields are still written.
            fsResult += SerializeMember(serialized, null, "m_target", model.m_target,defaultInstance.m_target);
            fsResult += SerializeMember(serialized, null, "m_targetSlot", model.m_targetSlot,defaultInstance.m_targetSlot);
            fsResult += SerializeMember(serialized, null, "m_bbStartingCard", model.m_bbStartingCard,defaultInstance.m_bbStartingCard);
            // m_useGridPosition is a plain bool rather than a blackboard parameter, so it reaches
            // SerializeMember as a bare value.
            fsResult += SerializeMember(serialized, null, "m_useGridPosition", model.m_useGridPosition,defaultInstance.m_useGridPosition);
            fsResult += SerializeMember(serialized, null, "m_targetGridPosition", model.m_targetGridPosition,defaultInstance.m_targetGridPosition);
            fsResult += SerializeMember(serialized, null, "m_proximity", model.m_proximity,defaultInstance.m_proximity);
            fsResult += SerializeMember(serialized, null, "m_specificPlacement", model.m_specificPlacement,defaultInstance.m_specificPlacement);
            // The placement list goes through as its enclosing blackboard parameter, and the
            // default instance's parameter is passed the same way as for the other members.
            fsResult += SerializeMember(serialized, null, "m_spicePlacements", model.m_spicePlacements,defaultInstance.m_spicePlacements);
            fsResult += SerializeMember(serialized, null, "m_rotation", model.m_rotation,defaultInstance.m_rotation);
            fsResult += SerializeMember(serialized, null, "m_allowLastSelectedSlot", model.m_allowLastSelectedSlot,defaultInstance.m_allowLastSelectedSlot);
            // _isActive and overrideAgent are written after the task-specific members; this method
            // writes no _node entry.
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive,defaultInstance._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent,defaultInstance.overrideAgent);

            return fsResult;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref SpiceTask model) {
            fsResult fsResult = fsResult.Success;

            // Each field goes through a local passed by ref. The local starts as the model's
            // current value and is assigned back right after the call, so fields are set one at a
            // time in table order.
            var tmp_m_target = model.m_target;
            fsResult += DeserializeMember(data, null, "m_target", ref tmp_m_target);
            model.m_target = tmp_m_target;
            var tmp_m_targetSlot = model.m_targetSlot;
            fsResult += DeserializeMember(data, null, "m_targetSlot", ref tmp_m_targetSlot);
            model.m_targetSlot = tmp_m_targetSlot;
            var tmp_m_bbStartingCard = model.m_bbStartingCard;
            fsResult += DeserializeMember(data, null, "m_bbStartingCard", ref tmp_m_bbStartingCard);
            model.m_bbStartingCard = tmp_m_bbStartingCard;
            var tmp_m_useGridPosition = model.m_useGridPosition;
            fsResult += DeserializeMember(data, null, "m_useGridPosition", ref tmp_m_useGridPosition);
            model.m_useGridPosition = tmp_m_useGridPosition;
            var tmp_m_targetGridPosition = model.m_targetGridPosition;
            fsResult += DeserializeMember(data, null, "m_targetGridPosition", ref tmp_m_targetGridPosition);
            model.m_targetGridPosition = tmp_m_targetGridPosition;
            var tmp_m_proximity = model.m_proximity;
            fsResult += DeserializeMember(data, null, "m_proximity", ref tmp_m_proximity);
            model.m_proximity = tmp_m_proximity;
            var tmp_m_specificPlacement = model.m_specificPlacement;
            fsResult += DeserializeMember(data, null, "m_specificPlacement", ref tmp_m_specificPlacement);
            model.m_specificPlacement = tmp_m_specificPlacement;
            var tmp_m_spicePlacements = model.m_spicePlacements;
            fsResult += DeserializeMember(data, null, "m_spicePlacements", ref tmp_m_spicePlacements);
            model.m_spicePlacements = tmp_m_spicePlacements;
            var tmp_m_rotation = model.m_rotation;
            fsResult += DeserializeMember(data, null, "m_rotation", ref tmp_m_rotation);
            model.m_rotation = tmp_m_rotation;
            var tmp_m_allowLastSelectedSlot = model.m_allowLastSelectedSlot;
            fsResult += DeserializeMember(data, null, "m_allowLastSelectedSlot", ref tmp_m_allowLastSelectedSlot);
            model.m_allowLastSelectedSlot = tmp_m_allowLastSelectedSlot;
            // _node is read from the dictionary here even though DoSerialize writes no such key.
            var tmp__node = model._node;
            fsResult += DeserializeMember(data, null, "_node", ref tmp__node);

            model._node = tmp__node;
            var tmp__isActive = model._isActive;
            fsResult += DeserializeMember(data, null, "_isActive", ref tmp__isActive);

            model._isActive = tmp__isActive;
            var tmp_overrideAgent = model.overrideAgent;
            fsResult += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);

            model.overrideAgent = tmp_overrideAgent;

            // The merged result covers all thirteen reads, and fields read before a failing one
            // have already been assigned to the model.
            return fsResult;
        }

        /// <summary>
        /// Uses the public parameterless constructor regardless of data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new SpiceTask();
        }
    }
}
