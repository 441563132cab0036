/*
 * Converts a BlackboardSource to and from keyed fsData entries for its name and for its
 * string-keyed dictionary of Variable objects. DoSerialize writes both members next to the values
 * of a shared default instance. CreateInstance returns a new BlackboardSource, and DoDeserialize
 * fills it, reading _name before _variables. The fsResult from each call is added into the one
 * returned.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Framework_Internal_BlackboardSource_DirectConverter :
            fsDirectConverter<NodeCanvas.Framework.Internal.BlackboardSource>,
            fsIAotConverter {
        /// <summary>
        /// Created lazily on first use and then shared by all converter instances.
        /// </summary>
        private static NodeCanvas.Framework.Internal.BlackboardSource _defaultModel;
        private static NodeCanvas.Framework.Internal.BlackboardSource defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Framework.Internal.BlackboardSource();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Both entries name members handled below; the storage type of _variables spells out the
        /// full generic dictionary type.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member {
                        MemberName = "_name", JsonName = "_name", StorageType = "string"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "_variables", JsonName = "_variables", StorageType = "System.Collections.Generic.Dictionary<string,NodeCanvas.Framework.Variable>"
                    }
            }
        }
        ;
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        protected override fsResult DoSerialize(NodeCanvas.Framework.Internal.BlackboardSource model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var m = defaultModel;
            result += SerializeMember(serialized, null, "_name", model._name, m._name);
            // The whole Variable dictionary goes to SerializeMember as a single member and is not
            // walked here.
            result += SerializeMember(serialized, null, "_variables", model._variables, m._variables);
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.Internal.BlackboardSource();
}

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Internal.BlackboardSource model) {
            fsResult result = fsResult.Success;
            var _name_temp = model._name;
            result += DeserializeMember(data, null, "_name", ref _name_temp);
            model._name = _name_temp;
            // Seeded from the model, so DeserializeMember receives the dictionary the new instance
            // already holds; whatever the ref local holds afterwards replaces model._variables.
            var _variables_temp = model._variables;
            result += DeserializeMember(data, null, "_variables", ref _variables_temp);
            model._variables = _variables_temp;
            return result;
        }
    }
}
