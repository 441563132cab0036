/*
 * Serializes and deserializes CheckVariable<CardLink> conditions for the fsDirectConverter
 * pipeline, naming every member explicitly. The save path writes five members, each paired with
 * the matching member of a default CheckVariable<CardLink> built once and cached statically. The
 * load path reads six members into the instance from CreateInstance, using a local copy for each.
 * _versionInfo describes those six members, and the explicit VersionInfo property hands it out.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Tasks_Conditions_CheckVariable_CardLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.CheckVariable<CardLink>>, fsIAotConverter {
        /// <summary>
        /// Backing store for defaultModel; static, so it is shared by every converter instance and
        /// built at most once per null check.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.CheckVariable<CardLink> _defaultModel;
        /// <summary>
        /// Describes six members in the order valueA, valueB, _invert, _node, _isActive,
        /// overrideAgent. JSON names equal member names, and the two value slots are stored as
        /// BBParameter&lt;CardLink&gt;.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"}, new fsAotVersionInfo.Member() {MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"}, new fsAotVersionInfo.Member() {MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
        public NodeCanvas_Tasks_Conditions_CheckVariable_CardLink__DirectConverter() {}
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        /// <summary>
        /// Builds the default CheckVariable&lt;CardLink&gt; on first access and returns the cached
        /// one on every later access. DoSerialize reads its members as the defaults.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.CheckVariable<CardLink> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.CheckVariable<CardLink>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Adds five keys to serialized, skipping _node, and accumulates each step's fsResult with
        /// +=. Since no step returns early, the caller sees the combined outcome of all five
        /// members. A null model would throw at the first member read.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.CheckVariable<CardLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // One lookup feeds the default member to all five calls.
            var defaultInstance = defaultModel;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(serialized, null, "valueA", model.valueA, defaultInstance.valueA, false);
            result += SerializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(serialized, null, "valueB", model.valueB, defaultInstance.valueB, false);
            result += SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultInstance._invert, false);
            result += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return result;
        }
        /// <summary>
        /// Walks all six member names, including _node. A failure on one member is merged into
        /// result without stopping the later members.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.CheckVariable<CardLink> model) {
            fsResult result = fsResult.Success;
            // The ref target is a local rather than model.valueA itself, which lets the same code
            // handle fields and properties alike. The result is then written back onto the model.
            var t_valueA = model.valueA;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(data, null, "valueA", ref t_valueA);
            model.valueA = t_valueA;
            var t_valueB = model.valueB;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<CardLink>>(data, null, "valueB", ref t_valueB);
            model.valueB = t_valueB;
            var t__invert = model._invert;
            result += DeserializeMember<bool>(data, null, "_invert", ref t__invert);
            model._invert = t__invert;
            var t__node = model._node;
            result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref t__node);
            model._node = t__node;
            var t__isActive = model._isActive;
            result += DeserializeMember<bool>(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;
            var t_overrideAgent = model.overrideAgent;
            result += DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }
        /// <summary>
        /// Returns a new CheckVariable&lt;CardLink&gt; every time, ignoring its arguments. This
        /// blank object is what DoDeserialize populates.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Conditions.CheckVariable<CardLink>();
        }
    }
}
