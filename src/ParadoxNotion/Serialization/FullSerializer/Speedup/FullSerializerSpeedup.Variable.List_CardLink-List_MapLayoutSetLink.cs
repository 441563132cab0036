/*
 * Eight converter classes map NodeCanvas Variable objects that hold a List of one element type to
 * and from FullSerializer member dictionaries, one class per element type: CardLink, CreatureType,
 * EnvironmentStateFaction, EnvironmentStateType, Equipment.EquipmentType, int, Keyword and
 * MapLayoutSetLink. Each class reads and writes the same four fields by key through the
 * fsDirectConverter helpers SerializeMember and DeserializeMember: _value, _propertyPath, _name
 * and _nonEditable. On the write path, DoSerialize pairs each field with the matching field of a
 * static default instance that is built on first use. On the read path, CreateInstance supplies an
 * empty Variable, and DoDeserialize fills the model it is handed one field at a time. Each class
 * also exposes a member table through fsIAotConverter, listed in the same order as the read and
 * write code.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// The generic argument of fsDirectConverter fixes the model type to
    /// Variable&lt;List&lt;CardLink&gt;&gt;, so DoSerialize and DoDeserialize receive the model
    /// already typed and need no casts.
    /// </summary>
    public class NodeCanvas_Framework_Variable_System_Collections_Generic_List_CardLink___DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<System.Collections.Generic.List<CardLink>>>, fsIAotConverter {
        /// <summary>
        /// Because this field is static, every instance of this converter class shares one default
        /// object. It stays null until defaultModel is first read.
        /// </summary>
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<CardLink>> _defaultModel;
        /// <summary>
        /// Lists the four members in the order DoSerialize writes them. Each JsonName equals its
        /// MemberName, so the key strings passed below must stay identical to these.
        /// IsConstructorPublic matches the public parameterless constructor used in CreateInstance
        /// and defaultModel. A field added to the read and write code needs a matching entry here.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="_value",JsonName="_value",StorageType="System.Collections.Generic.List<CardLink>"},new fsAotVersionInfo.Member(){MemberName="_propertyPath",JsonName="_propertyPath",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_name",JsonName="_name",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_nonEditable",JsonName="_nonEditable",StorageType="bool"}}};
        /// <summary>
        /// Implemented explicitly, so this property is reachable only through an fsIAotConverter
        /// reference and not as a public member of the class.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        /// <summary>
        /// Builds the comparison instance on the first read and returns the same object on every
        /// later read, so repeated serializations allocate no new default.
        /// </summary>
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<CardLink>> defaultModel {
            get {
                // A null value means no read has happened yet. Nothing in this class resets the
                // field once it is assigned.
                if((_defaultModel != null)) {
                    return _defaultModel;
                }
                else {
                    // Uses the parameterless constructor, so the comparison values are whatever
                    // Variable's constructor and field initializers produce.
                    _defaultModel = new NodeCanvas.Framework.Variable<System.Collections.Generic.List<CardLink>>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes the four fields into the caller's dictionary under the keys from _versionInfo.
        /// Each call receives the model's value and the default instance's value for the same
        /// field. No step returns early, so all four fields are attempted even when an earlier one
        /// reports a problem.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<System.Collections.Generic.List<CardLink>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // The default is read into a local once, so the property's null check runs once per
            // call instead of four times.
            var defaultModelLocal  = defaultModel;
            // Only _value receives the extra true argument; the three simple fields use the
            // overload without it.
            result += this.SerializeMember(serialized, null, "_value", model._value, defaultModelLocal._value, true);
            result += this.SerializeMember(serialized, null, "_propertyPath", model._propertyPath, defaultModelLocal._propertyPath);
            result += this.SerializeMember(serialized, null, "_name", model._name, defaultModelLocal._name);
            result += this.SerializeMember(serialized, null, "_nonEditable", model._nonEditable, defaultModelLocal._nonEditable);
            // The four outcomes are joined with fsResult's + operator into the one value returned.
            return result;
        }
        /// <summary>
        /// Fills the model passed by ref, one field at a time. This method never assigns a new
        /// object to the ref parameter, so the caller keeps the same instance it passed in.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<System.Collections.Generic.List<CardLink>> model) {
            fsResult result = fsResult.Success;
            // DeserializeMember takes a ref argument, so the field goes through a local. The local
            // starts as the current value, so if the call leaves it unassigned, the write-back
            // below restores that same value.
            System.Collections.Generic.List<CardLink> _valueTemp = model._value;
            result += this.DeserializeMember(data, null, "_value", ref _valueTemp);
            // The write-back happens even when the call reported failure, so the model receives
            // whatever the local holds at this point.
            model._value = _valueTemp;
            string _propertyPathTemp = model._propertyPath;
            result += this.DeserializeMember(data, null, "_propertyPath", ref _propertyPathTemp);
            model._propertyPath = _propertyPathTemp;
            string _nameTemp = model._name;
            result += this.DeserializeMember(data, null, "_name", ref _nameTemp);
            model._name = _nameTemp;
            // The bool follows the same seed, read and write-back steps. For example, a model
            // whose _nonEditable is true keeps true when the call does not assign the local.
            bool _nonEditableTemp = model._nonEditable;
            result += this.DeserializeMember(data, null, "_nonEditable", ref _nonEditableTemp);
            model._nonEditable = _nonEditableTemp;
            // A problem with one key does not stop the later keys from being read; all four
            // outcomes are folded into this result.
            return result;
        }
        /// <summary>
        /// Ignores both the fsData and the storage type and always returns a new
        /// Variable&lt;List&lt;CardLink&gt;&gt;. Its fields are set afterwards by DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.Variable<System.Collections.Generic.List<CardLink>>();
        }
    }
    /// <summary>
    /// Has the same layout as the CardLink converter, with List&lt;CreatureType&gt; as the payload.
    /// Its static default lives in this closed class, so it is separate from the defaults held by
    /// the other converters.
    /// </summary>
    public class NodeCanvas_Framework_Variable_System_Collections_Generic_List_CreatureType___DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<System.Collections.Generic.List<CreatureType>>>, fsIAotConverter {
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<CreatureType>> _defaultModel;
        /// <summary>
        /// The storage types are the list type, two strings and "bool", matching the local types
        /// used for each field in DoDeserialize.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="_value",JsonName="_value",StorageType="System.Collections.Generic.List<CreatureType>"},new fsAotVersionInfo.Member(){MemberName="_propertyPath",JsonName="_propertyPath",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_name",JsonName="_name",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_nonEditable",JsonName="_nonEditable",StorageType="bool"}}};
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        /// <summary>
        /// The first call stores a new Variable in _defaultModel. Every later call takes the early
        /// return at the null check.
        /// </summary>
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<CreatureType>> defaultModel {
            get {
                if((_defaultModel != null)) {
                    return _defaultModel;
                }
                else {
                    _defaultModel = new NodeCanvas.Framework.Variable<System.Collections.Generic.List<CreatureType>>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Take a model whose _name differs from the default while its other fields match: all four
        /// SerializeMember calls still run, each given the pair (model field, default field), in
        /// the order _value, _propertyPath, _name, _nonEditable.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<System.Collections.Generic.List<CreatureType>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultModelLocal  = defaultModel;
            // _value is a List, which is a reference type, so the default's list reference is what
            // is handed over alongside the model's list.
            result += this.SerializeMember(serialized, null, "_value", model._value, defaultModelLocal._value, true);
            result += this.SerializeMember(serialized, null, "_propertyPath", model._propertyPath, defaultModelLocal._propertyPath);
            result += this.SerializeMember(serialized, null, "_name", model._name, defaultModelLocal._name);
            result += this.SerializeMember(serialized, null, "_nonEditable", model._nonEditable, defaultModelLocal._nonEditable);
            return result;
        }
        /// <summary>
        /// Reads the fields in the same order DoSerialize writes them. Each call names its key
        /// explicitly rather than relying on position.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<System.Collections.Generic.List<CreatureType>> model) {
            fsResult result = fsResult.Success;
            // Seeding from model._value keeps the current list when the call leaves the ref
            // argument unassigned.
            System.Collections.Generic.List<CreatureType> _valueTemp = model._value;
            result += this.DeserializeMember(data, null, "_value", ref _valueTemp);
            model._value = _valueTemp;
            string _propertyPathTemp = model._propertyPath;
            result += this.DeserializeMember(data, null, "_propertyPath", ref _propertyPathTemp);
            model._propertyPath = _propertyPathTemp;
            string _nameTemp = model._name;
            result += this.DeserializeMember(data, null, "_name", ref _nameTemp);
            model._name = _nameTemp;
            bool _nonEditableTemp = model._nonEditable;
            result += this.DeserializeMember(data, null, "_nonEditable", ref _nonEditableTemp);
            model._nonEditable = _nonEditableTemp;
            // The same fsResult accumulation as in DoSerialize. The caller sees one combined
            // outcome for all four keys.
            return result;
        }
        /// <summary>
        /// Returns a fresh object on each call, so two deserializations never share a Variable,
        /// unlike the static default that all instances of this class share.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.Variable<System.Collections.Generic.List<CreatureType>>();
        }
    }
    /// <summary>
    /// Converter for a Variable holding a List of EnvironmentStateFaction values. It matches the
    /// converters above member for member; only the element type differs.
    /// </summary>
    public class NodeCanvas_Framework_Variable_System_Collections_Generic_List_Defiant_EnvironmentalStates_EnvironmentStateFaction___DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateFaction>>>, fsIAotConverter {
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateFaction>> _defaultModel;
        /// <summary>
        /// As in the other tables, the entries follow the write order _value, _propertyPath, _name,
        /// _nonEditable.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="_value",JsonName="_value",StorageType="System.Collections.Generic.List<Defiant.EnvironmentalStates.EnvironmentStateFaction>"},new fsAotVersionInfo.Member(){MemberName="_propertyPath",JsonName="_propertyPath",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_name",JsonName="_name",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_nonEditable",JsonName="_nonEditable",StorageType="bool"}}};
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        /// <summary>
        /// Creates the default on first access; nothing here ever replaces it afterwards.
        /// </summary>
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateFaction>> defaultModel {
            get {
                if((_defaultModel != null)) {
                    return _defaultModel;
                }
                else {
                    _defaultModel = new NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateFaction>>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// The dictionary is supplied by the caller and is written only through SerializeMember,
        /// one key per field.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateFaction>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultModelLocal  = defaultModel;
            // The flag argument true appears only on the list field, matching the pattern in every
            // converter in this group.
            result += this.SerializeMember(serialized, null, "_value", model._value, defaultModelLocal._value, true);
            result += this.SerializeMember(serialized, null, "_propertyPath", model._propertyPath, defaultModelLocal._propertyPath);
            result += this.SerializeMember(serialized, null, "_name", model._name, defaultModelLocal._name);
            result += this.SerializeMember(serialized, null, "_nonEditable", model._nonEditable, defaultModelLocal._nonEditable);
            return result;
        }
        /// <summary>
        /// The ref model is mutated in place. Its four fields are assigned from locals in the order
        /// _value, _propertyPath, _name, _nonEditable.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateFaction>> model) {
            fsResult result = fsResult.Success;
            System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateFaction> _valueTemp = model._value;
            result += this.DeserializeMember(data, null, "_value", ref _valueTemp);
            // If the list field is a property rather than a field, this local is also what lets
            // the value go through a ref parameter at all.
            model._value = _valueTemp;
            string _propertyPathTemp = model._propertyPath;
            result += this.DeserializeMember(data, null, "_propertyPath", ref _propertyPathTemp);
            model._propertyPath = _propertyPathTemp;
            string _nameTemp = model._name;
            result += this.DeserializeMember(data, null, "_name", ref _nameTemp);
            model._name = _nameTemp;
            bool _nonEditableTemp = model._nonEditable;
            result += this.DeserializeMember(data, null, "_nonEditable", ref _nonEditableTemp);
            // The bool write-back completes the last of the four round trips before the combined
            // result is returned.
            model._nonEditable = _nonEditableTemp;
            return result;
        }
        /// <summary>
        /// The parameterless constructor here must stay public to agree with IsConstructorPublic in
        /// _versionInfo.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateFaction>>();
        }
    }
    /// <summary>
    /// Converter for Variable&lt;List&lt;EnvironmentStateType&gt;&gt;. It mirrors the
    /// EnvironmentStateFaction converter with a different element type.
    /// </summary>
    public class NodeCanvas_Framework_Variable_System_Collections_Generic_List_Defiant_EnvironmentalStates_EnvironmentStateType___DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>>>, fsIAotConverter {
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>> _defaultModel;
        /// <summary>
        /// The four JsonName values here are the exact keys that DoSerialize writes and
        /// DoDeserialize reads.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="_value",JsonName="_value",StorageType="System.Collections.Generic.List<Defiant.EnvironmentalStates.EnvironmentStateType>"},new fsAotVersionInfo.Member(){MemberName="_propertyPath",JsonName="_propertyPath",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_name",JsonName="_name",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_nonEditable",JsonName="_nonEditable",StorageType="bool"}}};
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        /// <summary>
        /// Lazily created; all instances of this converter read the same cached object.
        /// </summary>
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>> defaultModel {
            get {
                if((_defaultModel != null)) {
                    return _defaultModel;
                }
                else {
                    _defaultModel = new NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Serializes the list first and then the three scalar fields, each compared against the
        /// cached default's corresponding value.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultModelLocal  = defaultModel;
            result += this.SerializeMember(serialized, null, "_value", model._value, defaultModelLocal._value, true);
            result += this.SerializeMember(serialized, null, "_propertyPath", model._propertyPath, defaultModelLocal._propertyPath);
            result += this.SerializeMember(serialized, null, "_name", model._name, defaultModelLocal._name);
            result += this.SerializeMember(serialized, null, "_nonEditable", model._nonEditable, defaultModelLocal._nonEditable);
            return result;
        }
        /// <summary>
        /// Each of the four steps copies a field out, passes it by ref, and copies it back, so a
        /// field the data never touches keeps its existing value only if DeserializeMember leaves
        /// the local alone.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>> model) {
            fsResult result = fsResult.Success;
            System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType> _valueTemp = model._value;
            result += this.DeserializeMember(data, null, "_value", ref _valueTemp);
            model._value = _valueTemp;
            string _propertyPathTemp = model._propertyPath;
            result += this.DeserializeMember(data, null, "_propertyPath", ref _propertyPathTemp);
            model._propertyPath = _propertyPathTemp;
            string _nameTemp = model._name;
            result += this.DeserializeMember(data, null, "_name", ref _nameTemp);
            model._name = _nameTemp;
            bool _nonEditableTemp = model._nonEditable;
            result += this.DeserializeMember(data, null, "_nonEditable", ref _nonEditableTemp);
            model._nonEditable = _nonEditableTemp;
            // Failures from any of the four DeserializeMember calls are carried in this combined
            // result rather than thrown here.
            return result;
        }
        /// <summary>
        /// Always builds a new, empty Variable for the list type; no data from the fsData argument
        /// is used here.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.Variable<System.Collections.Generic.List<Fentera.EnvironmentalStates.EnvironmentStateType>>();
        }
    }
    /// <summary>
    /// Converter for Variable&lt;List&lt;Equipment.EquipmentType&gt;&gt;. The element type is
    /// nested under Equipment, and that qualified name also appears in its StorageType string.
    /// </summary>
    public class NodeCanvas_Framework_Variable_System_Collections_Generic_List_Equipment_EquipmentType___DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<System.Collections.Generic.List<Equipment.EquipmentType>>>, fsIAotConverter {
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<Equipment.EquipmentType>> _defaultModel;
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="_value",JsonName="_value",StorageType="System.Collections.Generic.List<Equipment.EquipmentType>"},new fsAotVersionInfo.Member(){MemberName="_propertyPath",JsonName="_propertyPath",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_name",JsonName="_name",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_nonEditable",JsonName="_nonEditable",StorageType="bool"}}};
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        /// <summary>
        /// Reading this property for the first time allocates the default; each later read returns
        /// the same object without allocating.
        /// </summary>
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<Equipment.EquipmentType>> defaultModel {
            get {
                if((_defaultModel != null)) {
                    return _defaultModel;
                }
                else {
                    _defaultModel = new NodeCanvas.Framework.Variable<System.Collections.Generic.List<Equipment.EquipmentType>>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Calls SerializeMember four times with the default's values passed alongside, and sums
        /// the outcomes.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<System.Collections.Generic.List<Equipment.EquipmentType>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultModelLocal  = defaultModel;
            result += this.SerializeMember(serialized, null, "_value", model._value, defaultModelLocal._value, true);
            result += this.SerializeMember(serialized, null, "_propertyPath", model._propertyPath, defaultModelLocal._propertyPath);
            result += this.SerializeMember(serialized, null, "_name", model._name, defaultModelLocal._name);
            result += this.SerializeMember(serialized, null, "_nonEditable", model._nonEditable, defaultModelLocal._nonEditable);
            return result;
        }
        /// <summary>
        /// Restores the four fields from the dictionary into the existing model.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<System.Collections.Generic.List<Equipment.EquipmentType>> model) {
            fsResult result = fsResult.Success;
            System.Collections.Generic.List<Equipment.EquipmentType> _valueTemp = model._value;
            result += this.DeserializeMember(data, null, "_value", ref _valueTemp);
            model._value = _valueTemp;
            string _propertyPathTemp = model._propertyPath;
            result += this.DeserializeMember(data, null, "_propertyPath", ref _propertyPathTemp);
            model._propertyPath = _propertyPathTemp;
            string _nameTemp = model._name;
            result += this.DeserializeMember(data, null, "_name", ref _nameTemp);
            model._name = _nameTemp;
            // Seeding the bool local from the model means a missing or unread key leaves
            // _nonEditable as it was, provided the call does not assign the local.
            bool _nonEditableTemp = model._nonEditable;
            result += this.DeserializeMember(data, null, "_nonEditable", ref _nonEditableTemp);
            model._nonEditable = _nonEditableTemp;
            return result;
        }
        /// <summary>
        /// CreateInstance and defaultModel both call the same public parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.Variable<System.Collections.Generic.List<Equipment.EquipmentType>>();
        }
    }
    /// <summary>
    /// Converter for Variable&lt;List&lt;int&gt;&gt;. The list elements are value types, but the
    /// list itself is still a reference, so it goes through the same steps as the other lists.
    /// </summary>
    public class NodeCanvas_Framework_Variable_System_Collections_Generic_List_int___DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<System.Collections.Generic.List<int>>>, fsIAotConverter {
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<int>> _defaultModel;
        /// <summary>
        /// The list storage type is written as "System.Collections.Generic.List&lt;int&gt;", the
        /// same text as the C# type used in the methods below.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="_value",JsonName="_value",StorageType="System.Collections.Generic.List<int>"},new fsAotVersionInfo.Member(){MemberName="_propertyPath",JsonName="_propertyPath",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_name",JsonName="_name",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_nonEditable",JsonName="_nonEditable",StorageType="bool"}}};
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        /// <summary>
        /// The same lazy, shared default as in the other converters, typed for List&lt;int&gt;.
        /// </summary>
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<int>> defaultModel {
            get {
                if((_defaultModel != null)) {
                    return _defaultModel;
                }
                else {
                    _defaultModel = new NodeCanvas.Framework.Variable<System.Collections.Generic.List<int>>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// For example, a model with _name "hp" and a list of two ints leads to four
        /// SerializeMember calls with keys "_value", "_propertyPath", "_name", "_nonEditable", in
        /// that order.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<System.Collections.Generic.List<int>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultModelLocal  = defaultModel;
            result += this.SerializeMember(serialized, null, "_value", model._value, defaultModelLocal._value, true);
            result += this.SerializeMember(serialized, null, "_propertyPath", model._propertyPath, defaultModelLocal._propertyPath);
            result += this.SerializeMember(serialized, null, "_name", model._name, defaultModelLocal._name);
            result += this.SerializeMember(serialized, null, "_nonEditable", model._nonEditable, defaultModelLocal._nonEditable);
            return result;
        }
        /// <summary>
        /// Reads back the same four keys, in the same order as the write.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<System.Collections.Generic.List<int>> model) {
            fsResult result = fsResult.Success;
            // The local list starts as the model's current list object, not a copy of it.
            System.Collections.Generic.List<int> _valueTemp = model._value;
            result += this.DeserializeMember(data, null, "_value", ref _valueTemp);
            model._value = _valueTemp;
            string _propertyPathTemp = model._propertyPath;
            result += this.DeserializeMember(data, null, "_propertyPath", ref _propertyPathTemp);
            model._propertyPath = _propertyPathTemp;
            string _nameTemp = model._name;
            result += this.DeserializeMember(data, null, "_name", ref _nameTemp);
            model._name = _nameTemp;
            bool _nonEditableTemp = model._nonEditable;
            result += this.DeserializeMember(data, null, "_nonEditable", ref _nonEditableTemp);
            model._nonEditable = _nonEditableTemp;
            return result;
        }
        /// <summary>
        /// Returns a new Variable&lt;List&lt;int&gt;&gt;; DoDeserialize then sets its four fields.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.Variable<System.Collections.Generic.List<int>>();
        }
    }
    /// <summary>
    /// Converter for Variable&lt;List&lt;Keyword&gt;&gt;, with the same four-member read and write
    /// as the other classes.
    /// </summary>
    public class NodeCanvas_Framework_Variable_System_Collections_Generic_List_Keyword___DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<System.Collections.Generic.List<Keyword>>>, fsIAotConverter {
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<Keyword>> _defaultModel;
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="_value",JsonName="_value",StorageType="System.Collections.Generic.List<Keyword>"},new fsAotVersionInfo.Member(){MemberName="_propertyPath",JsonName="_propertyPath",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_name",JsonName="_name",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_nonEditable",JsonName="_nonEditable",StorageType="bool"}}};
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        /// <summary>
        /// Default comparison instance for Keyword lists, created once per class on first access.
        /// </summary>
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<Keyword>> defaultModel {
            get {
                if((_defaultModel != null)) {
                    return _defaultModel;
                }
                else {
                    _defaultModel = new NodeCanvas.Framework.Variable<System.Collections.Generic.List<Keyword>>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Each field's model value is paired with the default's value. The list field alone
        /// receives the extra true argument.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<System.Collections.Generic.List<Keyword>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultModelLocal  = defaultModel;
            result += this.SerializeMember(serialized, null, "_value", model._value, defaultModelLocal._value, true);
            result += this.SerializeMember(serialized, null, "_propertyPath", model._propertyPath, defaultModelLocal._propertyPath);
            result += this.SerializeMember(serialized, null, "_name", model._name, defaultModelLocal._name);
            result += this.SerializeMember(serialized, null, "_nonEditable", model._nonEditable, defaultModelLocal._nonEditable);
            return result;
        }
        /// <summary>
        /// Reads each key into a seeded local and then assigns it back to the model.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<System.Collections.Generic.List<Keyword>> model) {
            fsResult result = fsResult.Success;
            System.Collections.Generic.List<Keyword> _valueTemp = model._value;
            result += this.DeserializeMember(data, null, "_value", ref _valueTemp);
            model._value = _valueTemp;
            string _propertyPathTemp = model._propertyPath;
            result += this.DeserializeMember(data, null, "_propertyPath", ref _propertyPathTemp);
            model._propertyPath = _propertyPathTemp;
            string _nameTemp = model._name;
            result += this.DeserializeMember(data, null, "_name", ref _nameTemp);
            // _name is written back before _nonEditable is read, following the fixed field order.
            model._name = _nameTemp;
            bool _nonEditableTemp = model._nonEditable;
            result += this.DeserializeMember(data, null, "_nonEditable", ref _nonEditableTemp);
            model._nonEditable = _nonEditableTemp;
            return result;
        }
        /// <summary>
        /// Constructs a new Variable&lt;List&lt;Keyword&gt;&gt; regardless of the incoming data.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.Variable<System.Collections.Generic.List<Keyword>>();
        }
    }
    /// <summary>
    /// Converter for Variable&lt;List&lt;MapLayoutSetLink&gt;&gt;. It has the same four fields,
    /// default handling and creation as the converters above.
    /// </summary>
    public class NodeCanvas_Framework_Variable_System_Collections_Generic_List_MapLayoutSetLink___DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<System.Collections.Generic.List<MapLayoutSetLink>>>, fsIAotConverter {
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<MapLayoutSetLink>> _defaultModel;
        /// <summary>
        /// The member order and keys here must stay aligned with DoSerialize and DoDeserialize
        /// below.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo(){IsConstructorPublic=true,Members=new fsAotVersionInfo.Member[]{new fsAotVersionInfo.Member(){MemberName="_value",JsonName="_value",StorageType="System.Collections.Generic.List<MapLayoutSetLink>"},new fsAotVersionInfo.Member(){MemberName="_propertyPath",JsonName="_propertyPath",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_name",JsonName="_name",StorageType="string"},new fsAotVersionInfo.Member(){MemberName="_nonEditable",JsonName="_nonEditable",StorageType="bool"}}};
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        /// <summary>
        /// The shared lazy default for this converter. It is created by the first read and reused
        /// by every later serialization.
        /// </summary>
        static NodeCanvas.Framework.Variable<System.Collections.Generic.List<MapLayoutSetLink>> defaultModel {
            get {
                if((_defaultModel != null)) {
                    return _defaultModel;
                }
                else {
                    _defaultModel = new NodeCanvas.Framework.Variable<System.Collections.Generic.List<MapLayoutSetLink>>();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes the four fields for a MapLayoutSetLink list variable and returns the combined
        /// fsResult.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<System.Collections.Generic.List<MapLayoutSetLink>> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultModelLocal  = defaultModel;
            result += this.SerializeMember(serialized, null, "_value", model._value, defaultModelLocal._value, true);
            result += this.SerializeMember(serialized, null, "_propertyPath", model._propertyPath, defaultModelLocal._propertyPath);
            result += this.SerializeMember(serialized, null, "_name", model._name, defaultModelLocal._name);
            result += this.SerializeMember(serialized, null, "_nonEditable", model._nonEditable, defaultModelLocal._nonEditable);
            return result;
        }
        /// <summary>
        /// Fills the given model from the dictionary, one key at a time, without replacing the
        /// model reference.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<System.Collections.Generic.List<MapLayoutSetLink>> model) {
            fsResult result = fsResult.Success;
            System.Collections.Generic.List<MapLayoutSetLink> _valueTemp = model._value;
            result += this.DeserializeMember(data, null, "_value", ref _valueTemp);
            model._value = _valueTemp;
            string _propertyPathTemp = model._propertyPath;
            result += this.DeserializeMember(data, null, "_propertyPath", ref _propertyPathTemp);
            model._propertyPath = _propertyPathTemp;
            string _nameTemp = model._name;
            result += this.DeserializeMember(data, null, "_name", ref _nameTemp);
            model._name = _nameTemp;
            bool _nonEditableTemp = model._nonEditable;
            result += this.DeserializeMember(data, null, "_nonEditable", ref _nonEditableTemp);
            // The last write-back; after it, the model holds whatever the four locals ended with.
            model._nonEditable = _nonEditableTemp;
            return result;
        }
        /// <summary>
        /// Ends the group the same way as the others: a fresh empty Variable that DoDeserialize
        /// fills afterwards.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.Variable<System.Collections.Generic.List<MapLayoutSetLink>>();
        }
    }
}
