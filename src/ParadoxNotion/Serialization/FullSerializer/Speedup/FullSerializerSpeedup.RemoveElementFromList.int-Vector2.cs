/*
 * Converts RemoveElementFromList tasks for the element types int, Keyword, RuleChangeLink,
 * SpiceLink, string, StringLink and UnityEngine.Vector2 to and from a dictionary of fsData. There
 * is one converter class per element type, and every class has the same layout. Each class reads
 * and assigns the task's members directly instead of discovering them at run time. CreateInstance
 * supplies a fresh task, which DoDeserialize fills through its ref parameter. DoSerialize writes
 * members into the dictionary, passing the matching value from a lazily built default instance
 * with each one. DoSerialize writes four members and leaves out _node, while DoDeserialize reads
 * all five members listed in the _versionInfo table that fsIAotConverter exposes.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// The fsDirectConverter base binds this converter to exactly RemoveElementFromList&lt;int&gt;,
    /// so every other element type needs a class of its own, as the rest of this file shows.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_RemoveElementFromList_int__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.RemoveElementFromList<int>>, fsIAotConverter {
        /// <summary>
        /// Static, so one cached default is shared by every object of this converter class; it
        /// stays null until the defaultModel getter first runs.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.RemoveElementFromList<int> _defaultModel;
        /// <summary>
        /// Holds five entries in the order targetList, targetElement, _node, _isActive,
        /// overrideAgent, each with a JSON key equal to its member name and no override converter.
        /// StorageType is a plain string, so the compiler never checks it against the member's real
        /// type. IsConstructorPublic agrees with the public parameterless constructor that
        /// CreateInstance calls.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<int>>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<int>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null } } };

        /// <summary>
        /// Empty, because all per-object state comes from the _versionInfo initializer and the rest
        /// is in the static cache.
        /// </summary>
        public NodeCanvas_Tasks_Actions_RemoveElementFromList_int__DirectConverter() {

        }
        /// <summary>
        /// Implemented explicitly, so it can be reached only through an fsIAotConverter reference;
        /// every read returns the same table object held in _versionInfo.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        static private NodeCanvas.Tasks.Actions.RemoveElementFromList<int> defaultModel {
            get {
                // Builds the instance on the first read only; later reads return that same object,
                // so its member values stay fixed reference values for every DoSerialize call.
                if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.RemoveElementFromList<int>(); }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes targetList, targetElement, _isActive and overrideAgent into serialized under keys
        /// spelled like the members, and returns the combined result of those four writes.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.RemoveElementFromList<int> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult res = fsResult.Success;
            // Read once here, so all four SerializeMember calls get their default values from one
            // instance.
            NodeCanvas.Tasks.Actions.RemoveElementFromList<int> defaultInstance = defaultModel;
            // Arguments are the target dictionary, a null override converter type, the key, the
            // model's value and then the default's value. If this call fails, the next lines still
            // run, because nothing checks res between calls.
            res += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultInstance.targetList, false);
            res += this.SerializeMember(serialized, null, "targetElement", model.targetElement, defaultInstance.targetElement, false);
            // _node is skipped between targetElement and _isActive, although _versionInfo lists it
            // in that position.
            res += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            res += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            // res is Success merged with all four member results, so a single failed member makes
            // the returned result a failure while the other three members have still been written.
            return res;
        }

        /// <summary>
        /// Fills five members of model from data, one at a time in _versionInfo order, and returns
        /// every DeserializeMember result merged into one.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.RemoveElementFromList<int> model) {
            fsResult res = fsResult.Success;
            // The local starts as the model's current targetList, so if DeserializeMember leaves
            // it untouched, the assignment after the call writes back the same value.
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<int>> currenttargetList = model.targetList;
            res += this.DeserializeMember(data, null, "targetList", ref currenttargetList);
            // The ref argument points at the local and not at the member, so only this assignment
            // changes model.
            model.targetList = currenttargetList;
            NodeCanvas.Framework.BBParameter<int> currenttargetElement = model.targetElement;
            res += this.DeserializeMember(data, null, "targetElement", ref currenttargetElement);
            model.targetElement = currenttargetElement;
            // Uses the same local-and-write-back steps for _node, the one member here that
            // DoSerialize does not write.
            NodeCanvas.Framework.Node current_node = model._node;
            res += this.DeserializeMember(data, null, "_node", ref current_node);
            model._node = current_node;
            // bool is a value type, so the local is an independent copy until it is assigned back
            // on the next line but one.
            bool current_isActive = model._isActive;
            res += this.DeserializeMember(data, null, "_isActive", ref current_isActive);
            model._isActive = current_isActive;
            NodeCanvas.Framework.Task.TaskAgent currentoverrideAgent = model.overrideAgent;
            res += this.DeserializeMember(data, null, "overrideAgent", ref currentoverrideAgent);
            model.overrideAgent = currentoverrideAgent;
            // As in DoSerialize, a failure on one member does not stop the later ones from being
            // read, and it still shows in the returned result.
            return res;
        }

        /// <summary>
        /// Ignores both data and storageType and always returns a new task from the public
        /// parameterless constructor, so the stored data cannot pick a different type through this
        /// converter.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.RemoveElementFromList<int>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Mirrors the int converter for Keyword elements: the members, keys and order are unchanged,
    /// and only the type argument inside each BBParameter differs.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_RemoveElementFromList_Keyword__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.RemoveElementFromList<Keyword>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.RemoveElementFromList<Keyword> _defaultModel;
        /// <summary>
        /// These StorageType strings name Keyword where the int table names int; the five JSON keys
        /// are identical, so data from either converter uses the same key set.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<Keyword>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null } } };

        public NodeCanvas_Tasks_Actions_RemoveElementFromList_Keyword__DirectConverter() {

        }
        /// <summary>
        /// Returns this converter object's own table, which is built when the object is
        /// constructed.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        static private NodeCanvas.Tasks.Actions.RemoveElementFromList<Keyword> defaultModel {
            get {
                // This class keeps its own static _defaultModel, separate from the int
                // converter's, so each element type builds its own default task.
                if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.RemoveElementFromList<Keyword>(); }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.RemoveElementFromList<Keyword> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult res = fsResult.Success;
            // The Keyword default instance supplies the comparison values for all four members
            // written below.
            NodeCanvas.Tasks.Actions.RemoveElementFromList<Keyword> defaultInstance = defaultModel;
            res += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultInstance.targetList, false);
            res += this.SerializeMember(serialized, null, "targetElement", model.targetElement, defaultInstance.targetElement, false);
            res += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            res += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return res;
        }

        /// <summary>
        /// Reads the same five keys in the same order as the int version, each through a typed
        /// local.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.RemoveElementFromList<Keyword> model) {
            fsResult res = fsResult.Success;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>> currenttargetList = model.targetList;
            res += this.DeserializeMember(data, null, "targetList", ref currenttargetList);
            model.targetList = currenttargetList;
            // targetElement is BBParameter<Keyword> here, so the generic DeserializeMember call is
            // bound to that type.
            NodeCanvas.Framework.BBParameter<Keyword> currenttargetElement = model.targetElement;
            res += this.DeserializeMember(data, null, "targetElement", ref currenttargetElement);
            model.targetElement = currenttargetElement;
            NodeCanvas.Framework.Node current_node = model._node;
            res += this.DeserializeMember(data, null, "_node", ref current_node);
            model._node = current_node;
            bool current_isActive = model._isActive;
            res += this.DeserializeMember(data, null, "_isActive", ref current_isActive);
            model._isActive = current_isActive;
            NodeCanvas.Framework.Task.TaskAgent currentoverrideAgent = model.overrideAgent;
            res += this.DeserializeMember(data, null, "overrideAgent", ref currentoverrideAgent);
            model.overrideAgent = currentoverrideAgent;
            return res;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // Like the int converter, returns a fresh RemoveElementFromList<Keyword> whatever the
            // data holds.
            return new NodeCanvas.Tasks.Actions.RemoveElementFromList<Keyword>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// A third copy of the pattern, closed over RuleChangeLink.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_RemoveElementFromList_RuleChangeLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.RemoveElementFromList<RuleChangeLink>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.RemoveElementFromList<RuleChangeLink> _defaultModel;
        /// <summary>
        /// The storage types read BBParameter&lt;List&lt;RuleChangeLink&gt;&gt; and
        /// BBParameter&lt;RuleChangeLink&gt;; _node, _isActive and overrideAgent keep the same
        /// types as in every other table here.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<RuleChangeLink>>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<RuleChangeLink>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null } } };

        public NodeCanvas_Tasks_Actions_RemoveElementFromList_RuleChangeLink__DirectConverter() {

        }
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        static private NodeCanvas.Tasks.Actions.RemoveElementFromList<RuleChangeLink> defaultModel {
            get {
                // Runs the RemoveElementFromList<RuleChangeLink> constructor once; after that
                // every DoSerialize of this converter reuses the result.
                if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.RemoveElementFromList<RuleChangeLink>(); }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.RemoveElementFromList<RuleChangeLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult res = fsResult.Success;
            NodeCanvas.Tasks.Actions.RemoveElementFromList<RuleChangeLink> defaultInstance = defaultModel;
            // The key literals must stay equal to the JsonName values in _versionInfo, or written
            // keys and the recorded table would disagree.
            res += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultInstance.targetList, false);
            res += this.SerializeMember(serialized, null, "targetElement", model.targetElement, defaultInstance.targetElement, false);
            res += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            res += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return res;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.RemoveElementFromList<RuleChangeLink> model) {
            fsResult res = fsResult.Success;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<RuleChangeLink>> currenttargetList = model.targetList;
            // The result of reading targetList is merged into res before targetElement is tried.
            res += this.DeserializeMember(data, null, "targetList", ref currenttargetList);
            model.targetList = currenttargetList;
            NodeCanvas.Framework.BBParameter<RuleChangeLink> currenttargetElement = model.targetElement;
            res += this.DeserializeMember(data, null, "targetElement", ref currenttargetElement);
            model.targetElement = currenttargetElement;
            NodeCanvas.Framework.Node current_node = model._node;
            // _node is still read for this type, so the serialize and deserialize member sets
            // differ here exactly as in the other converters.
            res += this.DeserializeMember(data, null, "_node", ref current_node);
            model._node = current_node;
            bool current_isActive = model._isActive;
            res += this.DeserializeMember(data, null, "_isActive", ref current_isActive);
            model._isActive = current_isActive;
            NodeCanvas.Framework.Task.TaskAgent currentoverrideAgent = model.overrideAgent;
            res += this.DeserializeMember(data, null, "overrideAgent", ref currentoverrideAgent);
            model.overrideAgent = currentoverrideAgent;
            return res;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // Returns a new RuleChangeLink task on each call; nothing is cached, unlike
            // defaultModel.
            return new NodeCanvas.Tasks.Actions.RemoveElementFromList<RuleChangeLink>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Handles RemoveElementFromList&lt;SpiceLink&gt; with the same five-member table and the same
    /// four-written, five-read split.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_RemoveElementFromList_SpiceLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.RemoveElementFromList<SpiceLink>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.RemoveElementFromList<SpiceLink> _defaultModel;
        /// <summary>
        /// SpiceLink takes the place of the element type in the first two storage strings; the rest
        /// of the table is unchanged.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<SpiceLink>>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<SpiceLink>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null } } };

        public NodeCanvas_Tasks_Actions_RemoveElementFromList_SpiceLink__DirectConverter() {

        }
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        static private NodeCanvas.Tasks.Actions.RemoveElementFromList<SpiceLink> defaultModel {
            get {
                // Only the null check guards creation, so the first read creates the instance and
                // every later read returns it.
                if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.RemoveElementFromList<SpiceLink>(); }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.RemoveElementFromList<SpiceLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult res = fsResult.Success;
            NodeCanvas.Tasks.Actions.RemoveElementFromList<SpiceLink> defaultInstance = defaultModel;
            // Each of the four SerializeMember calls passes the model's member with the member of
            // the same name on the default instance.
            res += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultInstance.targetList, false);
            res += this.SerializeMember(serialized, null, "targetElement", model.targetElement, defaultInstance.targetElement, false);
            res += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            res += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return res;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.RemoveElementFromList<SpiceLink> model) {
            fsResult res = fsResult.Success;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<SpiceLink>> currenttargetList = model.targetList;
            // The local seeded from model.targetList is what DeserializeMember may replace, and
            // the line after copies it back.
            res += this.DeserializeMember(data, null, "targetList", ref currenttargetList);
            model.targetList = currenttargetList;
            NodeCanvas.Framework.BBParameter<SpiceLink> currenttargetElement = model.targetElement;
            res += this.DeserializeMember(data, null, "targetElement", ref currenttargetElement);
            model.targetElement = currenttargetElement;
            NodeCanvas.Framework.Node current_node = model._node;
            res += this.DeserializeMember(data, null, "_node", ref current_node);
            model._node = current_node;
            bool current_isActive = model._isActive;
            // The key must be exactly "_isActive", with its leading underscore, to match both the
            // member and the JSON name in the table.
            res += this.DeserializeMember(data, null, "_isActive", ref current_isActive);
            model._isActive = current_isActive;
            NodeCanvas.Framework.Task.TaskAgent currentoverrideAgent = model.overrideAgent;
            res += this.DeserializeMember(data, null, "overrideAgent", ref currentoverrideAgent);
            model.overrideAgent = currentoverrideAgent;
            return res;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // Builds the SpiceLink task without looking at data, so a null or empty fsData does
            // not affect what is returned.
            return new NodeCanvas.Tasks.Actions.RemoveElementFromList<SpiceLink>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for RemoveElementFromList&lt;string&gt;, where the element type is a reference
    /// type rather than a value type or one of the link types.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_RemoveElementFromList_string__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.RemoveElementFromList<string>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.RemoveElementFromList<string> _defaultModel;
        /// <summary>
        /// targetElement's storage type is BBParameter&lt;string&gt;, and targetList is
        /// BBParameter&lt;List&lt;string&gt;&gt;.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<string>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null } } };

        public NodeCanvas_Tasks_Actions_RemoveElementFromList_string__DirectConverter() {

        }
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        static private NodeCanvas.Tasks.Actions.RemoveElementFromList<string> defaultModel {
            get {
                // The cached default for the string variant, created the first time DoSerialize
                // reads defaultModel.
                if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.RemoveElementFromList<string>(); }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.RemoveElementFromList<string> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult res = fsResult.Success;
            NodeCanvas.Tasks.Actions.RemoveElementFromList<string> defaultInstance = defaultModel;
            res += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultInstance.targetList, false);
            // targetElement is passed as BBParameter<string> objects, from the model and from the
            // default.
            res += this.SerializeMember(serialized, null, "targetElement", model.targetElement, defaultInstance.targetElement, false);
            res += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            res += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return res;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.RemoveElementFromList<string> model) {
            fsResult res = fsResult.Success;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>> currenttargetList = model.targetList;
            res += this.DeserializeMember(data, null, "targetList", ref currenttargetList);
            model.targetList = currenttargetList;
            NodeCanvas.Framework.BBParameter<string> currenttargetElement = model.targetElement;
            // The BBParameter<string> local starts as the model's existing object and is written
            // back after the read.
            res += this.DeserializeMember(data, null, "targetElement", ref currenttargetElement);
            model.targetElement = currenttargetElement;
            NodeCanvas.Framework.Node current_node = model._node;
            res += this.DeserializeMember(data, null, "_node", ref current_node);
            model._node = current_node;
            bool current_isActive = model._isActive;
            res += this.DeserializeMember(data, null, "_isActive", ref current_isActive);
            model._isActive = current_isActive;
            NodeCanvas.Framework.Task.TaskAgent currentoverrideAgent = model.overrideAgent;
            // overrideAgent is read last, matching its position in _versionInfo.
            res += this.DeserializeMember(data, null, "overrideAgent", ref currentoverrideAgent);
            model.overrideAgent = currentoverrideAgent;
            return res;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // Always constructs a RemoveElementFromList<string>, matching the type argument of the
            // fsDirectConverter base.
            return new NodeCanvas.Tasks.Actions.RemoveElementFromList<string>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Same converter pattern, closed over StringLink.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_RemoveElementFromList_StringLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.RemoveElementFromList<StringLink>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.RemoveElementFromList<StringLink> _defaultModel;
        /// <summary>
        /// Only the StringLink element type separates this table from the string converter's table.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<StringLink>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null } } };

        public NodeCanvas_Tasks_Actions_RemoveElementFromList_StringLink__DirectConverter() {

        }
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        static private NodeCanvas.Tasks.Actions.RemoveElementFromList<StringLink> defaultModel {
            get {
                // A separate static cache from the string converter's, because these are two
                // distinct classes.
                if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.RemoveElementFromList<StringLink>(); }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.RemoveElementFromList<StringLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult res = fsResult.Success;
            NodeCanvas.Tasks.Actions.RemoveElementFromList<StringLink> defaultInstance = defaultModel;
            res += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultInstance.targetList, false);
            // targetElement is written under the key "targetElement", like the other member keys.
            res += this.SerializeMember(serialized, null, "targetElement", model.targetElement, defaultInstance.targetElement, false);
            res += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            res += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return res;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.RemoveElementFromList<StringLink> model) {
            fsResult res = fsResult.Success;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<StringLink>> currenttargetList = model.targetList;
            res += this.DeserializeMember(data, null, "targetList", ref currenttargetList);
            model.targetList = currenttargetList;
            NodeCanvas.Framework.BBParameter<StringLink> currenttargetElement = model.targetElement;
            // The local and the write-back keep the BBParameter<StringLink> assignment explicit.
            res += this.DeserializeMember(data, null, "targetElement", ref currenttargetElement);
            model.targetElement = currenttargetElement;
            NodeCanvas.Framework.Node current_node = model._node;
            res += this.DeserializeMember(data, null, "_node", ref current_node);
            model._node = current_node;
            bool current_isActive = model._isActive;
            res += this.DeserializeMember(data, null, "_isActive", ref current_isActive);
            model._isActive = current_isActive;
            NodeCanvas.Framework.Task.TaskAgent currentoverrideAgent = model.overrideAgent;
            // The overrideAgent result is the last one merged into res before it is returned.
            res += this.DeserializeMember(data, null, "overrideAgent", ref currentoverrideAgent);
            model.overrideAgent = currentoverrideAgent;
            return res;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // A fresh StringLink task is returned, with no dependence on data or storageType.
            return new NodeCanvas.Tasks.Actions.RemoveElementFromList<StringLink>();
        }
    }
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Handles RemoveElementFromList&lt;UnityEngine.Vector2&gt;, whose element type is a Unity
    /// struct.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_RemoveElementFromList_UnityEngine_Vector2__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector2>>, fsIAotConverter {
        private static NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector2> _defaultModel;
        /// <summary>
        /// Storage strings spell the element type fully qualified, as UnityEngine.Vector2, inside
        /// BBParameter and List.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool", OverrideConverterType = null }, new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null } } };

        public NodeCanvas_Tasks_Actions_RemoveElementFromList_UnityEngine_Vector2__DirectConverter() {

        }
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        static private NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector2> defaultModel {
            get {
                // The Vector2 default task is built once and shared by every object of this
                // converter class.
                if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector2>(); }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector2> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult res = fsResult.Success;
            NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector2> defaultInstance = defaultModel;
            res += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultInstance.targetList, false);
            // targetElement is a BBParameter<UnityEngine.Vector2>, and it is written next to the
            // default instance's own parameter.
            res += this.SerializeMember(serialized, null, "targetElement", model.targetElement, defaultInstance.targetElement, false);
            res += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            res += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);
            return res;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector2> model) {
            fsResult res = fsResult.Success;
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>> currenttargetList = model.targetList;
            res += this.DeserializeMember(data, null, "targetList", ref currenttargetList);
            model.targetList = currenttargetList;
            NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> currenttargetElement = model.targetElement;
            // Although Vector2 is a struct, the local here holds the BBParameter wrapper, so the
            // write-back reassigns that wrapper on the model.
            res += this.DeserializeMember(data, null, "targetElement", ref currenttargetElement);
            model.targetElement = currenttargetElement;
            NodeCanvas.Framework.Node current_node = model._node;
            res += this.DeserializeMember(data, null, "_node", ref current_node);
            model._node = current_node;
            bool current_isActive = model._isActive;
            res += this.DeserializeMember(data, null, "_isActive", ref current_isActive);
            model._isActive = current_isActive;
            NodeCanvas.Framework.Task.TaskAgent currentoverrideAgent = model.overrideAgent;
            res += this.DeserializeMember(data, null, "overrideAgent", ref currentoverrideAgent);
            model.overrideAgent = currentoverrideAgent;
            // Returns the five member results merged, so any failed member makes the whole result
            // a failure.
            return res;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            // Always returns a new RemoveElementFromList<UnityEngine.Vector2> from the public
            // parameterless constructor.
            return new NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector2>();
        }
    }
}
