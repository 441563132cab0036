/*
 * Converts HighlightNavBarTask objects to and from a dictionary of fsData entries keyed by member
 * name, without reflection. CreateInstance supplies an empty object and DoDeserialize copies each
 * listed member from the dictionary into it. DoSerialize writes the members back out, passing each
 * one alongside the same member of a shared default instance. The version info field records the
 * members and storage types the converter was built for, and only the fsIAotConverter interface
 * exposes it.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class HighlightNavBarTask_DirectConverter : fsDirectConverter<HighlightNavBarTask>, fsIAotConverter {
        /// <summary>
        /// Stays null until defaultModel is first read, then holds one HighlightNavBarTask that
        /// every converter instance for this type shares.
        /// </summary>
        private static HighlightNavBarTask _defaultModel;
        /// <summary>
        /// Each entry pairs a member with its JSON key and storage type name; the keys match the
        /// strings used in DoSerialize and DoDeserialize, so renaming one side alone makes them
        /// disagree.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {new fsAotVersionInfo.Member() {MemberName = "m_buttonType", JsonName = "m_buttonType", StorageType = "NavBarControl.NavElementTag"}, new fsAotVersionInfo.Member() {MemberName = "m_highlight", JsonName = "m_highlight", StorageType = "NodeCanvas.Framework.BBParameter<bool>"}, new fsAotVersionInfo.Member() {MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node"}, new fsAotVersionInfo.Member() {MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool"}, new fsAotVersionInfo.Member() {MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent"}} };

        public HighlightNavBarTask_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }

        /// <summary>
        /// The first read creates the instance and later reads return that same object, so every
        /// serialization compares against one unchanging set of values.
        /// </summary>
        private static HighlightNavBarTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new HighlightNavBarTask();
                }

                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(HighlightNavBarTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel; // ensure that the default model is created.

            // Four members are written, while _node, though listed in the version info and read by
            // DoDeserialize, gets no entry here.
            result += SerializeMember(serialized, null, "m_buttonType", model.m_buttonType, defaultInstance.m_buttonType);
            result += SerializeMember(serialized, null, "m_highlight", model.m_highlight, defaultInstance.m_highlight);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref HighlightNavBarTask model) {
            var result = fsResult.Success;

            // DeserializeMember takes its target by ref, so each member passes through a local
            // seeded from the model; if the call leaves the local alone, the model keeps its
            // current value.
            var tmp_m_buttonType = model.m_buttonType;
            result += DeserializeMember(data, null, "m_buttonType", ref tmp_m_buttonType);
            model.m_buttonType = tmp_m_buttonType;

            var tmp_m_highlight = model.m_highlight;
            result += DeserializeMember(data, null, "m_highlight", ref tmp_m_highlight);
            model.m_highlight = tmp_m_highlight;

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
        /// Both arguments are ignored; a new parameterless object comes back every time and
        /// DoDeserialize fills it afterwards.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new HighlightNavBarTask();
        }
    }
}
