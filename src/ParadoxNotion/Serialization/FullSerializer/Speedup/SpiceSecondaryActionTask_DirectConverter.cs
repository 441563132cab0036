/*
 * Converts SpiceSecondaryActionTask to and from a FullSerializer dictionary, handling only the
 * three members it lists: _node, _isActive and overrideAgent. CreateInstance supplies a fresh task
 * and DoDeserialize reads all three keys into it. DoSerialize writes only _isActive and
 * overrideAgent, each next to the value held by a shared default instance.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class SpiceSecondaryActionTask_DirectConverter : fsDirectConverter<SpiceSecondaryActionTask>, fsIAotConverter {
        private static SpiceSecondaryActionTask _defaultModel;
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        public SpiceSecondaryActionTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        /// <summary>
        /// Created on the first serialize call and kept in a static field, so every converter
        /// instance passes values from the same object.
        /// </summary>
        private static SpiceSecondaryActionTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new SpiceSecondaryActionTask();
                }

                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(SpiceSecondaryActionTask model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            SpiceSecondaryActionTask defaultInstance = defaultModel;

            // Both members' results are combined with +=, so the returned fsResult still carries a
            // failure on the first member even though the second is written.
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive,defaultInstance._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent,defaultInstance.overrideAgent);

            return fsResult;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref SpiceSecondaryActionTask model) {
            fsResult fsResult = fsResult.Success;

            // Each local starts from the model's current value and is written back to the model
            // after DeserializeMember, whether or not the call changed it.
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
        /// The returned task is the object that is later passed by ref into DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new SpiceSecondaryActionTask();
        }
    }
}
