/*
 * Converts SpiceMoveInterceptAxisTask to and from a FullSerializer dictionary of named fsData
 * entries by reading and writing its fields directly. CreateInstance makes a blank task,
 * DoDeserialize fills its fields from the dictionary, and DoSerialize writes them back out,
 * passing each value together with the matching field of one shared default instance. The member
 * table in _versionInfo lists the same fields with their JSON keys and storage types, and is
 * exposed through fsIAotConverter.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class SpiceMoveInterceptAxisTask_DirectConverter : fsDirectConverter<SpiceMoveInterceptAxisTask>, fsIAotConverter {
        private static SpiceMoveInterceptAxisTask _defaultModel;
        /// <summary>
        /// JSON names equal the member names, so these keys are the same strings used in
        /// DoSerialize and DoDeserialize; renaming an entry on one side only would leave keys that
        /// no longer line up.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "m_targetSlot", JsonName = "m_targetSlot", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" }, new fsAotVersionInfo.Member { MemberName = "m_axis", JsonName = "m_axis", StorageType = "NodeCanvas.Framework.BBParameter<SpiceMoveInterceptAxisTask.AxisType>" }, new fsAotVersionInfo.Member { MemberName = "m_allowApproach", JsonName = "m_allowApproach", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        public SpiceMoveInterceptAxisTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        /// <summary>
        /// Built on first access and reused by every later call, so one default task is shared by
        /// all instances of this converter.
        /// </summary>
        private static SpiceMoveInterceptAxisTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new SpiceMoveInterceptAxisTask();
                }

                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(SpiceMoveInterceptAxisTask model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            SpiceMoveInterceptAxisTask defaultInstance = defaultModel;

            // Each call gets the default instance's value for the same field next to the model's.
            // Results are merged with +=, so a failing member does not stop the rest from being
            // written. _node is in the member table and is read in DoDeserialize, but it has no
            // SerializeMember call here.
            fsResult += SerializeMember(serialized, null, "m_targetSlot", model.m_targetSlot,defaultInstance.m_targetSlot);
            fsResult += SerializeMember(serialized, null, "m_axis", model.m_axis,defaultInstance.m_axis);
            fsResult += SerializeMember(serialized, null, "m_allowApproach", model.m_allowApproach,defaultInstance.m_allowApproach);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive,defaultInstance._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent,defaultInstance.overrideAgent);

            return fsResult;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref SpiceMoveInterceptAxisTask model) {
            fsResult fsResult = fsResult.Success;

            // The field is copied into a local that DeserializeMember takes by ref, so the local
            // starts from the model's current value and is assigned back before the next key is
            // read.
            var tmp_m_targetSlot = model.m_targetSlot;
            fsResult += DeserializeMember(data, null, "m_targetSlot", ref tmp_m_targetSlot);
            model.m_targetSlot = tmp_m_targetSlot;
            var tmp_m_axis = model.m_axis;
            fsResult += DeserializeMember(data, null, "m_axis", ref tmp_m_axis);
            model.m_axis = tmp_m_axis;
            var tmp_m_allowApproach = model.m_allowApproach;
            fsResult += DeserializeMember(data, null, "m_allowApproach", ref tmp_m_allowApproach);
            model.m_allowApproach = tmp_m_allowApproach;
            var tmp__node = model._node;
            fsResult += DeserializeMember(data, null, "_node", ref tmp__node);

            model._node = tmp__node;
            var tmp__isActive = model._isActive;
            fsResult += DeserializeMember(data, null, "_isActive", ref tmp__isActive);

            model._isActive = tmp__isActive;
            var tmp_overrideAgent = model.overrideAgent;
            fsResult += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);

            model.overrideAgent = tmp_overrideAgent;

            return fsResult;
        }

        /// <summary>
        /// Ignores data and storageType and returns a task from the public constructor, which
        /// matches IsConstructorPublic; DoDeserialize fills its fields afterward.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new SpiceMoveInterceptAxisTask();
        }
    }
}
