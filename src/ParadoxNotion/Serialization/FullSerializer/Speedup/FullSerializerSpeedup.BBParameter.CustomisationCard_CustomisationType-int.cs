/*
 * Hand-written FullSerializer direct converters, twelve in all, each turning one closed
 * BBParameter type into a JSON object with two keys, "_value" and "_name", and reading it back
 * without reflection. Every converter follows the same path: CreateInstance makes an empty
 * parameter, DoDeserialize copies the two keys onto it, and DoSerialize writes both fields out
 * beside the matching fields of a lazily built static default model. Per-member outcomes are added
 * into one fsResult, so trouble with one key does not stop the other from being processed. Each
 * converter's fsAotVersionInfo lists the same two members and their storage types, describing the
 * shape it handles.
 */
using System;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over CustomisationCard.CustomisationType. The generic base gives
    /// DoSerialize, DoDeserialize and the ref model this closed type, which is why no casts appear
    /// anywhere below.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_CustomisationCard_CustomisationType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<CustomisationCard.CustomisationType>>, fsIAotConverter {
        /// <summary>
        /// Static, so one reference object is shared by every instance of this converter. It stays
        /// null until defaultModel is first read, and only that getter ever assigns it.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<CustomisationCard.CustomisationType> _defaultModel;
        /// <summary>
        /// Per-instance description of the serialized shape: two members, listed in the same order
        /// DoSerialize writes them, each JsonName equal to the dictionary key used below.
        /// IsConstructorPublic agrees with CreateInstance calling the public parameterless
        /// constructor. Renaming a key in the methods without changing it here, or the reverse,
        /// makes this description and the real JSON disagree.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "CustomisationCard.CustomisationType"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        /// <summary>
        /// Explicit interface implementation, so the version info can be read only through an
        /// fsIAotConverter reference and is not a public member of the converter itself.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Creates the reference parameter on the first read and returns that same object on every
        /// later read. Its fields hold whatever a parameterless BBParameter holds, and they are the
        /// comparison values DoSerialize passes along with the live values.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<CustomisationCard.CustomisationType> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_CustomisationCard_CustomisationType__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_CustomisationCard_CustomisationType__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<CustomisationCard.CustomisationType>();}
                return NodeCanvas_Framework_BBParameter_CustomisationCard_CustomisationType__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Fills the supplied dictionary for one parameter, writing _value first and then _name.
        /// Each SerializeMember call gets the live field and the matching field of the default
        /// model. The results are added onto a running fsResult that starts as Success.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<CustomisationCard.CustomisationType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // Read once per call, so both members compare against the same default object. The
            // very first serialization through this converter class is also what constructs that
            // object.
            var defaultInstance = NodeCanvas_Framework_BBParameter_CustomisationCard_CustomisationType__DirectConverter.defaultModel;
            result += this.SerializeMember<CustomisationCard.CustomisationType>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // No member stops the method early. If _value fails and _name succeeds, the sum still
            // carries the _value failure back to the caller.
            return result;
        }

        /// <summary>
        /// Restores both fields onto an existing model, reading _value and then _name. Each member
        /// goes through a local that starts as the model's current field and is passed by ref to
        /// DeserializeMember. The local is then stored back, so the field ends with whatever the
        /// local holds after the call.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<CustomisationCard.CustomisationType> model) {
            // Both member blocks below run whatever the outcome of the one before them. Their
            // results are summed here and returned together.
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<CustomisationCard.CustomisationType>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            return result;
        }




        /// <summary>
        /// Uses neither the JSON nor the requested storage type and returns a new empty parameter
        /// of this closed type every time. No data is read here; the two fields are set only by
        /// DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<CustomisationCard.CustomisationType>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Same two-key layout for BBParameter over EnvironmentStateCaravanType. The enum's full type
    /// name appears in every signature, so changing the target type means editing each occurrence
    /// together.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateCaravanType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateCaravanType>>, fsIAotConverter {
        /// <summary>
        /// Static cache for this converter's default parameter, separate from every other
        /// converter's cache because each class declares its own field.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateCaravanType> _defaultModel;
        /// <summary>
        /// The StorageType strings here are literal text and are not computed from the generic
        /// argument. Keep them consistent by hand whenever the target type or the member list
        /// changes.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "Defiant.EnvironmentalStates.EnvironmentStateCaravanType"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        /// <summary>
        /// Returns the per-instance object built in the field initializer, so two converter
        /// instances hand out two distinct but equal-valued descriptions.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Null-check-then-create getter: the first read allocates the default parameter, and every
        /// later read reuses it.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateCaravanType> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateCaravanType__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateCaravanType__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateCaravanType>();}
                return NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateCaravanType__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Writes the caravan-type value under "_value" and the parameter name under "_name", each
        /// alongside the default model's value for that same field.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateCaravanType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateCaravanType__DirectConverter.defaultModel;
            result += this.SerializeMember<Fentera.EnvironmentalStates.EnvironmentStateCaravanType>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // The combined result reflects both member writes, not just the last one.
            return result;
        }

        /// <summary>
        /// The temporary for each member starts as the model's own value, so the model keeps that
        /// value whenever DeserializeMember does not change the temporary.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateCaravanType> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<Fentera.EnvironmentalStates.EnvironmentStateCaravanType>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            return result;
        }




        /// <summary>
        /// The storageType argument is not checked; the returned object always has this converter's
        /// exact closed type.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateCaravanType>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over EnvironmentStateFaction, identical in structure to the other
    /// converters in this namespace apart from the type argument and the StorageType text.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction>>, fsIAotConverter {
        /// <summary>
        /// Holds the reference parameter once created; because it is static, the cost of building
        /// it is paid once per converter class, not once per serialization.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction> _defaultModel;
        /// <summary>
        /// Member order here mirrors the order of the SerializeMember and DeserializeMember calls:
        /// _value first, _name second.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "Defiant.EnvironmentalStates.EnvironmentStateFaction"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// The getter both builds and returns the cached default, so callers never see the null
        /// backing field.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction>();}
                return NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Both members come from the same model argument, and the default model is fetched before
        /// any member is written.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // Taken before the first SerializeMember call so the _value and _name comparisons use
            // one consistent reference.
            var defaultInstance = NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter.defaultModel;
            result += this.SerializeMember<Fentera.EnvironmentalStates.EnvironmentStateFaction>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            return result;
        }

        /// <summary>
        /// Fields are assigned back to the same model object passed by ref; the method never
        /// replaces the model reference itself.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<Fentera.EnvironmentalStates.EnvironmentStateFaction>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            return result;
        }




        /// <summary>
        /// Makes the empty object that deserialization then populates; nothing about the faction
        /// value is decided here.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over EnvironmentStateType, with the same two JSON keys as its
    /// siblings.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType>>, fsIAotConverter {
        /// <summary>
        /// Null until the first read of defaultModel; afterwards it keeps pointing at the same
        /// object for as long as the class stays loaded.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType> _defaultModel;
        /// <summary>
        /// Declares exactly two members; a field added to the serialize and deserialize methods
        /// would also need an entry here for this description to match.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "Defiant.EnvironmentalStates.EnvironmentStateType"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Returns the shared default parameter, creating it on first use with the public
        /// parameterless constructor.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateType__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateType__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType>();}
                return NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateType__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Produces a two-entry mapping from the model, "_value" then "_name", using the cached
        /// default as the comparison source for each.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_Defiant_EnvironmentalStates_EnvironmentStateType__DirectConverter.defaultModel;
            result += this.SerializeMember<Fentera.EnvironmentalStates.EnvironmentStateType>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // Returns the accumulated status of both writes; its starting value of Success means a
            // run with no member problems reports success.
            return result;
        }

        /// <summary>
        /// Reads "_value" and "_name" from the given dictionary by name, so the order of keys in
        /// the JSON has no effect on which field each value lands in.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<Fentera.EnvironmentalStates.EnvironmentStateType>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            // A combined result: failures from either member are reported together after both have
            // been attempted.
            return result;
        }




        /// <summary>
        /// Always a new instance; no cached or shared object is returned, so parameters created
        /// during deserialization never alias each other.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over DrawCardGenericTask.CARD_CATEGORY, a type nested inside a
    /// task class, which is why its name is qualified by that class.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CARD_CATEGORY__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CARD_CATEGORY>>, fsIAotConverter {
        /// <summary>
        /// Per-class static default, left untouched by serialization; DoSerialize only reads its
        /// fields.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CARD_CATEGORY> _defaultModel;
        /// <summary>
        /// StorageType names the nested type in dotted form, matching how the generic argument is
        /// written in the signatures below.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "DrawCardGenericTask.CARD_CATEGORY"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        /// <summary>
        /// Explicit fsIAotConverter member exposing the description stored in _versionInfo.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Lazily built reference parameter; repeated serializations of CARD_CATEGORY parameters
        /// all compare against this one object.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CARD_CATEGORY> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CARD_CATEGORY__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CARD_CATEGORY__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CARD_CATEGORY>();}
                return NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CARD_CATEGORY__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// The category value is written under "_value" and the name under "_name", each paired
        /// with the cached default's value for that field.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CARD_CATEGORY> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CARD_CATEGORY__DirectConverter.defaultModel;
            result += this.SerializeMember<DrawCardGenericTask.CARD_CATEGORY>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // Carries the outcome of both member writes back as one fsResult.
            return result;
        }

        /// <summary>
        /// Restores the category and the name onto the passed-in parameter, each through a
        /// temporary seeded from the parameter's current field.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CARD_CATEGORY> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<DrawCardGenericTask.CARD_CATEGORY>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            // Both members were processed before this return, whatever the first one's outcome.
            return result;
        }




        /// <summary>
        /// Returns a fresh CARD_CATEGORY parameter; the fsData argument is not read.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CARD_CATEGORY>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over DrawCardGenericTask.CONDITION_TYPE, the second nested type of
    /// the same task class handled in this namespace.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CONDITION_TYPE__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CONDITION_TYPE>>, fsIAotConverter {
        /// <summary>
        /// Separate static from the CARD_CATEGORY converter's cache, since each generic closing of
        /// BBParameter gets its own default object.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CONDITION_TYPE> _defaultModel;
        /// <summary>
        /// Describes the same two JSON names as every sibling converter, with this enum's dotted
        /// name as the storage type for _value.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "DrawCardGenericTask.CONDITION_TYPE"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        /// <summary>
        /// Exposes the per-instance version info only via the interface.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// First access creates the default CONDITION_TYPE parameter; later accesses return it
        /// unchanged.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CONDITION_TYPE> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CONDITION_TYPE__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CONDITION_TYPE__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CONDITION_TYPE>();}
                return NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CONDITION_TYPE__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Writes the condition value and the name, comparing each against the shared default's
        /// corresponding field.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CONDITION_TYPE> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CONDITION_TYPE__DirectConverter.defaultModel;
            result += this.SerializeMember<DrawCardGenericTask.CONDITION_TYPE>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // One combined result for both members.
            return result;
        }

        /// <summary>
        /// Pulls "_value" and "_name" out of the dictionary into temporaries, then assigns each
        /// back onto the model.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CONDITION_TYPE> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<DrawCardGenericTask.CONDITION_TYPE>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            // Status of both reads, summed.
            return result;
        }




        /// <summary>
        /// Builds an empty CONDITION_TYPE parameter for the deserializer to fill.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CONDITION_TYPE>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over EncounterDetailUI.EncounterDetailType, another type nested
    /// inside an owning class.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_EncounterDetailUI_EncounterDetailType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<EncounterDetailUI.EncounterDetailType>>, fsIAotConverter {
        /// <summary>
        /// Reference object for this closed type, shared across every converter instance and
        /// created on demand.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<EncounterDetailUI.EncounterDetailType> _defaultModel;
        /// <summary>
        /// Two-member description; JsonName and MemberName are the same text for each, so the JSON
        /// keys match the field names exactly.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "EncounterDetailUI.EncounterDetailType"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        /// <summary>
        /// Returns the description built when the converter was constructed.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Creates the default EncounterDetailType parameter once and reuses it afterwards.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<EncounterDetailUI.EncounterDetailType> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_EncounterDetailUI_EncounterDetailType__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_EncounterDetailUI_EncounterDetailType__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<EncounterDetailUI.EncounterDetailType>();}
                return NodeCanvas_Framework_BBParameter_EncounterDetailUI_EncounterDetailType__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Emits the detail-type value and the name, in that order, each beside the default model's
        /// field.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<EncounterDetailUI.EncounterDetailType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_EncounterDetailUI_EncounterDetailType__DirectConverter.defaultModel;
            result += this.SerializeMember<EncounterDetailUI.EncounterDetailType>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // The sum of both SerializeMember results.
            return result;
        }

        /// <summary>
        /// Fills the model's two fields from the dictionary, going through a local copy for each so
        /// the value can be passed by ref.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<EncounterDetailUI.EncounterDetailType> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<EncounterDetailUI.EncounterDetailType>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            // Returns the combined result of both reads after both have run.
            return result;
        }




        /// <summary>
        /// The parameter returned here starts empty; its fields are set only when DoDeserialize
        /// runs on it.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<EncounterDetailUI.EncounterDetailType>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over Equipment.EquipmentType, laid out like every other converter
    /// in this namespace.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_Equipment_EquipmentType__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<Equipment.EquipmentType>>, fsIAotConverter {
        /// <summary>
        /// Lazily created static default for this closed type.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<Equipment.EquipmentType> _defaultModel;
        /// <summary>
        /// Storage type for _value is the nested Equipment.EquipmentType; _name is always stored as
        /// string in every converter here.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "Equipment.EquipmentType"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        /// <summary>
        /// Interface-only access to this converter's version info.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Returns the cached default parameter, building it first if the cache is still null.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<Equipment.EquipmentType> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_Equipment_EquipmentType__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_Equipment_EquipmentType__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<Equipment.EquipmentType>();}
                return NodeCanvas_Framework_BBParameter_Equipment_EquipmentType__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Serializes the equipment type and the name, each compared against the cached default's
        /// field.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<Equipment.EquipmentType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_Equipment_EquipmentType__DirectConverter.defaultModel;
            result += this.SerializeMember<Equipment.EquipmentType>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // Both member outcomes, added together.
            return result;
        }

        /// <summary>
        /// Restores equipment type then name; each field gets back the value left in its temporary
        /// after DeserializeMember returns.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<Equipment.EquipmentType> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<Equipment.EquipmentType>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            // Result of both member reads.
            return result;
        }




        /// <summary>
        /// Empty EquipmentType parameter; neither argument influences what is created.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<Equipment.EquipmentType>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over float, the first of the two primitive-valued closings in this
    /// namespace; only the generic argument and StorageType differ from the enum converters.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_float__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<float>>, fsIAotConverter {
        /// <summary>
        /// Static default for float parameters, built on first use like the enum ones.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<float> _defaultModel;
        /// <summary>
        /// Here StorageType for _value is the C# keyword float rather than a qualified type name.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "float"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        /// <summary>
        /// Same explicit interface accessor as the other converters.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Lazily creates a BBParameter of float whose _value is whatever the parameterless
        /// constructor leaves there.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<float> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_float__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_float__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<float>();}
                return NodeCanvas_Framework_BBParameter_float__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Writes the float value and the name, with the cached default's fields as the comparison
        /// values.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<float> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_float__DirectConverter.defaultModel;
            result += this.SerializeMember<float>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // Summed member results.
            return result;
        }

        /// <summary>
        /// Reads the float and the name back through temporaries seeded with the model's current
        /// fields.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<float> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<float>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            // Combined outcome of both reads.
            return result;
        }




        /// <summary>
        /// A new float parameter with no data from the JSON applied.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<float>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over GetMapWallBetweenTask.SelectionMode, a nested type like the
    /// other task-owned enums.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_GetMapWallBetweenTask_SelectionMode__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.SelectionMode>>, fsIAotConverter {
        /// <summary>
        /// Static cache of the default SelectionMode parameter.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.SelectionMode> _defaultModel;
        /// <summary>
        /// Two members in writing order, matching the keys used by both serialize and deserialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "GetMapWallBetweenTask.SelectionMode"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        /// <summary>
        /// Returns this instance's _versionInfo through the interface.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Builds the default SelectionMode parameter on first read and reuses it on every later
        /// read.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.SelectionMode> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_GetMapWallBetweenTask_SelectionMode__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_GetMapWallBetweenTask_SelectionMode__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.SelectionMode>();}
                return NodeCanvas_Framework_BBParameter_GetMapWallBetweenTask_SelectionMode__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Writes selection mode then name, each alongside the default model's matching field.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.SelectionMode> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_GetMapWallBetweenTask_SelectionMode__DirectConverter.defaultModel;
            result += this.SerializeMember<GetMapWallBetweenTask.SelectionMode>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // Accumulated result of both writes.
            return result;
        }

        /// <summary>
        /// Restores selection mode and name onto the model through ref temporaries.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.SelectionMode> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<GetMapWallBetweenTask.SelectionMode>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            // Both reads reported together.
            return result;
        }




        /// <summary>
        /// Returns an empty SelectionMode parameter for the deserializer to fill.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.SelectionMode>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over Handedness, which is written without any qualifier and so is
    /// resolved by ordinary name lookup from this namespace.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_Handedness__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<Handedness>>, fsIAotConverter {
        /// <summary>
        /// Static default for Handedness parameters.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<Handedness> _defaultModel;
        /// <summary>
        /// StorageType is the bare name Handedness, the same text used as the generic argument.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "Handedness"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        /// <summary>
        /// Interface accessor for this converter's version info.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// Creates the default Handedness parameter on first access and returns the cached one
        /// afterwards.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<Handedness> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_Handedness__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_Handedness__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<Handedness>();}
                return NodeCanvas_Framework_BBParameter_Handedness__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// Serializes the handedness value and the name against the cached default's fields.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<Handedness> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_Handedness__DirectConverter.defaultModel;
            result += this.SerializeMember<Handedness>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // Combined result of both writes.
            return result;
        }

        /// <summary>
        /// Reads handedness and name back through temporaries and assigns both onto the model.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<Handedness> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<Handedness>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            // Status of both reads together.
            return result;
        }




        /// <summary>
        /// A new empty Handedness parameter; the JSON is not consulted here.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<Handedness>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for BBParameter over int, the second primitive closing and the last converter in
    /// this namespace.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_int__DirectConverter : fsDirectConverter<NodeCanvas.Framework.BBParameter<int>>, fsIAotConverter {
        /// <summary>
        /// Static default for int parameters, built lazily.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<int> _defaultModel;
        /// <summary>
        /// StorageType for _value is the keyword int; _name stays string as in every sibling.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "_value", JsonName = "_value", StorageType = "int"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}}};

        /// <summary>
        /// Exposes the int converter's version info through the interface only.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }

        /// <summary>
        /// First read constructs a BBParameter of int; every later read returns that same object.
        /// </summary>
        private static NodeCanvas.Framework.BBParameter<int> defaultModel {
            get {
                if (NodeCanvas_Framework_BBParameter_int__DirectConverter._defaultModel == null) {NodeCanvas_Framework_BBParameter_int__DirectConverter._defaultModel = new NodeCanvas.Framework.BBParameter<int>();}
                return NodeCanvas_Framework_BBParameter_int__DirectConverter._defaultModel;
            }
        }

        /// <summary>
        /// For a parameter holding 5 with a given name, this produces entries under "_value" and
        /// "_name", each written next to the default model's field for comparison.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Framework.BBParameter<int> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = NodeCanvas_Framework_BBParameter_int__DirectConverter.defaultModel;
            result += this.SerializeMember<int>(serialized, null,"_value", model._value, defaultInstance._value, false);
            result += this.SerializeMember<string>(serialized, null,"_name", model._name, defaultInstance._name, false);
            // Both member results summed into one.
            return result;
        }

        /// <summary>
        /// For data holding only "_value", t__name still starts as the model's current name, so
        /// whatever DeserializeMember leaves in it is written back to the model.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Framework.BBParameter<int> model) {
            var result = fsResult.Success;
            {var t__value = model._value; result += this.DeserializeMember<int>(data, null, "_value", ref t__value); model._value = t__value;}
            {var t__name = model._name; result += this.DeserializeMember<string>(data, null, "_name", ref t__name); model._name = t__name;}
            // Combined result of the int and name reads.
            return result;
        }




        /// <summary>
        /// New empty int parameter; both arguments are ignored.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Framework.BBParameter<int>();
        }
    }
}
