/*
 * Converts ThunaersBoonTask to and from a FullSerializer dictionary. It handles its one own
 * member, the blackboard parameter m_keyword, and the base task members _node, _isActive and
 * overrideAgent. DoDeserialize reads all four into the task CreateInstance made, and DoSerialize
 * writes all but _node next to a shared default instance's values.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class ThunaersBoonTask_DirectConverter : fsDirectConverter<ThunaersBoonTask>, fsIAotConverter {
        private static ThunaersBoonTask _defaultModel;
        /// <summary>
        /// Four entries whose JSON names equal their member names; m_keyword is stored as a
        /// blackboard parameter of Keyword.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "m_keyword", JsonName = "m_keyword", StorageType = "NodeCanvas.Framework.BBParameter<Keyword>" }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        public ThunaersBoonTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        /// <summary>
        /// Built once on first use and kept statically, so every serialize call passes values from
        /// the same default task.
        /// </summary>
        private static ThunaersBoonTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ThunaersBoonTask();
                }

                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(ThunaersBoonTask model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            ThunaersBoonTask defaultInstance = defaultModel;

            // The three member results are folded together with +=, so the returned fsResult
            // reflects all of them even if one fails early.
            fsResult += SerializeMember(serialized, null, "m_keyword", model.m_keyword,defaultInstance.m_keyword);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive,defaultInstance._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent,defaultInstance.overrideAgent);

            return fsResult;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ThunaersBoonTask model) {
            fsResult fsResult = fsResult.Success;

            // Each local begins with the model's current field value, goes through
            // DeserializeMember by ref, and is assigned back immediately afterward.
            var tmp_m_keyword = model.m_keyword;
            fsResult += DeserializeMember(data, null, "m_keyword", ref tmp_m_keyword);
            model.m_keyword = tmp_m_keyword;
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
        /// Ignores data and storageType and returns a new task for DoDeserialize to fill.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ThunaersBoonTask();
        }
    }
}
