/*
 * Converts a NodeCanvas Variable closed over AIClassType to and from keyed fsData entries for
 * _value, _propertyPath, _name and _nonEditable. DoSerialize writes all four next to the values of
 * a lazily created default Variable and passes an extra true only for _value. CreateInstance
 * returns a new Variable<AIClassType>, and DoDeserialize reads the four back in the same order.
 * Each member's fsResult is added into the returned total.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Framework_Variable_AIClassType__DirectConverter :
            fsDirectConverter<NodeCanvas.Framework.Variable<AIClassType>>,
            fsIAotConverter {
        /// <summary>
        /// One default Variable&lt;AIClassType&gt;, shared by all converter instances and created
        /// on first read.
        /// </summary>
        private static NodeCanvas.Framework.Variable<AIClassType> _defaultModel;
        /// <summary>
        /// Lazily builds the default with the parameterless constructor and reuses it for every
        /// serialization.
        /// </summary>
        private static NodeCanvas.Framework.Variable<AIClassType> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Framework.Variable<AIClassType>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Four members; _value is declared with the closed type AIClassType, not object.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member {
                        MemberName = "_value", JsonName = "_value", StorageType = "AIClassType"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "_propertyPath", JsonName = "_propertyPath", StorageType = "string"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "_name", JsonName = "_name", StorageType = "string"
                    },
                    new fsAotVersionInfo.Member {
                        MemberName = "_nonEditable", JsonName = "_nonEditable", StorageType = "bool"
                    }
            }
        }
        ;
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<AIClassType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var m = defaultModel;
            // Only _value passes the trailing true to SerializeMember; the other three members use
            // the shorter call.
            result += SerializeMember(serialized, null, "_value", model._value, m._value, true);
            result += SerializeMember(serialized, null, "_propertyPath", model._propertyPath, m._propertyPath);
            result += SerializeMember(serialized, null, "_name", model._name, m._name);
            result += SerializeMember(serialized, null, "_nonEditable", model._nonEditable, m._nonEditable);
            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // Always creates a new Variable<AIClassType> with the public parameterless
            // constructor.
            return new NodeCanvas.Framework.Variable<AIClassType>();
}

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<AIClassType> model) {
            fsResult result = fsResult.Success;
            // Each member goes through a local seeded from the model and assigned back after
            // DeserializeMember, so the constructed value remains whenever the call leaves the
            // local unchanged.
            var _value_temp = model._value;
            result += DeserializeMember(data, null, "_value", ref _value_temp);
            model._value = _value_temp;
            var _propertyPath_temp = model._propertyPath;
            result += DeserializeMember(data, null, "_propertyPath", ref _propertyPath_temp);
            model._propertyPath = _propertyPath_temp;
            var _name_temp = model._name;
            result += DeserializeMember(data, null, "_name", ref _name_temp);
            model._name = _name_temp;
            var _nonEditable_temp = model._nonEditable;
            result += DeserializeMember(data, null, "_nonEditable", ref _nonEditable_temp);
            model._nonEditable = _nonEditable_temp;
            return result;
        }
    }
}
