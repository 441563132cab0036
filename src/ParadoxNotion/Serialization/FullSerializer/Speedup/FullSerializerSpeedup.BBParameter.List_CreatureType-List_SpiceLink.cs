/*
 * Converts blackboard parameters that hold lists of various element types to and from
 * FullSerializer data, with one hand-written converter class for each closed generic type. Every
 * class follows the same pattern. DoSerialize writes the "_value" and "_name" fields into the
 * output dictionary, passing each field of a lazily built static default instance alongside it.
 * DoDeserialize reads the same two keys back into the model it receives by reference, and
 * CreateInstance supplies the empty object to be filled. Through fsIAotConverter, each class also
 * exposes a fixed record of those two members, their JSON keys and storage type names. The classes
 * share no state with one another, because each static default instance belongs to its own class.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using Fentera;
using Fentera.EnvironmentalStates;
using static Equipment;
using UnityEngine;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {

    /// <summary>
    /// The generic argument given to fsDirectConverter fixes the model type, so the overrides below
    /// receive a typed BBParameter&lt;List&lt;CreatureType&gt;&gt; and need no casts.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_CreatureType___DirectConverter : fsDirectConverter<BBParameter<List<CreatureType>>>, fsIAotConverter {
        /// <summary>
        /// The record lists each member under its field name and its JSON key, and the two are
        /// identical here. The JSON keys also match the string literals used in DoSerialize and
        /// DoDeserialize, so renaming one means renaming the others. IsConstructorPublic agrees
        /// with CreateInstance, which calls the public parameterless constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<CreatureType>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through an
        /// fsIAotConverter reference and not through the class type itself.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        /// <summary>
        /// The field is static, so there is one default instance per converter class, shared by
        /// every instance of that class and every call. It stays null until the first serialization
        /// reads defaultModel.
        /// </summary>
        static BBParameter<List<CreatureType>> _defaultModel;
        static BBParameter<List<CreatureType>> defaultModel {
            get {
                // The instance is built on first read instead of at type load. After that the null
                // check fails and every later read returns the same object.
                if (_defaultModel == null) _defaultModel = new BBParameter<List<CreatureType>>();
                return _defaultModel;
            }
        }
        

        /// <summary>
        /// For each field, the model's value is paired with the default instance's value of the
        /// same field. The results of both calls are folded into one fsResult that is returned to
        /// the base converter.
        /// </summary>
        protected override fsResult DoSerialize(BBParameter<List<CreatureType>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		// The property is read once, so both member calls use the same default object.
    		var defaultInstance = defaultModel;
    		

            // "_value" goes before "_name". Both calls always run, because there is no early
            // return: a failure in the first call is added into result and does not skip the
            // second.
            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        /// <summary>
        /// The object passed in has its two fields overwritten in place. The method never assigns a
        /// new object to model, so the caller's reference stays the same.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<CreatureType>> model)
        {
            var result = fsResult.Success;

            {
                // t_value is initialized from the model, but the out argument must be assigned by
                // the callee before it returns. model._value therefore always takes whatever
                // DeserializeMember wrote, not the value it held before the call.
                var t_value = model._value;
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                // The same pattern applies to "_name". Its result is added to the result of
                // "_value", so both keys are attempted even if the first one fails.
                var t_name = model._name;
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        /// <summary>
        /// Neither data nor storageType is read. Every call returns a new instance with default
        /// field values, which DoDeserialize then fills.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<CreatureType>>(); 
        }
    }


    /// <summary>
    /// Identical to the CreatureType converter except for the element type of the list. Only the
    /// type arguments and the StorageType text differ.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_Defiant_EnvironmentalStates_EnvironmentStateFaction___DirectConverter : fsDirectConverter<BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateFaction>>>, fsIAotConverter {
        /// <summary>
        /// The StorageType entries are plain strings kept in the version record. None of the code
        /// in this class reads them back.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<Defiant.EnvironmentalStates.EnvironmentStateFaction>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        /// <summary>
        /// This default instance is separate from the one in the other classes, because a static
        /// field belongs to each closed class on its own.
        /// </summary>
        static BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateFaction>> _defaultModel;
        static BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateFaction>> defaultModel {
            get {
                if (_defaultModel == null) _defaultModel = new BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateFaction>>();
                return _defaultModel;
            }
        }
        

        /// <summary>
        /// Worked trace: for a model with _name "Zones" and a two-element list, SerializeMember is
        /// called first with key "_value", that list and defaultInstance._value. It is then called
        /// with key "_name", "Zones" and defaultInstance._name.
        /// </summary>
        protected override fsResult DoSerialize(BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateFaction>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		var defaultInstance = defaultModel;
    		

            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateFaction>> model)
        {
            var result = fsResult.Success;

            {
                // Each block is wrapped in braces so its temporaries stay local, which lets every
                // converter reuse the same t_value and t_name names without clashing.
                var t_value = model._value;
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                var t_name = model._name;
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        /// <summary>
        /// Each call returns a fresh object and never the cached defaultModel. Filling the returned
        /// object during deserialization therefore cannot change the reference values that
        /// DoSerialize compares against.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateFaction>>(); 
        }
    }


    /// <summary>
    /// Same two-member layout as the converters above, for lists of EnvironmentStateType.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_Defiant_EnvironmentalStates_EnvironmentStateType___DirectConverter : fsDirectConverter<BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateType>>>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<Defiant.EnvironmentalStates.EnvironmentStateType>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        static BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateType>> _defaultModel;
        static BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateType>> defaultModel {
            get {
                // Because of the null check, a default instance built here persists for the life
                // of the class. Anything that changes its fields would change the reference values
                // seen by every later serialization in this class.
                if (_defaultModel == null) _defaultModel = new BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateType>>();
                return _defaultModel;
            }
        }
        

        /// <summary>
        /// The dictionary is supplied by the caller and receives both keys through SerializeMember.
        /// This method adds nothing else to it and never reads it.
        /// </summary>
        protected override fsResult DoSerialize(BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateType>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		var defaultInstance = defaultModel;
    		

            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateType>> model)
        {
            var result = fsResult.Success;

            {
                var t_value = model._value;
                // The key string must match the "_value" JsonName in _versionInfo above and the
                // key written in DoSerialize, so that data written by one side can be read by the
                // other.
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                var t_name = model._name;
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        /// <summary>
        /// The returned object is typed as object to satisfy the base signature. Its runtime type
        /// is always BBParameter&lt;List&lt;EnvironmentStateType&gt;&gt;, whatever storageType is
        /// passed.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<Fentera.EnvironmentalStates.EnvironmentStateType>>(); 
        }
    }


    /// <summary>
    /// Converts BBParameter&lt;List&lt;Equipment.EquipmentType&gt;&gt; with the same pattern. The
    /// list element type is written fully qualified here.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_Equipment_EquipmentType___DirectConverter : fsDirectConverter<BBParameter<List<Equipment.EquipmentType>>>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<Equipment.EquipmentType>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        static BBParameter<List<Equipment.EquipmentType>> _defaultModel;
        static BBParameter<List<Equipment.EquipmentType>> defaultModel {
            get {
                if (_defaultModel == null) _defaultModel = new BBParameter<List<Equipment.EquipmentType>>();
                return _defaultModel;
            }
        }
        

        /// <summary>
        /// The result starts as Success and only changes through the values added by the two member
        /// calls, so the outcome depends entirely on SerializeMember.
        /// </summary>
        protected override fsResult DoSerialize(BBParameter<List<Equipment.EquipmentType>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		var defaultInstance = defaultModel;
    		

            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<Equipment.EquipmentType>> model)
        {
            var result = fsResult.Success;

            {
                var t_value = model._value;
                // If data has no "_value" entry, the field still receives whatever
                // DeserializeMember assigned to its out argument. The earlier value is not kept.
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                var t_name = model._name;
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        /// <summary>
        /// Paired with IsConstructorPublic = true in the version record, which describes this same
        /// parameterless construction.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<Equipment.EquipmentType>>(); 
        }
    }


    /// <summary>
    /// Handles lists of int, the one converter in this group whose element type is a built-in value
    /// type.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_int___DirectConverter : fsDirectConverter<BBParameter<List<int>>>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<int>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        static BBParameter<List<int>> _defaultModel;
        static BBParameter<List<int>> defaultModel {
            get {
                if (_defaultModel == null) _defaultModel = new BBParameter<List<int>>();
                return _defaultModel;
            }
        }
        

        /// <summary>
        /// Worked trace: with _name "Counts" and _value [3, 7], the first call receives ("_value",
        /// [3, 7], defaultInstance._value). The second receives ("_name", "Counts",
        /// defaultInstance._name). Both results are summed into result.
        /// </summary>
        protected override fsResult DoSerialize(BBParameter<List<int>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		var defaultInstance = defaultModel;
    		

            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<int>> model)
        {
            var result = fsResult.Success;

            {
                var t_value = model._value;
                // The list stored into model._value is the object that DeserializeMember assigned
                // to t_value, so the model holds that list directly.
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                var t_name = model._name;
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        /// <summary>
        /// The data argument is ignored, so the contents of the incoming JSON have no effect on
        /// which object is created.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<int>>(); 
        }
    }


    /// <summary>
    /// Converts blackboard parameters holding lists of Keyword, following the shared two-member
    /// pattern.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_Keyword___DirectConverter : fsDirectConverter<BBParameter<List<Keyword>>>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<Keyword>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        static BBParameter<List<Keyword>> _defaultModel;
        static BBParameter<List<Keyword>> defaultModel {
            get {
                if (_defaultModel == null) _defaultModel = new BBParameter<List<Keyword>>();
                return _defaultModel;
            }
        }
        

        /// <summary>
        /// Serialization only reads from model and defaultInstance. Neither object is modified
        /// here.
        /// </summary>
        protected override fsResult DoSerialize(BBParameter<List<Keyword>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		var defaultInstance = defaultModel;
    		

            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<Keyword>> model)
        {
            var result = fsResult.Success;

            {
                var t_value = model._value;
                // Deserialization runs in the same order as serialization, "_value" and then
                // "_name", but the two keys are looked up independently, so their order in data
                // does not matter to this method.
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                var t_name = model._name;
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<Keyword>>(); 
        }
    }


    /// <summary>
    /// Converter for BBParameter&lt;List&lt;MapLayoutSetLink&gt;&gt;. Its member record, default
    /// instance and three overrides mirror the classes above one for one.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_MapLayoutSetLink___DirectConverter : fsDirectConverter<BBParameter<List<MapLayoutSetLink>>>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<MapLayoutSetLink>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        static BBParameter<List<MapLayoutSetLink>> _defaultModel;
        static BBParameter<List<MapLayoutSetLink>> defaultModel {
            get {
                if (_defaultModel == null) _defaultModel = new BBParameter<List<MapLayoutSetLink>>();
                return _defaultModel;
            }
        }
        

        /// <summary>
        /// A model passed here is written through its two fields only. Any other state it carries
        /// is not part of the output produced by this converter.
        /// </summary>
        protected override fsResult DoSerialize(BBParameter<List<MapLayoutSetLink>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		var defaultInstance = defaultModel;
    		

            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<MapLayoutSetLink>> model)
        {
            var result = fsResult.Success;

            {
                var t_value = model._value;
                // The temporary is needed because a field is written through an out variable and
                // then copied back, instead of passing model._value as the out argument directly.
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                var t_name = model._name;
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<MapLayoutSetLink>>(); 
        }
    }


    /// <summary>
    /// Converter for BBParameter&lt;List&lt;MapLayoutSlot&gt;&gt;, with the same two members and
    /// keys.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_MapLayoutSlot___DirectConverter : fsDirectConverter<BBParameter<List<MapLayoutSlot>>>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<MapLayoutSlot>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        static BBParameter<List<MapLayoutSlot>> _defaultModel;
        static BBParameter<List<MapLayoutSlot>> defaultModel {
            get {
                if (_defaultModel == null) _defaultModel = new BBParameter<List<MapLayoutSlot>>();
                return _defaultModel;
            }
        }
        

        /// <summary>
        /// If more members are added to this type's serialized form, each one needs a
        /// SerializeMember call here, a matching block in DoDeserialize and an entry in
        /// _versionInfo, all using the same key.
        /// </summary>
        protected override fsResult DoSerialize(BBParameter<List<MapLayoutSlot>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		var defaultInstance = defaultModel;
    		

            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<MapLayoutSlot>> model)
        {
            var result = fsResult.Success;

            {
                var t_value = model._value;
                // A failure from this call is folded into result, but the field assignment below
                // still runs, so model._value is updated even when the call reports an error.
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                var t_name = model._name;
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<MapLayoutSlot>>(); 
        }
    }


    /// <summary>
    /// Converter for BBParameter&lt;List&lt;RuleChangeLink&gt;&gt;, following the shared pattern.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_RuleChangeLink___DirectConverter : fsDirectConverter<BBParameter<List<RuleChangeLink>>>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<RuleChangeLink>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        static BBParameter<List<RuleChangeLink>> _defaultModel;
        static BBParameter<List<RuleChangeLink>> defaultModel {
            get {
                if (_defaultModel == null) _defaultModel = new BBParameter<List<RuleChangeLink>>();
                return _defaultModel;
            }
        }
        

        protected override fsResult DoSerialize(BBParameter<List<RuleChangeLink>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		var defaultInstance = defaultModel;
    		

            // When the model's field holds the same values as the matching field of the default
            // instance, SerializeMember is still called with both values. The code here makes no
            // comparison of its own.
            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<RuleChangeLink>> model)
        {
            var result = fsResult.Success;

            {
                var t_value = model._value;
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                var t_name = model._name;
                // The "_name" value is stored into the model last, after "_value" has already been
                // assigned.
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<RuleChangeLink>>(); 
        }
    }


    /// <summary>
    /// Converter for BBParameter&lt;List&lt;Spice.Direction&gt;&gt;. The element type is named
    /// through its enclosing type Spice.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_Spice_Direction___DirectConverter : fsDirectConverter<BBParameter<List<Spice.Direction>>>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<Spice.Direction>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        static BBParameter<List<Spice.Direction>> _defaultModel;
        static BBParameter<List<Spice.Direction>> defaultModel {
            get {
                // The default instance is created with the public parameterless constructor, the
                // same one that CreateInstance uses, so both start from identical field values.
                if (_defaultModel == null) _defaultModel = new BBParameter<List<Spice.Direction>>();
                return _defaultModel;
            }
        }
        

        protected override fsResult DoSerialize(BBParameter<List<Spice.Direction>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		var defaultInstance = defaultModel;
    		

            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<Spice.Direction>> model)
        {
            var result = fsResult.Success;

            {
                var t_value = model._value;
                // The model is expected to be non-null on entry, because its field is read before
                // the call and written after it.
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                var t_name = model._name;
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        /// <summary>
        /// A new object on every call means two deserializations never share one parameter
        /// instance.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<Spice.Direction>>(); 
        }
    }


    /// <summary>
    /// Converter for BBParameter&lt;List&lt;SpiceLink&gt;&gt;, the last of the eleven classes, with
    /// the same structure as the others.
    /// </summary>
    public class NodeCanvas_Framework_BBParameter_System_Collections_Generic_List_SpiceLink___DirectConverter : fsDirectConverter<BBParameter<List<SpiceLink>>>, fsIAotConverter {
        /// <summary>
        /// The _versionInfo field is per instance, unlike the static default model. Each converter
        /// instance builds its own copy of this record when it is constructed.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "_value", JsonName = "_value", StorageType = "System.Collections.Generic.List<SpiceLink>" }, new fsAotVersionInfo.Member { MemberName = "_name", JsonName = "_name", StorageType = "string" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        static BBParameter<List<SpiceLink>> _defaultModel;
        static BBParameter<List<SpiceLink>> defaultModel {
            get {
                if (_defaultModel == null) _defaultModel = new BBParameter<List<SpiceLink>>();
                return _defaultModel;
            }
        }
        

        protected override fsResult DoSerialize(BBParameter<List<SpiceLink>> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
    		var defaultInstance = defaultModel;
    		

            // As in every class here, the value field is written before the name, and the fields
            // of the shared default instance are passed as the second value.
            result += SerializeMember(serialized, null, "_value", model._value, defaultInstance._value);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
        
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref BBParameter<List<SpiceLink>> model)
        {
            var result = fsResult.Success;

            {
                var t_value = model._value;
                // The deserialized list replaces the model's field in every case, even when it is
                // empty or null, because the assignment below is unconditional.
                result += DeserializeMember(data, null, "_value", out t_value);
                model._value = t_value;
            }
            {
                var t_name = model._name;
                result += DeserializeMember(data, null, "_name", out t_name);
                model._name = t_name;
            }

            return result;
        }
        
        /// <summary>
        /// Returns the object that the deserializer fills through DoDeserialize in this same class.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        { 
            return new BBParameter<List<SpiceLink>>(); 
        }
    }

}
