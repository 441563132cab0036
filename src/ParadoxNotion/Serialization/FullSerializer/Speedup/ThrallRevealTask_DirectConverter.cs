/*
 * Converts ThrallRevealTask to and from a FullSerializer dictionary. Its two own members are
 * m_spicePrefab and m_numRevealedSlots, and the base task members are _node, _isActive and
 * overrideAgent. CreateInstance makes the empty task and DoDeserialize fills all five fields in
 * table order. DoSerialize writes every field except _node, each beside the matching field of a
 * shared default instance.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class ThrallRevealTask_DirectConverter : fsDirectConverter<ThrallRevealTask>, fsIAotConverter {
        private static ThrallRevealTask _defaultModel;
        /// <summary>
        /// Both task-specific members are blackboard parameters, one of SpiceLink and one of int,
        /// and each JSON key equals its member name.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "m_spicePrefab", JsonName = "m_spicePrefab", StorageType = "NodeCanvas.Framework.BBParameter<SpiceLink>" }, new fsAotVersionInfo.Member { MemberName = "m_numRevealedSlots", JsonName = "m_numRevealedSlots", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        public ThrallRevealTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        /// <summary>
        /// A single default ThrallRevealTask, created on first access and shared by all converter
        /// instances through the static field.
        /// </summary>
        private static ThrallRevealTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ThrallRevealTask();
                }

                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(ThrallRevealTask model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            ThrallRevealTask defaultInstance = defaultModel;

            // Each call pairs the model's parameter with the default's and merges its fsResult
            // with +=, so later members are still written after an earlier failure.
            fsResult += SerializeMember(serialized, null, "m_spicePrefab", model.m_spicePrefab,defaultInstance.m_spicePrefab);
            fsResult += SerializeMember(serialized, null, "m_numRevealedSlots", model.m_numRevealedSlots,defaultInstance.m_numRevealedSlots);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive,defaultInstance._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent,defaultInstance.overrideAgent);

            return fsResult;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ThrallRevealTask model) {
            fsResult fsResult = fsResult.Success;

            // DeserializeMember works on a local copy passed by ref. The model field is
            // overwritten with that local right after each call, before the next key is touched.
            var tmp_m_spicePrefab = model.m_spicePrefab;
            fsResult += DeserializeMember(data, null, "m_spicePrefab", ref tmp_m_spicePrefab);
            model.m_spicePrefab = tmp_m_spicePrefab;
            var tmp_m_numRevealedSlots = model.m_numRevealedSlots;
            fsResult += DeserializeMember(data, null, "m_numRevealedSlots", ref tmp_m_numRevealedSlots);
            model.m_numRevealedSlots = tmp_m_numRevealedSlots;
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
        /// Returns a new task from the public constructor; DoDeserialize populates it afterward.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ThrallRevealTask();
        }
    }
}
