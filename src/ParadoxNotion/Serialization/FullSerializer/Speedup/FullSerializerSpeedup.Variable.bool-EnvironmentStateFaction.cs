/*
 * Ten converters let FullSerializer write and read NodeCanvas Variable<T> objects for ten value
 * types, one class per type. Each class reads and writes the same four fields by name in code. For
 * reading, CreateInstance supplies an empty Variable and DoDeserialize copies "_value",
 * "_propertyPath", "_name" and "_nonEditable" from the key/value dictionary into it. For writing,
 * DoSerialize puts the same four keys back, passing with each value the one held by a lazily built
 * default Variable of that class. Each VersionInfo lists those four members with matching JSON
 * keys and storage type names, and the classes share no state with one another.
 */
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Handles Variable&lt;bool&gt;. Every later converter in this namespace repeats this exact
    /// pattern; only the type argument of Variable and the storage type name given for "_value"
    /// change.
    /// </summary>
    public class NodeCanvas_Framework_Variable_bool__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<bool>>, fsIAotConverter {
        
        /// <summary>
        /// Cached instance built with the parameterless constructor. It is static, so one copy
        /// serves every instance of this converter class, and nothing in this class writes to its
        /// fields after construction; DoSerialize only reads them.
        /// </summary>
        private static NodeCanvas.Framework.Variable<bool> _defaultModel;
        
        public NodeCanvas_Framework_Variable_bool__DirectConverter() {
        }
        
        /// <summary>
        /// Describes the four members this converter handles, in the same order DoSerialize and
        /// DoDeserialize process them. IsConstructorPublic is true, which matches the parameterless
        /// constructor that CreateInstance calls. A field added to the converter methods but not to
        /// this list leaves the description out of step with the code that actually reads and
        /// writes.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        // MemberName and JsonName are identical in every entry, so the dictionary
                        // key used below is the field name itself. Renaming one of these strings
                        // without changing the matching key literal in DoSerialize and
                        // DoDeserialize makes the list and the methods disagree.
                        MemberName = "_value",
                        JsonName = "_value",
                        StorageType = "bool"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_propertyPath",
                        JsonName = "_propertyPath",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name",
                        JsonName = "_name",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_nonEditable",
                        JsonName = "_nonEditable",
                        StorageType = "bool"}}};
        
        /// <summary>
        /// Explicit interface implementation: the member list is reachable only through an
        /// fsIAotConverter reference, not through the class's own public members.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Creates the default Variable on the first read and returns that same object afterwards.
        /// For example, the first DoSerialize call constructs it, and the second, third and later
        /// calls reuse it without allocating again.
        /// </summary>
        private static NodeCanvas.Framework.Variable<bool> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<bool>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes each of the four fields under its own key and hands SerializeMember both the
        /// model's value and the default instance's value for the same field. The results are added
        /// together with no early return, so a failure on "_value" still lets the other three
        /// members be attempted, and the returned fsResult is the sum of all four.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<bool> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<bool> defaultModel = NodeCanvas_Framework_Variable_bool__DirectConverter.defaultModel;
            // Only "_value" is passed true as the last argument. The three other members, here and
            // in every converter in this file, pass false.
            result += this.SerializeMember<bool>(serialized, null, "_value", model._value, defaultModel._value, true);
            result += this.SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultModel._propertyPath, false);
            result += this.SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultModel._nonEditable, false);
            return result;
        }
        
        /// <summary>
        /// Reads each field through a local that starts at the model's current value, is passed by
        /// ref, and is then written back to the model. The four steps run in the same order as
        /// DoSerialize, and their results are summed without stopping on a failure.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<bool> model) {
            fsResult result = fsResult.Success;
            // Seeding the local matters. If DeserializeMember does not assign the ref, the
            // following write-back stores the old value, so the field keeps what the model already
            // held. For a model fresh from CreateInstance, that is whatever the parameterless
            // constructor gave it.
            bool value = model._value;
            result += this.DeserializeMember<bool>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += this.DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += this.DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += this.DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            return result;
        }
        
        /// <summary>
        /// Ignores both the JSON data and the requested storage type and always returns a new
        /// Variable&lt;bool&gt; from the parameterless constructor. No field is set here;
        /// DoDeserialize is where the four members receive their values.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Framework.Variable<bool>();
        }
    }
    
    /// <summary>
    /// Same shape as the bool converter, for Variable&lt;CardContainer&gt;. "_value" is declared
    /// with storage type "CardContainer" and flows through SerializeMember and DeserializeMember
    /// typed as CardContainer.
    /// </summary>
    public class NodeCanvas_Framework_Variable_CardContainer__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<CardContainer>>, fsIAotConverter {
        
        /// <summary>
        /// Shared default whose "_value" is whatever the Variable&lt;CardContainer&gt;
        /// parameterless constructor leaves there. DoSerialize passes it to SerializeMember as the
        /// default argument for each member.
        /// </summary>
        private static NodeCanvas.Framework.Variable<CardContainer> _defaultModel;
        
        public NodeCanvas_Framework_Variable_CardContainer__DirectConverter() {
        }
        
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        MemberName = "_value",
                        JsonName = "_value",
                        StorageType = "CardContainer"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_propertyPath",
                        JsonName = "_propertyPath",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name",
                        JsonName = "_name",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_nonEditable",
                        JsonName = "_nonEditable",
                        StorageType = "bool"}}};
        
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// The null check runs only while the field is unset, so the instance is built once per
        /// class and never replaced.
        /// </summary>
        private static NodeCanvas.Framework.Variable<CardContainer> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<CardContainer>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Same four members in the same order, with the true flag on "_value" alone. The summed
        /// fsResult is returned even when one member fails.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<CardContainer> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<CardContainer> defaultModel = NodeCanvas_Framework_Variable_CardContainer__DirectConverter.defaultModel;
            result += this.SerializeMember<CardContainer>(serialized, null, "_value", model._value, defaultModel._value, true);
            result += this.SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultModel._propertyPath, false);
            result += this.SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultModel._nonEditable, false);
            return result;
        }
        
        /// <summary>
        /// Each field goes through a local so DeserializeMember can update it by ref. Because the
        /// local starts at the model's current value, a ref left untouched writes that same value
        /// back.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<CardContainer> model) {
            fsResult result = fsResult.Success;
            CardContainer value = model._value;
            result += this.DeserializeMember<CardContainer>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += this.DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += this.DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += this.DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            return result;
        }
        
        /// <summary>
        /// Always returns a fresh Variable&lt;CardContainer&gt;, whatever data is passed in.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Framework.Variable<CardContainer>();
        }
    }
    
    /// <summary>
    /// Converter for Variable&lt;CardLink&gt;. It matches the others member for member, and only
    /// the value type and its storage type name "CardLink" differ.
    /// </summary>
    public class NodeCanvas_Framework_Variable_CardLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<CardLink>>, fsIAotConverter {
        
        private static NodeCanvas.Framework.Variable<CardLink> _defaultModel;
        
        public NodeCanvas_Framework_Variable_CardLink__DirectConverter() {
        }
        
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        MemberName = "_value",
                        JsonName = "_value",
                        StorageType = "CardLink"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_propertyPath",
                        JsonName = "_propertyPath",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name",
                        JsonName = "_name",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_nonEditable",
                        JsonName = "_nonEditable",
                        StorageType = "bool"}}};
        
        /// <summary>
        /// Returns the per-instance description built in the field initializer. The object is the
        /// same on every call for a given converter instance.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Built on first use; afterwards every call returns the identical
        /// Variable&lt;CardLink&gt;.
        /// </summary>
        private static NodeCanvas.Framework.Variable<CardLink> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<CardLink>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Member results are combined with +=, so for example one failing member among four still
        /// yields a result that includes the three successful ones.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<CardLink> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<CardLink> defaultModel = NodeCanvas_Framework_Variable_CardLink__DirectConverter.defaultModel;
            result += this.SerializeMember<CardLink>(serialized, null, "_value", model._value, defaultModel._value, true);
            result += this.SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultModel._propertyPath, false);
            result += this.SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultModel._nonEditable, false);
            return result;
        }
        
        /// <summary>
        /// Reads "_value" as CardLink, then the two strings, then the bool, each copied back into
        /// the model right after its read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<CardLink> model) {
            fsResult result = fsResult.Success;
            CardLink value = model._value;
            result += this.DeserializeMember<CardLink>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += this.DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += this.DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += this.DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            return result;
        }
        
        /// <summary>
        /// Parameterless construction only; the incoming fsData plays no part in choosing or
        /// shaping the instance.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Framework.Variable<CardLink>();
        }
    }
    
    /// <summary>
    /// Handles Variable&lt;CardRarity&gt; with the same four members and the same serialize and
    /// deserialize order as every converter here.
    /// </summary>
    public class NodeCanvas_Framework_Variable_CardRarity__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<CardRarity>>, fsIAotConverter {
        
        private static NodeCanvas.Framework.Variable<CardRarity> _defaultModel;
        
        public NodeCanvas_Framework_Variable_CardRarity__DirectConverter() {
        }
        
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        MemberName = "_value",
                        JsonName = "_value",
                        StorageType = "CardRarity"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_propertyPath",
                        JsonName = "_propertyPath",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name",
                        JsonName = "_name",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_nonEditable",
                        JsonName = "_nonEditable",
                        StorageType = "bool"}}};
        
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Lazily created default for this class alone; the other converters keep their own
        /// separate static fields.
        /// </summary>
        private static NodeCanvas.Framework.Variable<CardRarity> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<CardRarity>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Serializes "_value" as CardRarity with the true flag, then "_propertyPath", "_name" and
        /// "_nonEditable" with false.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<CardRarity> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<CardRarity> defaultModel = NodeCanvas_Framework_Variable_CardRarity__DirectConverter.defaultModel;
            result += this.SerializeMember<CardRarity>(serialized, null, "_value", model._value, defaultModel._value, true);
            result += this.SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultModel._propertyPath, false);
            result += this.SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultModel._nonEditable, false);
            return result;
        }
        
        /// <summary>
        /// Four read-and-write-back steps. Each step seeds its local from the model, so a missing
        /// or unread key leaves that field as it was, provided the ref is not assigned.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<CardRarity> model) {
            fsResult result = fsResult.Success;
            CardRarity value = model._value;
            result += this.DeserializeMember<CardRarity>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += this.DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += this.DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += this.DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            return result;
        }
        
        /// <summary>
        /// Returns an empty Variable&lt;CardRarity&gt;; member values are applied by DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Framework.Variable<CardRarity>();
        }
    }
    
    /// <summary>
    /// Converter for Variable&lt;CardSetLink&gt;; its "_value" storage type is named "CardSetLink".
    /// </summary>
    public class NodeCanvas_Framework_Variable_CardSetLink__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<CardSetLink>>, fsIAotConverter {
        
        private static NodeCanvas.Framework.Variable<CardSetLink> _defaultModel;
        
        public NodeCanvas_Framework_Variable_CardSetLink__DirectConverter() {
        }
        
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        MemberName = "_value",
                        JsonName = "_value",
                        StorageType = "CardSetLink"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_propertyPath",
                        JsonName = "_propertyPath",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name",
                        JsonName = "_name",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_nonEditable",
                        JsonName = "_nonEditable",
                        StorageType = "bool"}}};
        
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Constructed at most once per class on first access, then reused by each DoSerialize
        /// call.
        /// </summary>
        private static NodeCanvas.Framework.Variable<CardSetLink> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<CardSetLink>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Passes the cached default's field values next to the model's, member by member, and
        /// returns the accumulated result.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<CardSetLink> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<CardSetLink> defaultModel = NodeCanvas_Framework_Variable_CardSetLink__DirectConverter.defaultModel;
            result += this.SerializeMember<CardSetLink>(serialized, null, "_value", model._value, defaultModel._value, true);
            result += this.SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultModel._propertyPath, false);
            result += this.SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultModel._nonEditable, false);
            return result;
        }
        
        /// <summary>
        /// Field values pass through locals by ref. The model itself is never replaced here, only
        /// its four fields are reassigned.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<CardSetLink> model) {
            fsResult result = fsResult.Success;
            CardSetLink value = model._value;
            result += this.DeserializeMember<CardSetLink>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += this.DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += this.DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += this.DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            return result;
        }
        
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Framework.Variable<CardSetLink>();
        }
    }
    
    /// <summary>
    /// Handles Variable&lt;CardType&gt;, with the same member list, keys and flags as the
    /// converters above.
    /// </summary>
    public class NodeCanvas_Framework_Variable_CardType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<CardType>>, fsIAotConverter {
        
        private static NodeCanvas.Framework.Variable<CardType> _defaultModel;
        
        public NodeCanvas_Framework_Variable_CardType__DirectConverter() {
        }
        
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        MemberName = "_value",
                        JsonName = "_value",
                        StorageType = "CardType"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_propertyPath",
                        JsonName = "_propertyPath",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name",
                        JsonName = "_name",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_nonEditable",
                        JsonName = "_nonEditable",
                        StorageType = "bool"}}};
        
        /// <summary>
        /// The only access to the member list is through this interface property.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        private static NodeCanvas.Framework.Variable<CardType> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<CardType>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// The order of the four SerializeMember calls matches the order of the entries in the
        /// member list.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<CardType> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<CardType> defaultModel = NodeCanvas_Framework_Variable_CardType__DirectConverter.defaultModel;
            result += this.SerializeMember<CardType>(serialized, null, "_value", model._value, defaultModel._value, true);
            result += this.SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultModel._propertyPath, false);
            result += this.SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultModel._nonEditable, false);
            return result;
        }
        
        /// <summary>
        /// Reads the value as CardType, then the path, name and editability flag, accumulating each
        /// fsResult without an early exit.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<CardType> model) {
            fsResult result = fsResult.Success;
            CardType value = model._value;
            result += this.DeserializeMember<CardType>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += this.DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += this.DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += this.DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            return result;
        }
        
        /// <summary>
        /// Always a new Variable&lt;CardType&gt;; the storageType argument is not consulted.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Framework.Variable<CardType>();
        }
    }
    
    /// <summary>
    /// Converter for Variable&lt;ChanceType&gt;, built exactly like the others; the "_value"
    /// storage type string is "ChanceType".
    /// </summary>
    public class NodeCanvas_Framework_Variable_ChanceType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<ChanceType>>, fsIAotConverter {
        
        private static NodeCanvas.Framework.Variable<ChanceType> _defaultModel;
        
        public NodeCanvas_Framework_Variable_ChanceType__DirectConverter() {
        }
        
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        MemberName = "_value",
                        JsonName = "_value",
                        StorageType = "ChanceType"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_propertyPath",
                        JsonName = "_propertyPath",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name",
                        JsonName = "_name",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_nonEditable",
                        JsonName = "_nonEditable",
                        StorageType = "bool"}}};
        
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Shared, lazily built default; the first DoSerialize call creates it.
        /// </summary>
        private static NodeCanvas.Framework.Variable<ChanceType> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<ChanceType>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Four members are written. Only "_value" gets true as its last argument, and the combined
        /// result is returned.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<ChanceType> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<ChanceType> defaultModel = NodeCanvas_Framework_Variable_ChanceType__DirectConverter.defaultModel;
            result += this.SerializeMember<ChanceType>(serialized, null, "_value", model._value, defaultModel._value, true);
            result += this.SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultModel._propertyPath, false);
            result += this.SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultModel._nonEditable, false);
            return result;
        }
        
        /// <summary>
        /// Same seed, read and write-back sequence for each field. A failure on any member still
        /// lets the remaining members be read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<ChanceType> model) {
            fsResult result = fsResult.Success;
            ChanceType value = model._value;
            result += this.DeserializeMember<ChanceType>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += this.DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += this.DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += this.DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            return result;
        }
        
        /// <summary>
        /// Fresh Variable&lt;ChanceType&gt; from the parameterless constructor, independent of the
        /// data.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Framework.Variable<ChanceType>();
        }
    }
    
    /// <summary>
    /// Handles Variable of the DeckType nested inside ConditionTaskMonsterDeckData. The member list
    /// spells that storage type with a dot between the outer and inner names.
    /// </summary>
    public class NodeCanvas_Framework_Variable_ConditionTaskMonsterDeckData_DeckType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<ConditionTaskMonsterDeckData.DeckType>>, fsIAotConverter {
        
        private static NodeCanvas.Framework.Variable<ConditionTaskMonsterDeckData.DeckType> _defaultModel;
        
        public NodeCanvas_Framework_Variable_ConditionTaskMonsterDeckData_DeckType__DirectConverter() {
        }
        
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        MemberName = "_value",
                        JsonName = "_value",
                        StorageType = "ConditionTaskMonsterDeckData.DeckType"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_propertyPath",
                        JsonName = "_propertyPath",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name",
                        JsonName = "_name",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_nonEditable",
                        JsonName = "_nonEditable",
                        StorageType = "bool"}}};
        
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Default instance of the nested-type Variable, created once on first access.
        /// </summary>
        private static NodeCanvas.Framework.Variable<ConditionTaskMonsterDeckData.DeckType> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<ConditionTaskMonsterDeckData.DeckType>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Serializes the nested DeckType value under "_value", followed by the three members every
        /// converter here shares.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<ConditionTaskMonsterDeckData.DeckType> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<ConditionTaskMonsterDeckData.DeckType> defaultModel = NodeCanvas_Framework_Variable_ConditionTaskMonsterDeckData_DeckType__DirectConverter.defaultModel;
            result += this.SerializeMember<ConditionTaskMonsterDeckData.DeckType>(serialized, null, "_value", model._value, defaultModel._value, true);
            result += this.SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultModel._propertyPath, false);
            result += this.SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultModel._nonEditable, false);
            return result;
        }
        
        /// <summary>
        /// The DeckType value is read into a local first, so the model's own value seeds the ref
        /// before it is written back.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<ConditionTaskMonsterDeckData.DeckType> model) {
            fsResult result = fsResult.Success;
            ConditionTaskMonsterDeckData.DeckType value = model._value;
            result += this.DeserializeMember<ConditionTaskMonsterDeckData.DeckType>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += this.DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += this.DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += this.DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            return result;
        }
        
        /// <summary>
        /// Returns a new, unfilled Variable of the nested DeckType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Framework.Variable<ConditionTaskMonsterDeckData.DeckType>();
        }
    }
    
    /// <summary>
    /// Converter for Variable&lt;CreatureType&gt;, identical in structure to the others.
    /// </summary>
    public class NodeCanvas_Framework_Variable_CreatureType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<CreatureType>>, fsIAotConverter {
        
        private static NodeCanvas.Framework.Variable<CreatureType> _defaultModel;
        
        public NodeCanvas_Framework_Variable_CreatureType__DirectConverter() {
        }
        
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        MemberName = "_value",
                        JsonName = "_value",
                        StorageType = "CreatureType"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_propertyPath",
                        JsonName = "_propertyPath",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name",
                        JsonName = "_name",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_nonEditable",
                        JsonName = "_nonEditable",
                        StorageType = "bool"}}};
        
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Built on the first read and reused for every later serialization through this class.
        /// </summary>
        private static NodeCanvas.Framework.Variable<CreatureType> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<CreatureType>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes the CreatureType value and then the shared string and bool members, summing all
        /// four results.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<CreatureType> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<CreatureType> defaultModel = NodeCanvas_Framework_Variable_CreatureType__DirectConverter.defaultModel;
            result += this.SerializeMember<CreatureType>(serialized, null, "_value", model._value, defaultModel._value, true);
            result += this.SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultModel._propertyPath, false);
            result += this.SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultModel._nonEditable, false);
            return result;
        }
        
        /// <summary>
        /// Reads the four members in the same order as they are written, each through a seeded
        /// local that is copied back into the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<CreatureType> model) {
            fsResult result = fsResult.Success;
            CreatureType value = model._value;
            result += this.DeserializeMember<CreatureType>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += this.DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += this.DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += this.DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            return result;
        }
        
        /// <summary>
        /// Always returns a new Variable&lt;CreatureType&gt;; nothing from the data is read here.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Framework.Variable<CreatureType>();
        }
    }
    
    /// <summary>
    /// Handles Variable&lt;EnvironmentStateFaction&gt; from the EnvironmentalStates namespace, and
    /// is the last converter in this namespace. It uses the same four members and steps as the
    /// rest.
    /// </summary>
    public class NodeCanvas_Framework_Variable_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter : fsDirectConverter<NodeCanvas.Framework.Variable<Fentera.EnvironmentalStates.EnvironmentStateFaction>>, fsIAotConverter {
        
        private static NodeCanvas.Framework.Variable<Fentera.EnvironmentalStates.EnvironmentStateFaction> _defaultModel;
        
        public NodeCanvas_Framework_Variable_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter() {
        }
        
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        MemberName = "_value",
                        JsonName = "_value",
                        StorageType = "Defiant.EnvironmentalStates.EnvironmentStateFaction"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_propertyPath",
                        JsonName = "_propertyPath",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name",
                        JsonName = "_name",
                        StorageType = "string"},
                    new fsAotVersionInfo.Member() {
                        MemberName = "_nonEditable",
                        JsonName = "_nonEditable",
                        StorageType = "bool"}}};
        
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Lazily creates the default EnvironmentStateFaction variable and returns the same object
        /// on every later access.
        /// </summary>
        private static NodeCanvas.Framework.Variable<Fentera.EnvironmentalStates.EnvironmentStateFaction> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Framework.Variable<Fentera.EnvironmentalStates.EnvironmentStateFaction>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// "_value" is written as EnvironmentStateFaction with the true flag, and the three
        /// remaining members with false, like every other converter here.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.Variable<Fentera.EnvironmentalStates.EnvironmentStateFaction> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Framework.Variable<Fentera.EnvironmentalStates.EnvironmentStateFaction> defaultModel = NodeCanvas_Framework_Variable_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter.defaultModel;
            result += this.SerializeMember<Fentera.EnvironmentalStates.EnvironmentStateFaction>(serialized, null, "_value", model._value, defaultModel._value, true);
            result += this.SerializeMember<string>(serialized, null, "_propertyPath", model._propertyPath, defaultModel._propertyPath, false);
            result += this.SerializeMember<string>(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember<bool>(serialized, null, "_nonEditable", model._nonEditable, defaultModel._nonEditable, false);
            return result;
        }
        
        /// <summary>
        /// Each of the four members goes through a local seeded from the model, is read by ref, and
        /// is stored back. The results are summed and returned whether or not any member fails.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Framework.Variable<Fentera.EnvironmentalStates.EnvironmentStateFaction> model) {
            fsResult result = fsResult.Success;
            Fentera.EnvironmentalStates.EnvironmentStateFaction value = model._value;
            result += this.DeserializeMember<Fentera.EnvironmentalStates.EnvironmentStateFaction>(data, null, "_value", ref value);
            model._value = value;
            string propertyPath = model._propertyPath;
            result += this.DeserializeMember<string>(data, null, "_propertyPath", ref propertyPath);
            model._propertyPath = propertyPath;
            string name = model._name;
            result += this.DeserializeMember<string>(data, null, "_name", ref name);
            model._name = name;
            bool nonEditable = model._nonEditable;
            result += this.DeserializeMember<bool>(data, null, "_nonEditable", ref nonEditable);
            model._nonEditable = nonEditable;
            return result;
        }
        
        /// <summary>
        /// Returns a fresh Variable&lt;EnvironmentStateFaction&gt; from the parameterless
        /// constructor; the fsData and storageType arguments are unused.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Framework.Variable<Fentera.EnvironmentalStates.EnvironmentStateFaction>();
        }
    }
}
