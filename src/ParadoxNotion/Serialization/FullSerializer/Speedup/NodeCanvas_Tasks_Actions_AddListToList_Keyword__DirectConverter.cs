/*
 * Converts AddListToList<Keyword> tasks to and from a dictionary of fsData entries by naming each
 * member directly, with no reflection. CreateInstance builds an empty task, DoDeserialize then
 * fills its members from the dictionary, and DoSerialize writes them back out. Each written value
 * travels beside the matching member of one shared default instance. The member table in
 * _versionInfo is what the fsIAotConverter interface hands out to describe those members.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ParadoxNotion;
using ParadoxNotion.Serialization;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Tasks_Actions_AddListToList_Keyword__DirectConverter : fsDirectConverter<global::NodeCanvas.Tasks.Actions.AddListToList<Keyword>>, fsIAotConverter {
        /// <summary>
        /// Backing store for defaultModel. It is static, so one instance is shared by every
        /// converter object of this closed type, and it stays null until the first serialization
        /// reads it.
        /// </summary>
        private static global::NodeCanvas.Tasks.Actions.AddListToList<Keyword> _defaultModel;
        /// <summary>
        /// Nine entries, each pairing a member name with its JSON key and its storage type written
        /// as a string. The keys match the string literals used in DoSerialize and DoDeserialize,
        /// so a change in one place needs the same change in the others.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "sourceList", JsonName = "sourceList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>" }, new fsAotVersionInfo.Member() { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>" }, new fsAotVersionInfo.Member() { MemberName = "condition", JsonName = "condition", StorageType = "NodeCanvas.Framework.ConditionTask" }, new fsAotVersionInfo.Member() { MemberName = "m_advanced", JsonName = "m_advanced", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_quantity", JsonName = "m_quantity", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "m_removeFromSource", JsonName = "m_removeFromSource", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };

        public NodeCanvas_Tasks_Actions_AddListToList_Keyword__DirectConverter() { }

        /// <summary>
        /// An explicit interface implementation, so the table can only be reached through a
        /// fsIAotConverter reference and not through the class itself.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }

        private static global::NodeCanvas.Tasks.Actions.AddListToList<Keyword> defaultModel {
            get {
                // Lazy creation: the first read builds the instance with the public parameterless
                // constructor, and every later read returns that same object.
                if (_defaultModel == null) {
                    _defaultModel = new global::NodeCanvas.Tasks.Actions.AddListToList<Keyword>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes eight of the nine members in the version table, each under its own key. _node has
        /// no line here, although DoDeserialize reads it.
        /// </summary>
        protected override fsResult DoSerialize(global::NodeCanvas.Tasks.Actions.AddListToList<Keyword> model, Dictionary<string, fsData> serialized) {
            // Starts from success, and each += folds in one member's result. No step returns
            // early, so a failing member does not stop the members after it.
            var result = fsResult.Success;
            // Read once into a local, so the lazy getter runs only once per call.
            var __model = defaultModel;
            // Arguments in order: target dictionary, null in the override slot, key, the model's
            // value, the default instance's value, and false.
            result += SerializeMember(serialized, null, "sourceList", model.sourceList, __model.sourceList, false);
            result += SerializeMember(serialized, null, "targetList", model.targetList, __model.targetList, false);
            result += SerializeMember(serialized, null, "condition", model.condition, __model.condition, false);
            result += SerializeMember(serialized, null, "m_advanced", model.m_advanced, __model.m_advanced, false);
            result += SerializeMember(serialized, null, "m_quantity", model.m_quantity, __model.m_quantity, false);
            result += SerializeMember(serialized, null, "m_removeFromSource", model.m_removeFromSource, __model.m_removeFromSource, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, __model._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, __model.overrideAgent, false);
            return result;
        }

        /// <summary>
        /// Fills an already created model in place through the ref parameter, reading all nine keys
        /// in version-table order, _node included.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::NodeCanvas.Tasks.Actions.AddListToList<Keyword> model) {
            // Results are combined the same way as in DoSerialize, so every key is attempted even
            // after an earlier one fails.
            var result = fsResult.Success;
            { var t = model.sourceList; result += DeserializeMember(data, null, "sourceList", ref t); model.sourceList = t; }
            { var t = model.targetList; result += DeserializeMember(data, null, "targetList", ref t); model.targetList = t; }
            { var t = model.condition; result += DeserializeMember(data, null, "condition", ref t); model.condition = t; }
            { var t = model.m_advanced; result += DeserializeMember(data, null, "m_advanced", ref t); model.m_advanced = t; }
            { var t = model.m_quantity; result += DeserializeMember(data, null, "m_quantity", ref t); model.m_quantity = t; }
            { var t = model.m_removeFromSource; result += DeserializeMember(data, null, "m_removeFromSource", ref t); model.m_removeFromSource = t; }
            { var t = model._node; result += DeserializeMember(data, null, "_node", ref t); model._node = t; }
            { var t = model._isActive; result += DeserializeMember(data, null, "_isActive", ref t); model._isActive = t; }
            { var t = model.overrideAgent; result += DeserializeMember(data, null, "overrideAgent", ref t); model.overrideAgent = t; }
            // The merged result carries the outcome of all nine reads.
            return result;
        }

        /// <summary>
        /// Ignores both data and storageType, so every call returns a fresh default task, which
        /// matches IsConstructorPublic being true.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new global::NodeCanvas.Tasks.Actions.AddListToList<Keyword>();
        }
    }
}
