/*
 * Converts six NodeCanvas condition types (three CheckVariable variants, CheckVector2, and two
 * ListContainsElement variants) to and from FullSerializer dictionaries by reading and writing
 * each named member directly. Each converter pairs with one closed type. DoSerialize hands every
 * written member to SerializeMember along with the same member from a lazily built default
 * instance. DoDeserialize copies each member into a local, lets DeserializeMember update it by
 * reference, then writes it back. Each converter also publishes a fixed member table through
 * fsIAotConverter.VersionInfo, and CreateInstance supplies the object the read fills.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Speedup;
using UnityEngine;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Handles CheckVariable&lt;System.String&gt;. The two BBParameter&lt;string&gt; operands and
    /// the shared task flags go through explicit per-member calls rather than reflection.
    /// </summary>
    public class NodeCanvas_Tasks_Conditions_CheckVariable_string__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.CheckVariable<System.String>>, fsIAotConverter {


        /// <summary>
        /// Backing field for defaultModel. It is static, so every instance of this converter class
        /// shares one default object, and each converter class below has its own.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.CheckVariable<System.String> _defaultModel;
        /// <summary>
        /// Built on first access with the parameterless constructor and then reused. DoSerialize
        /// reads from it and never writes to it, so its members keep their constructed values.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.CheckVariable<System.String> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.CheckVariable<System.String>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Explicit interface implementation, so the table is reached only through an
        /// fsIAotConverter reference and not through the converter type itself.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Lists six members with identical member and JSON names and their storage types as
        /// type-name strings. _node is listed here and read in DoDeserialize, but DoSerialize
        /// writes no _node entry, so the table and the write path differ by that one key.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {IsConstructorPublic = true, Members = new [] { new fsAotVersionInfo.Member{MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<string>"}, new fsAotVersionInfo.Member{MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<string>"}, new fsAotVersionInfo.Member{MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Writes five keys: valueA, valueB, _invert, _isActive and overrideAgent, in that order.
        /// Each call's fsResult is merged into result with +=, so a failing member does not stop
        /// the remaining members from being written.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.CheckVariable<System.String> model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // Fetched once before the calls so that every SerializeMember call uses the same
            // default object. The first serialization through this class is also what constructs
            // it.
            var defaultInstance = defaultModel;

            // The second value passed is the default instance's operand. SerializeMember receives
            // the live value and the default value as a pair.
            result += SerializeMember(serialized, null, "valueA", model.valueA, defaultInstance.valueA);
            result += SerializeMember(serialized, null, "valueB", model.valueB, defaultInstance.valueB);
            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
            // overrideAgent is the last key written. No _node call follows it, even though
            // DoDeserialize reads that key.
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);


            // Holds the merged outcome of all five calls. It is a failure if any single member
            // call reported one.
            return result;
        }

        /// <summary>
        /// Fills an existing model in place, member by member, in the order of the member table,
        /// including _node. As in DoSerialize, every result is merged and no call is skipped after
        /// a failure.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.CheckVariable<System.String> model) {
            var result = fsResult.Success;

            // The local starts as the model's current value, so whatever DeserializeMember leaves
            // in it is what gets assigned back. Going through a local also works where the member
            // is a property, which C# cannot pass by ref.
            var valueA = model.valueA;
            result += DeserializeMember(data, null, "valueA", ref valueA);
            // The write-back is unconditional, so the model always ends up holding whatever the
            // local holds after the call.
            model.valueA = valueA;


            var valueB = model.valueB;
            result += DeserializeMember(data, null, "valueB", ref valueB);
            model.valueB = valueB;


            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;


            // _node is read like the other members, although no matching key is produced by
            // DoSerialize above.
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;


            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;


            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;

            // Returns the merged result of all six reads. Members already assigned stay assigned
            // even when a later read fails.
            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and always returns a fresh object from the
        /// parameterless constructor. DoDeserialize then fills that object.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Conditions.CheckVariable<System.String>();
        }
    }



    /// <summary>
    /// Same layout as the string converter, closed over StringLink. Only the generic argument and
    /// the BBParameter&lt;StringLink&gt; storage strings differ.
    /// </summary>
    public class NodeCanvas_Tasks_Conditions_CheckVariable_StringLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.CheckVariable<StringLink>>, fsIAotConverter {


        /// <summary>
        /// Separate static from the one above, because this is a different class.
        /// CheckVariable&lt;StringLink&gt; gets its own default object.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.CheckVariable<StringLink> _defaultModel;
        private static NodeCanvas.Tasks.Conditions.CheckVariable<StringLink> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.CheckVariable<StringLink>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Returns the instance field below. Each converter instance therefore carries its own copy
        /// of the table.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Same six members as the string variant. The valueA and valueB storage strings name
        /// BBParameter&lt;StringLink&gt;.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {IsConstructorPublic = true, Members = new [] { new fsAotVersionInfo.Member{MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<StringLink>"}, new fsAotVersionInfo.Member{MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<StringLink>"}, new fsAotVersionInfo.Member{MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Writes the same five keys in the same order as the string variant and omits _node.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.CheckVariable<StringLink> model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel;

            // valueA is compared in position against defaultInstance.valueA, a
            // BBParameter<StringLink> from the lazily built default.
            result += SerializeMember(serialized, null, "valueA", model.valueA, defaultInstance.valueA);
            result += SerializeMember(serialized, null, "valueB", model.valueB, defaultInstance.valueB);
            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);


            return result;
        }

        /// <summary>
        /// Reads six keys in table order and writes each one back after its own call, so the order
        /// of assignment matches the table.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.CheckVariable<StringLink> model) {
            var result = fsResult.Success;

            var valueA = model.valueA;
            result += DeserializeMember(data, null, "valueA", ref valueA);
            model.valueA = valueA;


            var valueB = model.valueB;
            result += DeserializeMember(data, null, "valueB", ref valueB);
            model.valueB = valueB;


            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;


            // _node is restored here even though this class's DoSerialize does not emit it.
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;


            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;


            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;

            return result;
        }

        /// <summary>
        /// Ignores its arguments and always constructs a new CheckVariable&lt;StringLink&gt;.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Conditions.CheckVariable<StringLink>();
        }
    }



    /// <summary>
    /// Third CheckVariable variant, closed over UnityEngine.Vector2. Its member set and order match
    /// the two converters above.
    /// </summary>
    public class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Vector2__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector2>>, fsIAotConverter {


        /// <summary>
        /// Static default for the Vector2 variant. It is built on the first DoSerialize call and
        /// kept for the life of the class.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector2> _defaultModel;
        private static NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector2> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector2>();
                }
                return _defaultModel;
            }
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Six-member table. The operand storage strings name
        /// BBParameter&lt;UnityEngine.Vector2&gt;.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {IsConstructorPublic = true, Members = new [] { new fsAotVersionInfo.Member{MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"}, new fsAotVersionInfo.Member{MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"}, new fsAotVersionInfo.Member{MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Same five writes as the other CheckVariable converters. Only the operand type of valueA
        /// and valueB changes.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector2> model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "valueA", model.valueA, defaultInstance.valueA);
            result += SerializeMember(serialized, null, "valueB", model.valueB, defaultInstance.valueB);
            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);


            return result;
        }

        /// <summary>
        /// Six reads, each going through a local and then being assigned back, with all results
        /// merged.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector2> model) {
            var result = fsResult.Success;

            var valueA = model.valueA;
            result += DeserializeMember(data, null, "valueA", ref valueA);
            model.valueA = valueA;


            var valueB = model.valueB;
            result += DeserializeMember(data, null, "valueB", ref valueB);
            model.valueB = valueB;


            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;


            // _node is read and assigned back even though no _node key is written by the
            // serializer above.
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;


            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;


            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;

            return result;
        }

        /// <summary>
        /// Returns a new CheckVariable&lt;UnityEngine.Vector2&gt; whatever the data holds.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector2>();
        }
    }



    /// <summary>
    /// Handles the non-generic CheckVector2. It carries four more members than the CheckVariable
    /// variants: checkType, differenceThreshold, compareX and compareY.
    /// </summary>
    public class NodeCanvas_Tasks_Conditions_CheckVector2_DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.CheckVector2>, fsIAotConverter {


        /// <summary>
        /// Static default for CheckVector2. It also supplies the default checkType, threshold and
        /// axis flags that are passed alongside the live values.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.CheckVector2 _defaultModel;
        private static NodeCanvas.Tasks.Conditions.CheckVector2 defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.CheckVector2();
                }
                return _defaultModel;
            }
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Ten-member table. checkType is stored as ParadoxNotion.CompareMethod,
        /// differenceThreshold as float, and compareX and compareY as bool. _node is again listed
        /// here but is absent from DoSerialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {IsConstructorPublic = true, Members = new [] { new fsAotVersionInfo.Member{MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"}, new fsAotVersionInfo.Member{MemberName = "checkType", JsonName = "checkType", StorageType = "ParadoxNotion.CompareMethod"}, new fsAotVersionInfo.Member{MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"}, new fsAotVersionInfo.Member{MemberName = "differenceThreshold", JsonName = "differenceThreshold", StorageType = "float"}, new fsAotVersionInfo.Member{MemberName = "compareX", JsonName = "compareX", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "compareY", JsonName = "compareY", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Writes nine keys, which is the table minus _node. The order is valueA, checkType,
        /// valueB, differenceThreshold, compareX, compareY, then the three task flags.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.CheckVector2 model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "valueA", model.valueA, defaultInstance.valueA);
            // checkType sits between the two operands both in the table and here, so the key order
            // of the output follows the table.
            result += SerializeMember(serialized, null, "checkType", model.checkType, defaultInstance.checkType);
            result += SerializeMember(serialized, null, "valueB", model.valueB, defaultInstance.valueB);
            // differenceThreshold goes out as a float, paired with the default object's threshold.
            result += SerializeMember(serialized, null, "differenceThreshold", model.differenceThreshold, defaultInstance.differenceThreshold);
            result += SerializeMember(serialized, null, "compareX", model.compareX, defaultInstance.compareX);
            result += SerializeMember(serialized, null, "compareY", model.compareY, defaultInstance.compareY);
            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);


            return result;
        }

        /// <summary>
        /// Reads all ten table members in table order. Each one is assigned back to the model right
        /// after its own call.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.CheckVector2 model) {
            var result = fsResult.Success;

            var valueA = model.valueA;
            result += DeserializeMember(data, null, "valueA", ref valueA);
            model.valueA = valueA;


            // checkType is read into a local of the model's enum type, so DeserializeMember is
            // asked for that type.
            var checkType = model.checkType;
            result += DeserializeMember(data, null, "checkType", ref checkType);
            model.checkType = checkType;


            var valueB = model.valueB;
            result += DeserializeMember(data, null, "valueB", ref valueB);
            model.valueB = valueB;


            // differenceThreshold is read as a float. If the call reports a failure, the
            // assignment back still runs with whatever the local holds.
            var differenceThreshold = model.differenceThreshold;
            result += DeserializeMember(data, null, "differenceThreshold", ref differenceThreshold);
            model.differenceThreshold = differenceThreshold;


            // compareX, and compareY below, are restored independently of each other.
            var compareX = model.compareX;
            result += DeserializeMember(data, null, "compareX", ref compareX);
            model.compareX = compareX;


            var compareY = model.compareY;
            result += DeserializeMember(data, null, "compareY", ref compareY);
            model.compareY = compareY;


            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;


            // _node is read for CheckVector2 as well, although this converter's serializer omits
            // it.
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;


            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;


            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;

            return result;
        }

        /// <summary>
        /// Always returns a new CheckVector2. The serialized data is not consulted when creating
        /// the object.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Conditions.CheckVector2();
        }
    }



    /// <summary>
    /// Handles ListContainsElement&lt;CardLink&gt;. Its two operands are a BBParameter holding a
    /// List&lt;CardLink&gt; and a BBParameter holding one CardLink.
    /// </summary>
    public class NodeCanvas_Tasks_Conditions_ListContainsElement_CardLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.ListContainsElement<CardLink>>, fsIAotConverter {


        private static NodeCanvas.Tasks.Conditions.ListContainsElement<CardLink> _defaultModel;
        private static NodeCanvas.Tasks.Conditions.ListContainsElement<CardLink> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.ListContainsElement<CardLink>();
                }
                return _defaultModel;
            }
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Six-member table. targetList is stored as
        /// BBParameter&lt;System.Collections.Generic.List&lt;CardLink&gt;&gt; and checkElement as
        /// BBParameter&lt;CardLink&gt;.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {IsConstructorPublic = true, Members = new [] { new fsAotVersionInfo.Member{MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"}, new fsAotVersionInfo.Member{MemberName = "checkElement", JsonName = "checkElement", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"}, new fsAotVersionInfo.Member{MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Writes five keys: targetList, checkElement and the three task flags. As in the other
        /// converters, no _node entry is written.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.ListContainsElement<CardLink> model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel;

            // The list parameter is passed with the default instance's list parameter, and
            // SerializeMember receives both.
            result += SerializeMember(serialized, null, "targetList", model.targetList, defaultInstance.targetList);
            result += SerializeMember(serialized, null, "checkElement", model.checkElement, defaultInstance.checkElement);
            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);


            return result;
        }

        /// <summary>
        /// Reads the six table members in order into the existing model. Results from each call are
        /// merged.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.ListContainsElement<CardLink> model) {
            var result = fsResult.Success;

            // targetList is replaced as a whole by the local after the call, not merged element by
            // element here.
            var targetList = model.targetList;
            result += DeserializeMember(data, null, "targetList", ref targetList);
            model.targetList = targetList;


            var checkElement = model.checkElement;
            result += DeserializeMember(data, null, "checkElement", ref checkElement);
            model.checkElement = checkElement;


            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;


            // _node is read even though DoSerialize for this type writes no such key.
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;


            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;


            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;

            return result;
        }

        /// <summary>
        /// Always returns a new ListContainsElement&lt;CardLink&gt; without looking at the data.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Conditions.ListContainsElement<CardLink>();
        }
    }



    /// <summary>
    /// Same structure as the CardLink converter, closed over Keyword.
    /// </summary>
    public class NodeCanvas_Tasks_Conditions_ListContainsElement_Keyword__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.ListContainsElement<Keyword>>, fsIAotConverter {


        private static NodeCanvas.Tasks.Conditions.ListContainsElement<Keyword> _defaultModel;
        private static NodeCanvas.Tasks.Conditions.ListContainsElement<Keyword> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.ListContainsElement<Keyword>();
                }
                return _defaultModel;
            }
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Six-member table whose storage strings name List&lt;Keyword&gt; and
        /// BBParameter&lt;Keyword&gt;.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {IsConstructorPublic = true, Members = new [] { new fsAotVersionInfo.Member{MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>"}, new fsAotVersionInfo.Member{MemberName = "checkElement", JsonName = "checkElement", StorageType = "NodeCanvas.Framework.BBParameter<Keyword>"}, new fsAotVersionInfo.Member{MemberName = "_invert", JsonName = "_invert", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member{MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member{MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};

        /// <summary>
        /// Five writes in the same order as the CardLink variant, with no _node entry.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.ListContainsElement<Keyword> model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "targetList", model.targetList, defaultInstance.targetList);
            result += SerializeMember(serialized, null, "checkElement", model.checkElement, defaultInstance.checkElement);
            result += SerializeMember(serialized, null, "_invert", model._invert, defaultInstance._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);


            return result;
        }

        /// <summary>
        /// Six reads in table order, each into a local that is then assigned back.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.ListContainsElement<Keyword> model) {
            var result = fsResult.Success;

            // The local starts as the current targetList, so the model's existing parameter is
            // what DeserializeMember receives by ref.
            var targetList = model.targetList;
            result += DeserializeMember(data, null, "targetList", ref targetList);
            model.targetList = targetList;


            var checkElement = model.checkElement;
            result += DeserializeMember(data, null, "checkElement", ref checkElement);
            model.checkElement = checkElement;


            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;


            // _node is read and assigned here, which matches the table but not the write path
            // above.
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;


            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;


            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;

            return result;
        }

        /// <summary>
        /// Returns a new ListContainsElement&lt;Keyword&gt; regardless of data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Conditions.ListContainsElement<Keyword>();
        }
    }



}
