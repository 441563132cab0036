/*
 * Converts NodeCanvas SetVariable<T> actions to and from a dictionary of fsData for seven value
 * types: EnvironmentStateType, EquipmentType, int, Keyword, MapLayoutDefinitionLink,
 * MapLayoutSetLink and MapLayoutSlot, with one fsDirectConverter subclass per type. Every class
 * has the same shape: CreateInstance supplies a fresh action, DoDeserialize fills it from the
 * dictionary, and DoSerialize writes members back out, pairing each with the matching member of a
 * lazily built static default instance. Each member call adds its fsResult to a running total, so
 * every member is attempted before the combined result is returned. Each class also exposes a
 * fixed five-member description through fsIAotConverter.
 */
using System;
using NodeCanvas.Tasks.Actions;
using Fentera.EnvironmentalStates;
using System.Collections.Generic;
using static Equipment;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Speedup;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Converter for SetVariable&lt;EnvironmentStateType&gt;. The string literals passed to
    /// SerializeMember and DeserializeMember are the JSON keys, so changing one means data written
    /// under the old key is no longer matched for that member, even though the C# member access
    /// still compiles.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_Fentera_EnvironmentalStates_EnvironmentStateType__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<EnvironmentStateType>>, fsIAotConverter {
        /// <summary>
        /// Backing store for defaultModel. It is static, so one instance is shared by every object
        /// of this converter class, and it stays null until defaultModel is first read.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<EnvironmentStateType> _defaultModel;
        /// <summary>
        /// Describes the five members for fsIAotConverter users. Each MemberName equals its
        /// JsonName, StorageType is the member's type written as text, and IsConstructorPublic
        /// matches the public parameterless constructor below. The list includes _node, which
        /// DoDeserialize reads; DoSerialize writes only the other four.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }, IsConstructorPublic = true };
        /// <summary>
        /// Takes no arguments and has an empty body; _versionInfo is already set by its field
        /// initializer before this body runs.
        /// </summary>
        public NodeCanvas_Tasks_Actions_SetVariable_Fentera_EnvironmentalStates_EnvironmentStateType__DirectConverter() {
        }
        /// <summary>
        /// Explicit interface implementation, so VersionInfo is reachable only through an
        /// fsIAotConverter reference. It returns the same per-object instance on every call, so a
        /// caller that changes its contents changes them for this converter object.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        /// <summary>
        /// Lazily built reference instance whose members are passed to SerializeMember as the
        /// default beside each live value. It comes from the same parameterless constructor that
        /// CreateInstance uses, so its values are what a freshly created action holds. Because it
        /// is static and shared, changing any of its members would change the defaults used by
        /// every later DoSerialize of this class.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<EnvironmentStateType> defaultModel {
            get {
                // Plain null check then assignment, with no lock; the first read that finds null
                // builds the instance and later reads reuse it.
                if (NodeCanvas_Tasks_Actions_SetVariable_Fentera_EnvironmentalStates_EnvironmentStateType__DirectConverter._defaultModel == null) {
                    NodeCanvas_Tasks_Actions_SetVariable_Fentera_EnvironmentalStates_EnvironmentStateType__DirectConverter._defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<EnvironmentStateType>();
                }
                return NodeCanvas_Tasks_Actions_SetVariable_Fentera_EnvironmentalStates_EnvironmentStateType__DirectConverter._defaultModel;
            }
        }
        /// <summary>
        /// Fills serialized with four entries keyed valueA, valueB, _isActive and overrideAgent.
        /// Each SerializeMember call receives the model's value, the default instance's value for
        /// the same member and a false flag, and its result is merged into the total, so a failure
        /// on one member does not stop the later calls.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<EnvironmentStateType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            // Starts from success so the merged total turns into a failure only if some member
            // call reports one.
            fsResult fsResult = fsResult.Success;
            // Read once and reused for all four members; on the first DoSerialize of this class
            // this read builds the default instance.
            NodeCanvas.Tasks.Actions.SetVariable<EnvironmentStateType> setVariable = NodeCanvas_Tasks_Actions_SetVariable_Fentera_EnvironmentalStates_EnvironmentStateType__DirectConverter.defaultModel;
            // valueA and valueB are handed over as whole BBParameter<EnvironmentStateType>
            // objects; this method does not look inside them.
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<EnvironmentStateType>>(serialized, null, "valueA", model.valueA, setVariable.valueA, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<EnvironmentStateType>>(serialized, null, "valueB", model.valueB, setVariable.valueB, false);
            // _isActive is a plain bool, paired with the default instance's flag in the same way
            // as the object members.
            fsResult += base.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, setVariable._isActive, false);
            // overrideAgent has the type TaskAgent nested in NodeCanvas.Framework.Task; like the
            // parameters it is passed whole, with the default instance's overrideAgent beside it.
            fsResult += base.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, setVariable.overrideAgent, false);
            // Returns the merged result; for example, if valueA fails and the other three succeed,
            // the caller gets a failure that still carries valueA's messages.
            return fsResult;
        }
        /// <summary>
        /// Reads five keys into the action passed by ref, normally the object CreateInstance has
        /// just built. Each block copies the current member into a local, lets DeserializeMember
        /// update it through ref, and assigns it back, a pattern that works whether the member is a
        /// field or a property. Whatever the base leaves in the local is stored, so a member it
        /// does not touch keeps its constructed value.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<EnvironmentStateType> model) {
            // Running total; every block adds to it, so a missing or bad key for one member does
            // not skip the members after it.
            fsResult fsResult = fsResult.Success;
            {
                // Seeding the local with model.valueA means that if the base does not replace it,
                // the original parameter object is written back unchanged.
                NodeCanvas.Framework.BBParameter<EnvironmentStateType> valueA = model.valueA;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<EnvironmentStateType>>(data, null, "valueA", ref valueA);
                model.valueA = valueA;
            }
            {
                NodeCanvas.Framework.BBParameter<EnvironmentStateType> valueB = model.valueB;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<EnvironmentStateType>>(data, null, "valueB", ref valueB);
                model.valueB = valueB;
            }
            {
                // _node is the one member read here that DoSerialize does not write, so a
                // dictionary produced by DoSerialize has no _node key; what this call returns and
                // leaves in node for that case is decided by DeserializeMember.
                NodeCanvas.Framework.Node node = model._node;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref node);
                model._node = node;
            }
            {
                // Same copy, read and write-back steps for the bool; starting from model._isActive
                // means a value the base leaves alone stays as constructed.
                bool isActive = model._isActive;
                fsResult += base.DeserializeMember<bool>(data, null, "_isActive", ref isActive);
                model._isActive = isActive;
            }
            {
                // Last member read; the assignment after the call does not check its result, so
                // overrideAgent is stored back on the model even when this call fails.
                NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = overrideAgent;
            }
            // Returns the merged outcome of all five reads; the model has already been updated in
            // place through ref whatever that outcome is.
            return fsResult;
        }
        /// <summary>
        /// Ignores both data and storageType and returns a new
        /// SetVariable&lt;EnvironmentStateType&gt; from the public parameterless constructor on
        /// every call; the JSON is applied afterwards by DoDeserialize, not here.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<EnvironmentStateType>();
        }
    }
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Same converter shape as the EnvironmentStateType one, for SetVariable&lt;EquipmentType&gt;.
    /// EquipmentType is written unqualified in code through the using static Equipment directive,
    /// while _versionInfo spells it Equipment.EquipmentType, its name as a type nested in
    /// Equipment.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_Equipment_EquipmentType__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<EquipmentType>>, fsIAotConverter {
        /// <summary>
        /// This class's own static default; it is separate from every other class's because each
        /// closed SetVariable type needs an instance of that exact type.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<EquipmentType> _defaultModel;
        /// <summary>
        /// Only the two StorageType strings for valueA and valueB differ from the other classes,
        /// naming BBParameter&lt;Equipment.EquipmentType&gt;; the _node, _isActive and
        /// overrideAgent entries are identical.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<Equipment.EquipmentType>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<Equipment.EquipmentType>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }, IsConstructorPublic = true };
        public NodeCanvas_Tasks_Actions_SetVariable_Equipment_EquipmentType__DirectConverter() {
        }
        /// <summary>
        /// Returns the same per-object description on every call, reachable only through
        /// fsIAotConverter.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }
        /// <summary>
        /// Built on first read from the parameterless constructor and then shared by all objects of
        /// this class.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<EquipmentType> defaultModel {
            get {
                if (NodeCanvas_Tasks_Actions_SetVariable_Equipment_EquipmentType__DirectConverter._defaultModel == null) {
                    NodeCanvas_Tasks_Actions_SetVariable_Equipment_EquipmentType__DirectConverter._defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<EquipmentType>();
                }
                return NodeCanvas_Tasks_Actions_SetVariable_Equipment_EquipmentType__DirectConverter._defaultModel;
            }
        }
        /// <summary>
        /// Writes the same four keys as the other classes, pairing each model value with the member
        /// from this class's own shared default instance.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<EquipmentType> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            // First DoSerialize of this class creates the default here; later calls reuse it.
            NodeCanvas.Tasks.Actions.SetVariable<EquipmentType> setVariable = NodeCanvas_Tasks_Actions_SetVariable_Equipment_EquipmentType__DirectConverter.defaultModel;
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<EquipmentType>>(serialized, null, "valueA", model.valueA, setVariable.valueA, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<EquipmentType>>(serialized, null, "valueB", model.valueB, setVariable.valueB, false);
            fsResult += base.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, setVariable._isActive, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, setVariable.overrideAgent, false);
            return fsResult;
        }
        /// <summary>
        /// Five-member read with the copy, read and write-back steps; each member is stored back on
        /// the model whatever its own call returned, and the calls run in declaration order valueA,
        /// valueB, _node, _isActive, overrideAgent.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<EquipmentType> model) {
            fsResult fsResult = fsResult.Success;
            {
                NodeCanvas.Framework.BBParameter<EquipmentType> valueA = model.valueA;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<EquipmentType>>(data, null, "valueA", ref valueA);
                model.valueA = valueA;
            }
            {
                NodeCanvas.Framework.BBParameter<EquipmentType> valueB = model.valueB;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<EquipmentType>>(data, null, "valueB", ref valueB);
                model.valueB = valueB;
            }
            {
                // As in every class here, _node has no matching write in DoSerialize, so its key
                // is present only if something else put it in the dictionary.
                NodeCanvas.Framework.Node node = model._node;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref node);
                model._node = node;
            }
            {
                bool isActive = model._isActive;
                fsResult += base.DeserializeMember<bool>(data, null, "_isActive", ref isActive);
                model._isActive = isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = overrideAgent;
            }
            // Merged result of the five reads; the model already holds whatever each read left
            // behind.
            return fsResult;
        }
        /// <summary>
        /// Returns a fresh action without reading data; storageType is unused.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<EquipmentType>();
        }
    }
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for SetVariable&lt;int&gt;, spelled global::System.Int32 so the name resolves to
    /// the system type whatever other System or Int32 names are in scope; _versionInfo writes the
    /// same type with the C# alias int.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_int__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<global::System.Int32>>, fsIAotConverter {
        /// <summary>
        /// Shared default for the int variant, null until defaultModel is first read.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<global::System.Int32> _defaultModel;
        /// <summary>
        /// StorageType strings use BBParameter&lt;int&gt; rather than
        /// BBParameter&lt;System.Int32&gt;; both name the same type in C#.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }, IsConstructorPublic = true };
        public NodeCanvas_Tasks_Actions_SetVariable_int__DirectConverter() {
        }
        /// <summary>
        /// Explicit fsIAotConverter member returning this object's fixed description.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }
        /// <summary>
        /// Lazy shared instance; each read after the first returns the same object.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<global::System.Int32> defaultModel {
            get {
                if (NodeCanvas_Tasks_Actions_SetVariable_int__DirectConverter._defaultModel == null) {
                    NodeCanvas_Tasks_Actions_SetVariable_int__DirectConverter._defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<global::System.Int32>();
                }
                return NodeCanvas_Tasks_Actions_SetVariable_int__DirectConverter._defaultModel;
            }
        }
        /// <summary>
        /// For int, valueA and valueB are still BBParameter objects, so the defaults passed are the
        /// default instance's parameter objects, not the integer 0.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<global::System.Int32> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            NodeCanvas.Tasks.Actions.SetVariable<global::System.Int32> setVariable = NodeCanvas_Tasks_Actions_SetVariable_int__DirectConverter.defaultModel;
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<global::System.Int32>>(serialized, null, "valueA", model.valueA, setVariable.valueA, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<global::System.Int32>>(serialized, null, "valueB", model.valueB, setVariable.valueB, false);
            // The bool flag is handled the same way in every class, with the default instance's
            // _isActive as its pair.
            fsResult += base.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, setVariable._isActive, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, setVariable.overrideAgent, false);
            return fsResult;
        }
        /// <summary>
        /// Reads the five members into the given action, int parameters included, using the same
        /// per-member copy and write-back steps.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<global::System.Int32> model) {
            fsResult fsResult = fsResult.Success;
            {
                NodeCanvas.Framework.BBParameter<global::System.Int32> valueA = model.valueA;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<global::System.Int32>>(data, null, "valueA", ref valueA);
                model.valueA = valueA;
            }
            {
                NodeCanvas.Framework.BBParameter<global::System.Int32> valueB = model.valueB;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<global::System.Int32>>(data, null, "valueB", ref valueB);
                model.valueB = valueB;
            }
            {
                // _node is read into the model here even though DoSerialize writes no _node key.
                NodeCanvas.Framework.Node node = model._node;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref node);
                model._node = node;
            }
            {
                bool isActive = model._isActive;
                fsResult += base.DeserializeMember<bool>(data, null, "_isActive", ref isActive);
                model._isActive = isActive;
            }
            {
                // overrideAgent is assigned back unconditionally, like every other member in this
                // method.
                NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = overrideAgent;
            }
            return fsResult;
        }
        /// <summary>
        /// Returns a new SetVariable&lt;int&gt; each call; data and storageType do not influence
        /// the result.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<global::System.Int32>();
        }
    }
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for SetVariable&lt;Keyword&gt;, identical in structure to the others; only the
    /// type argument and the StorageType strings differ.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_Keyword__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<Keyword>>, fsIAotConverter {
        /// <summary>
        /// Separate static default for the Keyword variant.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<Keyword> _defaultModel;
        /// <summary>
        /// The two parameter entries name BBParameter&lt;Keyword&gt;; the other three match every
        /// class here.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<Keyword>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<Keyword>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }, IsConstructorPublic = true };
        public NodeCanvas_Tasks_Actions_SetVariable_Keyword__DirectConverter() {
        }
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }
        /// <summary>
        /// Created once with the parameterless constructor and reused for every DoSerialize of this
        /// class.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<Keyword> defaultModel {
            get {
                if (NodeCanvas_Tasks_Actions_SetVariable_Keyword__DirectConverter._defaultModel == null) {
                    NodeCanvas_Tasks_Actions_SetVariable_Keyword__DirectConverter._defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<Keyword>();
                }
                return NodeCanvas_Tasks_Actions_SetVariable_Keyword__DirectConverter._defaultModel;
            }
        }
        /// <summary>
        /// Writes valueA, valueB, _isActive and overrideAgent, each beside the Keyword default
        /// instance's member, merging all four results.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<Keyword> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            NodeCanvas.Tasks.Actions.SetVariable<Keyword> setVariable = NodeCanvas_Tasks_Actions_SetVariable_Keyword__DirectConverter.defaultModel;
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<Keyword>>(serialized, null, "valueA", model.valueA, setVariable.valueA, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<Keyword>>(serialized, null, "valueB", model.valueB, setVariable.valueB, false);
            fsResult += base.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, setVariable._isActive, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, setVariable.overrideAgent, false);
            return fsResult;
        }
        /// <summary>
        /// Reads valueA, valueB, _node, _isActive and overrideAgent into the model, storing each
        /// back whether or not its call succeeded.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<Keyword> model) {
            fsResult fsResult = fsResult.Success;
            {
                NodeCanvas.Framework.BBParameter<Keyword> valueA = model.valueA;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<Keyword>>(data, null, "valueA", ref valueA);
                model.valueA = valueA;
            }
            {
                NodeCanvas.Framework.BBParameter<Keyword> valueB = model.valueB;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<Keyword>>(data, null, "valueB", ref valueB);
                model.valueB = valueB;
            }
            {
                // No DoSerialize call writes _node, so this read finds a key only in data from
                // another writer.
                NodeCanvas.Framework.Node node = model._node;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref node);
                model._node = node;
            }
            {
                bool isActive = model._isActive;
                fsResult += base.DeserializeMember<bool>(data, null, "_isActive", ref isActive);
                model._isActive = isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = overrideAgent;
            }
            return fsResult;
        }
        /// <summary>
        /// Builds a new SetVariable&lt;Keyword&gt; without looking at data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<Keyword>();
        }
    }
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for SetVariable&lt;MapLayoutDefinitionLink&gt;, with the same member set and call
    /// order as the other classes.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_MapLayoutDefinitionLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<MapLayoutDefinitionLink>>, fsIAotConverter {
        /// <summary>
        /// Static default for this class, separate from the other six.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<MapLayoutDefinitionLink> _defaultModel;
        /// <summary>
        /// Parameter entries name BBParameter&lt;MapLayoutDefinitionLink&gt;; MemberName and
        /// JsonName are equal for all five entries.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }, IsConstructorPublic = true };
        public NodeCanvas_Tasks_Actions_SetVariable_MapLayoutDefinitionLink__DirectConverter() {
        }
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }
        /// <summary>
        /// Null check then build; the default exists only after the first DoSerialize of this class
        /// reads it.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<MapLayoutDefinitionLink> defaultModel {
            get {
                if (NodeCanvas_Tasks_Actions_SetVariable_MapLayoutDefinitionLink__DirectConverter._defaultModel == null) {
                    NodeCanvas_Tasks_Actions_SetVariable_MapLayoutDefinitionLink__DirectConverter._defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<MapLayoutDefinitionLink>();
                }
                return NodeCanvas_Tasks_Actions_SetVariable_MapLayoutDefinitionLink__DirectConverter._defaultModel;
            }
        }
        /// <summary>
        /// Four writes, each merged into the running result so a failing member does not block the
        /// ones after it.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<MapLayoutDefinitionLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            NodeCanvas.Tasks.Actions.SetVariable<MapLayoutDefinitionLink> setVariable = NodeCanvas_Tasks_Actions_SetVariable_MapLayoutDefinitionLink__DirectConverter.defaultModel;
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink>>(serialized, null, "valueA", model.valueA, setVariable.valueA, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink>>(serialized, null, "valueB", model.valueB, setVariable.valueB, false);
            fsResult += base.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, setVariable._isActive, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, setVariable.overrideAgent, false);
            return fsResult;
        }
        /// <summary>
        /// Five reads with copy, read and write-back steps; the model is changed in place through
        /// ref.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<MapLayoutDefinitionLink> model) {
            fsResult fsResult = fsResult.Success;
            {
                NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink> valueA = model.valueA;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink>>(data, null, "valueA", ref valueA);
                model.valueA = valueA;
            }
            {
                NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink> valueB = model.valueB;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink>>(data, null, "valueB", ref valueB);
                model.valueB = valueB;
            }
            {
                // _node is read here though DoSerialize never writes it.
                NodeCanvas.Framework.Node node = model._node;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref node);
                model._node = node;
            }
            {
                bool isActive = model._isActive;
                fsResult += base.DeserializeMember<bool>(data, null, "_isActive", ref isActive);
                model._isActive = isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = overrideAgent;
            }
            return fsResult;
        }
        /// <summary>
        /// Returns a new SetVariable&lt;MapLayoutDefinitionLink&gt;; its members are filled later
        /// by DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<MapLayoutDefinitionLink>();
        }
    }
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for SetVariable&lt;MapLayoutSetLink&gt;, following the same CreateInstance,
    /// DoDeserialize and DoSerialize pattern as the classes above.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSetLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSetLink>>, fsIAotConverter {
        /// <summary>
        /// Shared default for the MapLayoutSetLink variant, built on demand.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSetLink> _defaultModel;
        /// <summary>
        /// Parameter entries name BBParameter&lt;MapLayoutSetLink&gt;; the remaining entries are
        /// the same as in every class.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSetLink>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSetLink>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }, IsConstructorPublic = true };
        public NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSetLink__DirectConverter() {
        }
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }
        /// <summary>
        /// First read constructs the instance; every later read returns it unchanged.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSetLink> defaultModel {
            get {
                if (NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSetLink__DirectConverter._defaultModel == null) {
                    NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSetLink__DirectConverter._defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSetLink>();
                }
                return NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSetLink__DirectConverter._defaultModel;
            }
        }
        /// <summary>
        /// Writes the four keys with this class's default members as the paired values; no _node
        /// entry is written.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSetLink> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSetLink> setVariable = NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSetLink__DirectConverter.defaultModel;
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSetLink>>(serialized, null, "valueA", model.valueA, setVariable.valueA, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSetLink>>(serialized, null, "valueB", model.valueB, setVariable.valueB, false);
            fsResult += base.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, setVariable._isActive, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, setVariable.overrideAgent, false);
            return fsResult;
        }
        /// <summary>
        /// Reads all five members, writing each back to the model after its call whatever the
        /// result.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSetLink> model) {
            fsResult fsResult = fsResult.Success;
            {
                NodeCanvas.Framework.BBParameter<MapLayoutSetLink> valueA = model.valueA;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSetLink>>(data, null, "valueA", ref valueA);
                model.valueA = valueA;
            }
            {
                NodeCanvas.Framework.BBParameter<MapLayoutSetLink> valueB = model.valueB;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSetLink>>(data, null, "valueB", ref valueB);
                model.valueB = valueB;
            }
            {
                // Reads _node, which this class's DoSerialize does not write.
                NodeCanvas.Framework.Node node = model._node;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref node);
                model._node = node;
            }
            {
                bool isActive = model._isActive;
                fsResult += base.DeserializeMember<bool>(data, null, "_isActive", ref isActive);
                model._isActive = isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = overrideAgent;
            }
            return fsResult;
        }
        /// <summary>
        /// Returns a new SetVariable&lt;MapLayoutSetLink&gt; on each call, ignoring both arguments.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSetLink>();
        }
    }
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for SetVariable&lt;MapLayoutSlot&gt;, the last of the seven, built the same way as
    /// the rest.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSlot__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSlot>>, fsIAotConverter {
        /// <summary>
        /// Static default for the MapLayoutSlot variant, null until first needed.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSlot> _defaultModel;
        /// <summary>
        /// Parameter entries name BBParameter&lt;MapLayoutSlot&gt;; the _node, _isActive and
        /// overrideAgent entries match the other classes.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" }, new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }, IsConstructorPublic = true };
        public NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSlot__DirectConverter() {
        }
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }
        /// <summary>
        /// Lazy shared instance, created with the parameterless constructor that CreateInstance
        /// also uses.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSlot> defaultModel {
            get {
                if (NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSlot__DirectConverter._defaultModel == null) {
                    NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSlot__DirectConverter._defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSlot>();
                }
                return NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSlot__DirectConverter._defaultModel;
            }
        }
        /// <summary>
        /// Writes valueA, valueB, _isActive and overrideAgent, merging the four results into one
        /// fsResult.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSlot> model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSlot> setVariable = NodeCanvas_Tasks_Actions_SetVariable_MapLayoutSlot__DirectConverter.defaultModel;
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(serialized, null, "valueA", model.valueA, setVariable.valueA, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(serialized, null, "valueB", model.valueB, setVariable.valueB, false);
            fsResult += base.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, setVariable._isActive, false);
            fsResult += base.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, setVariable.overrideAgent, false);
            return fsResult;
        }
        /// <summary>
        /// Reads the five members into the model in declaration order, assigning each back
        /// regardless of its own result.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSlot> model) {
            fsResult fsResult = fsResult.Success;
            {
                NodeCanvas.Framework.BBParameter<MapLayoutSlot> valueA = model.valueA;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(data, null, "valueA", ref valueA);
                model.valueA = valueA;
            }
            {
                NodeCanvas.Framework.BBParameter<MapLayoutSlot> valueB = model.valueB;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(data, null, "valueB", ref valueB);
                model.valueB = valueB;
            }
            {
                // _node is read here but not written by DoSerialize.
                NodeCanvas.Framework.Node node = model._node;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref node);
                model._node = node;
            }
            {
                bool isActive = model._isActive;
                fsResult += base.DeserializeMember<bool>(data, null, "_isActive", ref isActive);
                model._isActive = isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent overrideAgent = model.overrideAgent;
                fsResult += base.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
                model.overrideAgent = overrideAgent;
            }
            // Returns the merged result of all five reads.
            return fsResult;
        }
        /// <summary>
        /// Returns a new SetVariable&lt;MapLayoutSlot&gt; without reading data; storageType is
        /// unused.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<MapLayoutSlot>();
        }
    }
}
