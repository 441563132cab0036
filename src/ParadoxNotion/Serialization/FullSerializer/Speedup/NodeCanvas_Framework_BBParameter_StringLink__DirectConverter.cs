/*
 * Serializes BBParameter<StringLink> values member by member, with _value first and _name second.
 * DoSerialize writes each field alongside the matching field of a single default parameter built
 * the first time it is needed. DoDeserialize reads both keys back into the model passed by ref,
 * such as the empty instance CreateInstance returns.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Framework_BBParameter_StringLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<StringLink>>, fsIAotConverter {
        private static NodeCanvas.Framework.BBParameter<StringLink> _defaultModel;

        /// <summary>
        /// Each entry links a member to a JSON key of the same name and a storage type: StringLink
        /// for _value, string for _name.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "StringLink" },
                new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
        /// <summary>
        /// The null check ensures the parameter is built on the first access only, and the static
        /// field then shares it across converter instances.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<StringLink> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Framework.BBParameter<StringLink>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Both members are attempted every time, and their results are added into the single
        /// fsResult returned at the end.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<StringLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_StringLink__DirectConverter.defaultModel;
            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value, false);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name, false);
            return result;
        }
        /// <summary>
        /// Each block passes a local copy of the field by ref and writes it back afterwards. A
        /// field whose read does not change the local keeps its old value.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<StringLink> model) {
            fsResult result = fsResult.Success;
            { // _value
                StringLink _valueValue = model._value;
                result += DeserializeMember(data, null, "_value", ref _valueValue);
                model._value = _valueValue;
            }
            { // _name
                System.String _nameValue = model._name;
                result += DeserializeMember(data, null, "_name", ref _nameValue);
                model._name = _nameValue;
            }
            return result;
        }
        /// <summary>
        /// Ignores its arguments; DoDeserialize supplies the member values.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<StringLink>();
        }
    }
}
