/*
 * Converts a Variable of TrialOutcomeLink to and from a dictionary of fsData entries named after
 * its fields. Both directions cover the same four fields in the same order: _value, _propertyPath,
 * _name, _nonEditable. When writing, each model field is passed with the matching field of a
 * default Variable that is built once and reused. When reading, each field goes through a local
 * passed by ref and is then assigned back. CreateInstance provides a new Variable for reading
 * into.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    
    
    public class NodeCanvas_Framework_Variable_TrialOutcomeLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<TrialOutcomeLink>>, fsIAotConverter {
        
        /// <summary>
        /// Holds the shared default instance for every object of this converter class, filled on
        /// first use of defaultModel.
        /// </summary>
        private static NodeCanvas.Framework.Variable<TrialOutcomeLink> _defaultModel;
        
        /// <summary>
        /// Lists the members for the fsIAotConverter contract. MemberName and JsonName are
        /// identical in each entry, and the storage types are TrialOutcomeLink, string, string and
        /// bool.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = 
            new [] {
                new fsAotVersionInfo.Member {
                    MemberName = "_value",
                    JsonName = "_value",
                    StorageType = "TrialOutcomeLink"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_propertyPath",
                    JsonName = "_propertyPath",
                    StorageType = "string"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_name",
                    JsonName = "_name",
                    StorageType = "string"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_nonEditable",
                    JsonName = "_nonEditable",
                    StorageType = "bool"
                }
            }
        };
        
        /// <summary>
        /// Explicit interface member: VersionInfo is not visible on the class itself, only when it
        /// is used as fsIAotConverter.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        
        private static NodeCanvas.Framework.Variable<TrialOutcomeLink> defaultModel {
            get {
                // Creates the default Variable only when none exists yet, so all callers share the
                // first one built.
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<TrialOutcomeLink>();
                }
                return _defaultModel;
            }
        }
        
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<TrialOutcomeLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<TrialOutcomeLink> defaultInstance = defaultModel;
            // Serializes _value with the default instance's _value beside it. This is the only
            // call that passes true as the last argument.
            result += SerializeMember<TrialOutcomeLink>(serialized, null, "_value", model._value, defaultInstance._value, true);
            result += SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultInstance._propertyPath, false);
            result += SerializeMember<string>(serialized, null, "_name", model._name, defaultInstance._name, false);
            result += SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultInstance._nonEditable, false);
            // Every call adds to result, so one returned fsResult reports on all four fields.
            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<TrialOutcomeLink> model) {
            fsResult result = fsResult.Success;
            // A local is needed because the field is handed over by ref. Seeding it with the
            // model's value keeps that value if DeserializeMember leaves the local untouched.
            TrialOutcomeLink value = model._value;
            result += DeserializeMember<TrialOutcomeLink>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            // The four read-and-assign steps are independent, so reordering them does not change
            // which keys are read.
            return result;
        }
        
        /// <summary>
        /// Does not look at data or storageType; it returns a new Variable of TrialOutcomeLink
        /// built with its public parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.Variable<TrialOutcomeLink>();
        }
    }
}
