/*
 * Converts eight condition task types to and from keyed fsData, with one direct converter per type
 * that reads and writes each field by name. Each converter keeps one lazily built default
 * instance. DoSerialize passes that instance's fields alongside the model's. A version record
 * lists every member's C# name, JSON key and storage type text. CreateInstance builds the object
 * with its public constructor, and DoDeserialize then fills it. Both methods fold the per-member
 * results into one fsResult with += and carry on past a failing member. All eight share the
 * _invert, _node, _isActive and overrideAgent keys: DoSerialize writes every one but _node, while
 * DoDeserialize reads all four.
 */
#pragma warning disable 219

using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Maps ConditionTaskPlayerGender to the keys m_gender, _invert, _isActive and overrideAgent on
    /// write, and to those plus _node on read. Each key equals its field name, as the version
    /// record also states.
    /// </summary>
    public class ConditionTaskPlayerGender_DirectConverter : fsDirectConverter<ConditionTaskPlayerGender>, fsIAotConverter
    {
        /// <summary>
        /// Static, so one cached default is shared by every object of this converter class; it
        /// stays null until the defaultModel getter first runs.
        /// </summary>
        private static ConditionTaskPlayerGender _defaultModel = null;
        
        /// <summary>
        /// Feeds fsIAotConverter. IsConstructorPublic agrees with CreateInstance calling new
        /// directly. The five entries give each field's name, its JSON key and its storage type as
        /// text, in the same order DoDeserialize reads them.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[] 
                {
                    new fsAotVersionInfo.Member() { MemberName = "m_gender", JsonName = "m_gender", StorageType = "NodeCanvas.Framework.BBParameter<PlayerGender>" },                     new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },                     new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }                }
            };

        /// <summary>
        /// Explicit interface implementation, so VersionInfo is reachable only through an
        /// fsIAotConverter reference and not as a member of the converter class itself.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }
        

        /// <summary>
        /// Builds the default instance on first access and returns that same object on every later
        /// call. It is never reset, so any change to its fields would alter the defaults handed to
        /// all later DoSerialize calls.
        /// </summary>
        private static ConditionTaskPlayerGender defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskPlayerGender();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes the model into the serialized dictionary, one entry per key, and returns the
        /// merged result of every write.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskPlayerGender model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // Fetched once, so all four SerializeMember calls receive their defaults from one
            // object.
            var defaultInstance = defaultModel;

            // Each call pairs a key with the model's field and the same field of the default
            // instance. For a model built by the parameterless constructor, both sides start from
            // whatever that constructor sets. _node gets no call here.
            result += SerializeMember(serialized, null, "m_gender", model.m_gender, defaultInstance.m_gender);            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads each known key back into the model, one field at a time, in version-record order.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskPlayerGender model) {
            var result = fsResult.Success;

            // The temporary is seeded from the model, but it is passed as out. C# makes
            // DeserializeMember assign it before returning, so the value copied back comes from
            // that call and not from the seed.
            NodeCanvas.Framework.BBParameter<PlayerGender> t_m_gender = model.m_gender;
            result += DeserializeMember(data, null, "m_gender", out t_m_gender);
            // Each field is stored right after its own read. Because nothing returns early, a
            // failed key still lets every later key be read and assigned.
            model.m_gender = t_m_gender;            bool t_invert = model._invert;
            result += DeserializeMember(data, null, "_invert", out t_invert);
            // _node is read under its own key even though DoSerialize writes no entry for it.
            model._invert = t_invert;            NodeCanvas.Framework.Node t_node = model._node;
            result += DeserializeMember(data, null, "_node", out t_node);
            model._node = t_node;            bool t_isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t_isActive);
            model._isActive = t_isActive;            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            // The result is fsResult.Success merged through + with each of the five member
            // results, so every message from every key is collected in one value.
            return result;
        }

        /// <summary>
        /// Ignores both the data and storageType and returns a fresh object from the public
        /// constructor. DoDeserialize then overwrites its fields from the dictionary.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskPlayerGender();
        }
    }

    /// <summary>
    /// Same layout as the gender converter, with two boolean blackboard parameters, m_checkProfile
    /// and m_checkBowl, in place of m_gender. Both are handled before the shared task keys.
    /// </summary>
    public class ConditionTaskPlayerHasToken_DirectConverter : fsDirectConverter<ConditionTaskPlayerHasToken>, fsIAotConverter
    {
        /// <summary>
        /// Lazily filled cache for the default ConditionTaskPlayerHasToken, shared across converter
        /// objects.
        /// </summary>
        private static ConditionTaskPlayerHasToken _defaultModel = null;
        
        /// <summary>
        /// Six entries: the two BBParameter&lt;bool&gt; fields first, then the four task fields
        /// common to all eight converters.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[] 
                {
                    new fsAotVersionInfo.Member() { MemberName = "m_checkProfile", JsonName = "m_checkProfile", StorageType = "NodeCanvas.Framework.BBParameter<bool>" },                     new fsAotVersionInfo.Member() { MemberName = "m_checkBowl", JsonName = "m_checkBowl", StorageType = "NodeCanvas.Framework.BBParameter<bool>" },                     new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },                     new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }
        

        /// <summary>
        /// Creates the default on first use. Later calls return the cached object, so the
        /// constructor runs once per process for this type.
        /// </summary>
        private static ConditionTaskPlayerHasToken defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskPlayerHasToken();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Five keys are written; the six-entry record and DoDeserialize also cover _node.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskPlayerHasToken model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            var defaultInstance = defaultModel;

            // Both flags get their own call with their own default. For example, a model whose two
            // flags hold the same parameters as the default instance still produces two calls; no
            // comparison is made at this level.
            result += SerializeMember(serialized, null, "m_checkProfile", model.m_checkProfile, defaultInstance.m_checkProfile);            result += SerializeMember(serialized, null, "m_checkBowl", model.m_checkBowl, defaultInstance.m_checkBowl);            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);
            return result;
        }

        /// <summary>
        /// Restores the two flag parameters and then the shared fields, assigning each one to the
        /// model as soon as it is read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskPlayerHasToken model) {
            var result = fsResult.Success;

            // System.Boolean here and the shorthand bool in the version record name the same type.
            NodeCanvas.Framework.BBParameter<System.Boolean> t_m_checkProfile = model.m_checkProfile;
            result += DeserializeMember(data, null, "m_checkProfile", out t_m_checkProfile);
            model.m_checkProfile = t_m_checkProfile;            NodeCanvas.Framework.BBParameter<System.Boolean> t_m_checkBowl = model.m_checkBowl;
            result += DeserializeMember(data, null, "m_checkBowl", out t_m_checkBowl);
            model.m_checkBowl = t_m_checkBowl;            bool t_invert = model._invert;
            result += DeserializeMember(data, null, "_invert", out t_invert);
            model._invert = t_invert;            NodeCanvas.Framework.Node t_node = model._node;
            result += DeserializeMember(data, null, "_node", out t_node);
            model._node = t_node;            bool t_isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t_isActive);
            model._isActive = t_isActive;            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }

        /// <summary>
        /// Returns a new ConditionTaskPlayerHasToken regardless of the incoming data; field values
        /// arrive later through DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskPlayerHasToken();
        }
    }

    /// <summary>
    /// Converts ConditionTaskPlayerStatModDiffFloat. Its m_checkType is an enum nested in the task
    /// type, and its m_value is a BBParameter&lt;float&gt;. The Int and ModifiableFloat converters
    /// that follow differ from this one only in those two types.
    /// </summary>
    public class ConditionTaskPlayerStatModDiffFloat_DirectConverter : fsDirectConverter<ConditionTaskPlayerStatModDiffFloat>, fsIAotConverter
    {
        /// <summary>
        /// Default-instance cache, null until defaultModel first builds it.
        /// </summary>
        private static ConditionTaskPlayerStatModDiffFloat _defaultModel = null;
        
        /// <summary>
        /// The StorageType for m_checkType is spelled as the nested name
        /// ConditionTaskPlayerStatModDiffFloat.CheckType, so it only matches while that enum keeps
        /// its name and nesting.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[] 
                {
                    new fsAotVersionInfo.Member() { MemberName = "m_checkType", JsonName = "m_checkType", StorageType = "ConditionTaskPlayerStatModDiffFloat.CheckType" },                     new fsAotVersionInfo.Member() { MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<float>" },                     new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },                     new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }
        

        /// <summary>
        /// Lazy getter; the same default object backs every serialization done by this converter
        /// class.
        /// </summary>
        private static ConditionTaskPlayerStatModDiffFloat defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskPlayerStatModDiffFloat();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes the enum, then the float parameter, then the three shared keys, each alongside
        /// the default instance's value.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskPlayerStatModDiffFloat model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_checkType", model.m_checkType, defaultInstance.m_checkType);            result += SerializeMember(serialized, null, "m_value", model.m_value, defaultInstance.m_value);            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads the six keys into the model in the same order as the version record.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskPlayerStatModDiffFloat model) {
            var result = fsResult.Success;

            // The temporary's type is the nested enum itself, so this converter compiles only
            // while ConditionTaskPlayerStatModDiffFloat.CheckType exists.
            ConditionTaskPlayerStatModDiffFloat.CheckType t_m_checkType = model.m_checkType;
            result += DeserializeMember(data, null, "m_checkType", out t_m_checkType);
            // System.Single here is the float listed for m_value in the version record.
            model.m_checkType = t_m_checkType;            NodeCanvas.Framework.BBParameter<System.Single> t_m_value = model.m_value;
            result += DeserializeMember(data, null, "m_value", out t_m_value);
            model.m_value = t_m_value;            bool t_invert = model._invert;
            result += DeserializeMember(data, null, "_invert", out t_invert);
            model._invert = t_invert;            NodeCanvas.Framework.Node t_node = model._node;
            result += DeserializeMember(data, null, "_node", out t_node);
            model._node = t_node;            bool t_isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t_isActive);
            model._isActive = t_isActive;            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }

        /// <summary>
        /// Builds the object before deserialization, using the public constructor declared by
        /// IsConstructorPublic.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskPlayerStatModDiffFloat();
        }
    }

    /// <summary>
    /// Mirrors the float variant. Its only differences are the enum type
    /// ConditionTaskPlayerStatModDiffInt.CheckType and an integer blackboard parameter for m_value.
    /// </summary>
    public class ConditionTaskPlayerStatModDiffInt_DirectConverter : fsDirectConverter<ConditionTaskPlayerStatModDiffInt>, fsIAotConverter
    {
        private static ConditionTaskPlayerStatModDiffInt _defaultModel = null;
        
        /// <summary>
        /// Record entries match the float converter's except for the enum's owner type and int as
        /// m_value's storage type.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[] 
                {
                    new fsAotVersionInfo.Member() { MemberName = "m_checkType", JsonName = "m_checkType", StorageType = "ConditionTaskPlayerStatModDiffInt.CheckType" },                     new fsAotVersionInfo.Member() { MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<int>" },                     new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },                     new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }
        

        /// <summary>
        /// Builds the default ConditionTaskPlayerStatModDiffInt once and then reuses it.
        /// </summary>
        private static ConditionTaskPlayerStatModDiffInt defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskPlayerStatModDiffInt();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// The two type-specific fields come first, then _invert, _isActive and overrideAgent;
        /// _node is left out of the output.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskPlayerStatModDiffInt model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_checkType", model.m_checkType, defaultInstance.m_checkType);            result += SerializeMember(serialized, null, "m_value", model.m_value, defaultInstance.m_value);            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);
            return result;
        }

        /// <summary>
        /// Sequential read-and-assign for all six keys; failures are merged into the result rather
        /// than stopping the loop of reads.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskPlayerStatModDiffInt model) {
            var result = fsResult.Success;

            ConditionTaskPlayerStatModDiffInt.CheckType t_m_checkType = model.m_checkType;
            result += DeserializeMember(data, null, "m_checkType", out t_m_checkType);
            // System.Int32 is the int named in the record for m_value.
            model.m_checkType = t_m_checkType;            NodeCanvas.Framework.BBParameter<System.Int32> t_m_value = model.m_value;
            result += DeserializeMember(data, null, "m_value", out t_m_value);
            model.m_value = t_m_value;            bool t_invert = model._invert;
            result += DeserializeMember(data, null, "_invert", out t_invert);
            model._invert = t_invert;            NodeCanvas.Framework.Node t_node = model._node;
            result += DeserializeMember(data, null, "_node", out t_node);
            model._node = t_node;            bool t_isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t_isActive);
            model._isActive = t_isActive;            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }

        /// <summary>
        /// New instance with constructor defaults, filled afterwards by DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskPlayerStatModDiffInt();
        }
    }

    /// <summary>
    /// Same shape as the float diff converter, but bound to
    /// ConditionTaskPlayerStatModDiffModifiableFloat and its own nested CheckType. m_value is again
    /// a BBParameter&lt;float&gt;.
    /// </summary>
    public class ConditionTaskPlayerStatModDiffModifiableFloat_DirectConverter : fsDirectConverter<ConditionTaskPlayerStatModDiffModifiableFloat>, fsIAotConverter
    {
        private static ConditionTaskPlayerStatModDiffModifiableFloat _defaultModel = null;
        
        /// <summary>
        /// Its m_checkType storage name points at this type's own CheckType, not at the plain float
        /// variant's enum.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[] 
                {
                    new fsAotVersionInfo.Member() { MemberName = "m_checkType", JsonName = "m_checkType", StorageType = "ConditionTaskPlayerStatModDiffModifiableFloat.CheckType" },                     new fsAotVersionInfo.Member() { MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<float>" },                     new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },                     new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }
        

        /// <summary>
        /// Single shared default, created on first request.
        /// </summary>
        private static ConditionTaskPlayerStatModDiffModifiableFloat defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskPlayerStatModDiffModifiableFloat();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Write order matches the other diff converters: enum, value, then the shared flags and
        /// agent.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskPlayerStatModDiffModifiableFloat model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_checkType", model.m_checkType, defaultInstance.m_checkType);            result += SerializeMember(serialized, null, "m_value", model.m_value, defaultInstance.m_value);            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);
            return result;
        }

        /// <summary>
        /// Restores m_checkType and m_value before the shared keys, writing each one straight back
        /// into the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskPlayerStatModDiffModifiableFloat model) {
            var result = fsResult.Success;

            // Declared with this task's own nested CheckType; the values of the other two diff
            // converters' enums are different types and would not assign here.
            ConditionTaskPlayerStatModDiffModifiableFloat.CheckType t_m_checkType = model.m_checkType;
            result += DeserializeMember(data, null, "m_checkType", out t_m_checkType);
            model.m_checkType = t_m_checkType;            NodeCanvas.Framework.BBParameter<System.Single> t_m_value = model.m_value;
            result += DeserializeMember(data, null, "m_value", out t_m_value);
            model.m_value = t_m_value;            bool t_invert = model._invert;
            result += DeserializeMember(data, null, "_invert", out t_invert);
            model._invert = t_invert;            NodeCanvas.Framework.Node t_node = model._node;
            result += DeserializeMember(data, null, "_node", out t_node);
            model._node = t_node;            bool t_isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t_isActive);
            model._isActive = t_isActive;            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }

        /// <summary>
        /// Parameterless construction; the data argument plays no part in picking the instance.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskPlayerStatModDiffModifiableFloat();
        }
    }

    /// <summary>
    /// Converts ConditionTaskPlayerStatModSource. Its one extra field, m_condition, holds another
    /// ConditionTask, so the value under that key is itself a condition task passed to
    /// SerializeMember like any other field.
    /// </summary>
    public class ConditionTaskPlayerStatModSource_DirectConverter : fsDirectConverter<ConditionTaskPlayerStatModSource>, fsIAotConverter
    {
        private static ConditionTaskPlayerStatModSource _defaultModel = null;
        
        /// <summary>
        /// m_condition is recorded with the base type NodeCanvas.Framework.ConditionTask as its
        /// storage type.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[] 
                {
                    new fsAotVersionInfo.Member() { MemberName = "m_condition", JsonName = "m_condition", StorageType = "NodeCanvas.Framework.ConditionTask" },                     new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },                     new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }
        

        /// <summary>
        /// Lazily built default; its m_condition is whatever the task's constructor leaves there.
        /// </summary>
        private static ConditionTaskPlayerStatModSource defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskPlayerStatModSource();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes the nested condition first, then the three shared keys.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskPlayerStatModSource model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            var defaultInstance = defaultModel;

            // The nested task and the default instance's nested task are both handed over. The
            // default's is whatever its constructor set, and it is passed as it stands.
            result += SerializeMember(serialized, null, "m_condition", model.m_condition, defaultInstance.m_condition);            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads the nested condition first, then the shared task fields, assigning each to the
        /// model as it goes.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskPlayerStatModSource model) {
            var result = fsResult.Success;

            // Declared as the base ConditionTask, so whichever concrete task DeserializeMember
            // produces from the data can be stored in m_condition.
            NodeCanvas.Framework.ConditionTask t_m_condition = model.m_condition;
            result += DeserializeMember(data, null, "m_condition", out t_m_condition);
            model.m_condition = t_m_condition;            bool t_invert = model._invert;
            result += DeserializeMember(data, null, "_invert", out t_invert);
            model._invert = t_invert;            NodeCanvas.Framework.Node t_node = model._node;
            result += DeserializeMember(data, null, "_node", out t_node);
            model._node = t_node;            bool t_isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t_isActive);
            model._isActive = t_isActive;            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }

        /// <summary>
        /// Fresh ConditionTaskPlayerStatModSource whose nested condition is replaced when
        /// m_condition is read.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskPlayerStatModSource();
        }
    }

    /// <summary>
    /// Converts ConditionTaskPlayerStatModSourceScoreCategory, whose single extra field
    /// m_scoreCategory is a blackboard parameter over ScoreCategoryEnum.
    /// </summary>
    public class ConditionTaskPlayerStatModSourceScoreCategory_DirectConverter : fsDirectConverter<ConditionTaskPlayerStatModSourceScoreCategory>, fsIAotConverter
    {
        private static ConditionTaskPlayerStatModSourceScoreCategory _defaultModel = null;
        
        /// <summary>
        /// Five entries: the enum parameter, then the four shared task fields.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[] 
                {
                    new fsAotVersionInfo.Member() { MemberName = "m_scoreCategory", JsonName = "m_scoreCategory", StorageType = "NodeCanvas.Framework.BBParameter<ScoreCategoryEnum>" },                     new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },                     new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }
        

        /// <summary>
        /// Cached default, created once and returned on every later call.
        /// </summary>
        private static ConditionTaskPlayerStatModSourceScoreCategory defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskPlayerStatModSourceScoreCategory();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Emits m_scoreCategory followed by _invert, _isActive and overrideAgent.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskPlayerStatModSourceScoreCategory model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_scoreCategory", model.m_scoreCategory, defaultInstance.m_scoreCategory);            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads m_scoreCategory and the shared keys back in record order.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskPlayerStatModSourceScoreCategory model) {
            var result = fsResult.Success;

            // Seeded from the model for the out argument; the value kept is whatever
            // DeserializeMember assigns.
            NodeCanvas.Framework.BBParameter<ScoreCategoryEnum> t_m_scoreCategory = model.m_scoreCategory;
            result += DeserializeMember(data, null, "m_scoreCategory", out t_m_scoreCategory);
            model.m_scoreCategory = t_m_scoreCategory;            bool t_invert = model._invert;
            result += DeserializeMember(data, null, "_invert", out t_invert);
            model._invert = t_invert;            NodeCanvas.Framework.Node t_node = model._node;
            result += DeserializeMember(data, null, "_node", out t_node);
            model._node = t_node;            bool t_isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t_isActive);
            model._isActive = t_isActive;            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            return result;
        }

        /// <summary>
        /// New instance from the public constructor, ready for DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskPlayerStatModSourceScoreCategory();
        }
    }

    /// <summary>
    /// Converts ConditionTaskRingOfPrecaution, which has no fields of its own in this converter.
    /// Its record has four entries, DoSerialize writes three keys and DoDeserialize reads four.
    /// </summary>
    public class ConditionTaskRingOfPrecaution_DirectConverter : fsDirectConverter<ConditionTaskRingOfPrecaution>, fsIAotConverter
    {
        private static ConditionTaskRingOfPrecaution _defaultModel = null;
        
        /// <summary>
        /// Only the four shared task members appear. A new field on the task would need an entry
        /// here and calls in both methods before this converter carried it.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
            {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[] 
                {
                     new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },                     new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },                     new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }                }
            };

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }
        

        /// <summary>
        /// Default instance, built on first access and reused after that.
        /// </summary>
        private static ConditionTaskRingOfPrecaution defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskRingOfPrecaution();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes only the shared flags and the agent override, each paired with the default
        /// instance's value.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskRingOfPrecaution model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            var defaultInstance = defaultModel;

                        // Three calls: _invert, _isActive and overrideAgent.
                        result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads the four shared keys into the model, in the record's order.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskRingOfPrecaution model) {
            var result = fsResult.Success;

                        // The first local is the _invert flag, because this type has no fields of
                        // its own to read first.
                        bool t_invert = model._invert;
            result += DeserializeMember(data, null, "_invert", out t_invert);
            model._invert = t_invert;            NodeCanvas.Framework.Node t_node = model._node;
            result += DeserializeMember(data, null, "_node", out t_node);
            model._node = t_node;            bool t_isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t_isActive);
            model._isActive = t_isActive;            NodeCanvas.Framework.Task.TaskAgent t_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            // Merged result of four reads, starting from fsResult.Success.
            return result;
        }

        /// <summary>
        /// Always a new ConditionTaskRingOfPrecaution; storageType and data are unused.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskRingOfPrecaution();
        }
    }


}
