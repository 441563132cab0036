/*
 * Converts InstantiateCardTask to and from a dictionary of fsData keyed by member name.
 * CreateInstance hands DoDeserialize a fresh task, which then takes five members from the
 * dictionary in version-info order. DoSerialize writes the members beside the values held by one
 * static default instance built on first use. The version info field lists those members and their
 * storage types through the fsIAotConverter interface.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class InstantiateCardTask_DirectConverter : fsDirectConverter<InstantiateCardTask>, fsIAotConverter {
        private static InstantiateCardTask _defaultModel;
        /// <summary>
        /// The two task-specific entries hold blackboard parameters, one for a single CardLink and
        /// one for a List of them; their storage types are kept as plain strings.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "m_storeIn", JsonName = "m_storeIn", StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"}, new fsAotVersionInfo.Member() {MemberName = "m_storeInList", JsonName = "m_storeInList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}} };

        public InstantiateCardTask_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Lazily creates one shared InstantiateCardTask; every later call returns that object
        /// unchanged.
        /// </summary>
        private static InstantiateCardTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new InstantiateCardTask();
                }

                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(InstantiateCardTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel; // ensure that the default model is created.

            // Four entries are written, the two parameter members first; _node has no entry here
            // though it is read on deserialization.
            result += SerializeMember(serialized, null, "m_storeIn", model.m_storeIn, defaultInstance.m_storeIn);
            result += SerializeMember(serialized, null, "m_storeInList", model.m_storeInList, defaultInstance.m_storeInList);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref InstantiateCardTask model) {
            var result = fsResult.Success;

            // The ref call works on a local seeded with the model's current parameter, so the
            // model keeps that parameter object when the call leaves the local as it was.
            var tmp_m_storeIn = model.m_storeIn;
            result += DeserializeMember(data, null, "m_storeIn", ref tmp_m_storeIn);
            model.m_storeIn = tmp_m_storeIn;

            var tmp_m_storeInList = model.m_storeInList;
            result += DeserializeMember(data, null, "m_storeInList", ref tmp_m_storeInList);
            model.m_storeInList = tmp_m_storeInList;

            // The _node read comes from whatever the dictionary holds, since DoSerialize in this
            // class writes no such key.
            var tmp__node = model._node;
            result += DeserializeMember(data, null, "_node", ref tmp__node);
            model._node = tmp__node;

            var tmp__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref tmp__isActive);
            model._isActive = tmp__isActive;

            var tmp_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref tmp_overrideAgent);
            model.overrideAgent = tmp_overrideAgent;

            return result;
        }

        /// <summary>
        /// Returns a parameterless new task and ignores its arguments; the members are set only
        /// later by DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new InstantiateCardTask();
        }
    }
}
