/*
 * Serializes JunctionNode through direct member access rather than reflection. CreateInstance
 * returns an empty node, and DoDeserialize copies eleven members from the keyed fsData dictionary
 * into it, one ref read per member. DoSerialize writes the same eleven members, each beside the
 * matching member of a static default node built on first use. Unlike the task converters here, it
 * writes and reads the same set of keys in the same order. The version info lists them for the
 * fsIAotConverter interface.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class JunctionNode_DirectConverter : fsDirectConverter<JunctionNode>, fsIAotConverter {
        private static JunctionNode _defaultModel;
        /// <summary>
        /// Eleven members are described: a list of condition tasks, an int blackboard parameter and
        /// two plain int bounds, then a flag, a Vector2 position, three strings and two more flags
        /// for the node itself. Each JSON key is the member name.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "m_conditions", JsonName = "m_conditions", StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.ConditionTask>"}, new fsAotVersionInfo.Member() {MemberName = "m_index", JsonName = "m_index", StorageType = "NodeCanvas.Framework.BBParameter<int>"}, new fsAotVersionInfo.Member() {MemberName = "m_minIndex", JsonName = "m_minIndex", StorageType = "int"}, new fsAotVersionInfo.Member() {MemberName = "m_maxIndex", JsonName = "m_maxIndex", StorageType = "int"}, new fsAotVersionInfo.Member() {MemberName = "isChecked", JsonName = "isChecked", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_position", JsonName = "_position", StorageType = "UnityEngine.Vector2"}, new fsAotVersionInfo.Member() {MemberName = "_name", JsonName = "_name", StorageType = "string"}, new fsAotVersionInfo.Member() {MemberName = "_tag", JsonName = "_tag", StorageType = "string"}, new fsAotVersionInfo.Member() {MemberName = "_comment", JsonName = "_comment", StorageType = "string"}, new fsAotVersionInfo.Member() {MemberName = "_isBreakpoint", JsonName = "_isBreakpoint", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "_collapsed", JsonName = "_collapsed", StorageType = "bool"}} };

        public JunctionNode_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Returns the one default JunctionNode, creating it the first time; all converter
        /// instances share it.
        /// </summary>
        private static JunctionNode defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new JunctionNode();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// All eleven members are written, matching the version info and DoDeserialize entry for
        /// entry, so a node written here can be read back key for key.
        /// </summary>
        protected override fsResult DoSerialize(JunctionNode model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel; // ensure that the default model is created.

            // The conditions list is passed whole together with the default node's list; how its
            // elements are written is left to SerializeMember.
            result += SerializeMember(serialized, null, "m_conditions", model.m_conditions, defaultInstance.m_conditions);
            result += SerializeMember(serialized, null, "m_index", model.m_index, defaultInstance.m_index);
            result += SerializeMember(serialized, null, "m_minIndex", model.m_minIndex, defaultInstance.m_minIndex);
            result += SerializeMember(serialized, null, "m_maxIndex", model.m_maxIndex, defaultInstance.m_maxIndex);
            result += SerializeMember(serialized, null, "isChecked", model.isChecked, defaultInstance.isChecked);
            result += SerializeMember(serialized, null, "_position", model._position, defaultInstance._position);
            result += SerializeMember(serialized, null, "_name", model._name, defaultInstance._name);
            result += SerializeMember(serialized, null, "_tag", model._tag, defaultInstance._tag);
            result += SerializeMember(serialized, null, "_comment", model._comment, defaultInstance._comment);
            result += SerializeMember(serialized, null, "_isBreakpoint", model._isBreakpoint, defaultInstance._isBreakpoint);
            result += SerializeMember(serialized, null, "_collapsed", model._collapsed, defaultInstance._collapsed);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref JunctionNode model) {
            var result = fsResult.Success;

            // The list reference passes through a local because DeserializeMember takes it by ref;
            // if the read leaves the local untouched, the node keeps the list it already had.
            var tmp_m_conditions = model.m_conditions;
            result += DeserializeMember(data, null, "m_conditions", ref tmp_m_conditions);
            model.m_conditions = tmp_m_conditions;

            var tmp_m_index = model.m_index;
            result += DeserializeMember(data, null, "m_index", ref tmp_m_index);
            model.m_index = tmp_m_index;

            // m_minIndex and m_maxIndex are plain ints read one after the other; nothing here
            // checks one against the other or against m_index.
            var tmp_m_minIndex = model.m_minIndex;
            result += DeserializeMember(data, null, "m_minIndex", ref tmp_m_minIndex);
            model.m_minIndex = tmp_m_minIndex;

            var tmp_m_maxIndex = model.m_maxIndex;
            result += DeserializeMember(data, null, "m_maxIndex", ref tmp_m_maxIndex);
            model.m_maxIndex = tmp_m_maxIndex;

            var tmp_isChecked = model.isChecked;
            result += DeserializeMember(data, null, "isChecked", ref tmp_isChecked);
            model.isChecked = tmp_isChecked;

            // Vector2 is a struct, so the local is a separate copy; only the assignment after the
            // call carries a read position back into the node.
            var tmp__position = model._position;
            result += DeserializeMember(data, null, "_position", ref tmp__position);
            model._position = tmp__position;

            // The three string members follow the same pattern; a string missing from the data
            // leaves the node's existing text in place.
            var tmp__name = model._name;
            result += DeserializeMember(data, null, "_name", ref tmp__name);
            model._name = tmp__name;

            var tmp__tag = model._tag;
            result += DeserializeMember(data, null, "_tag", ref tmp__tag);
            model._tag = tmp__tag;

            var tmp__comment = model._comment;
            result += DeserializeMember(data, null, "_comment", ref tmp__comment);
            model._comment = tmp__comment;

            // Breakpoint and collapsed flags are read last, after all position and text members.
            var tmp__isBreakpoint = model._isBreakpoint;
            result += DeserializeMember(data, null, "_isBreakpoint", ref tmp__isBreakpoint);
            model._isBreakpoint = tmp__isBreakpoint;

            var tmp__collapsed = model._collapsed;
            result += DeserializeMember(data, null, "_collapsed", ref tmp__collapsed);
            model._collapsed = tmp__collapsed;

            return result;
        }

        /// <summary>
        /// Ignores data and storageType and builds a node with its parameterless constructor, which
        /// DoDeserialize then fills.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new JunctionNode();
        }
    }
}
