/*
 * Turns a PickRandomListElement task over string into a FullSerializer dictionary keyed by field
 * name and back, working directly on its fields. CreateInstance makes a blank task. DoDeserialize
 * then sets each field in turn from its key. DoSerialize stores the fields under those same keys
 * and passes each one alongside its value on a static default task, which is created the first
 * time it is needed. The _versionInfo table, available through fsIAotConverter, lists the same
 * five keys.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Tasks_Actions_PickRandomListElement_string__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.PickRandomListElement<string>>, fsIAotConverter {
        
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        private static NodeCanvas.Tasks.Actions.PickRandomListElement<string> _defaultModel;
        
        /// <summary>
        /// The static field means one default task is shared by every converter instance and every
        /// serialize call once it exists.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.PickRandomListElement<string> defaultModel {
            get {
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.PickRandomListElement<string>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Each entry's JsonName repeats its MemberName, so the dictionary keys are the plain field
        /// names. Renaming a field requires changing both the table and the key strings in the
        /// methods.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
                IsConstructorPublic = true,                Members = new fsAotVersionInfo.Member[] {
                        new fsAotVersionInfo.Member {
                                MemberName = "targetList",                                JsonName = "targetList",                                StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>>"},
                        new fsAotVersionInfo.Member {
                                MemberName = "saveAs",                                JsonName = "saveAs",                                StorageType = "NodeCanvas.Framework.BBParameter<string>"},
                        new fsAotVersionInfo.Member {
                                MemberName = "_node",                                JsonName = "_node",                                StorageType = "NodeCanvas.Framework.Node"},
                        new fsAotVersionInfo.Member {
                                MemberName = "_isActive",                                JsonName = "_isActive",                                StorageType = "bool"},
                        new fsAotVersionInfo.Member {
                                MemberName = "overrideAgent",                                JsonName = "overrideAgent",                                StorageType = "NodeCanvas.Framework.Task.TaskAgent"}}};
        
        /// <summary>
        /// Keeps a combined fsResult instead of stopping at the first problem. Every member call
        /// runs, and their results are merged into the value returned.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.PickRandomListElement<string> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Tasks.Actions.PickRandomListElement<string> defaultModel = NodeCanvas_Tasks_Actions_PickRandomListElement_string__DirectConverter.defaultModel;
            result += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultModel.targetList);
            result += this.SerializeMember(serialized, null, "saveAs", model.saveAs, defaultModel.saveAs);
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }
        
        /// <summary>
        /// Sets the model's fields one by one from the same keys, in table order. Each call's
        /// result is merged, so a failed member does not skip the rest.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.PickRandomListElement<string> model) {
            fsResult result = fsResult.Success;
            // The preloaded value is not visible to DeserializeMember, because an out argument
            // must be assigned before the callee can read it. The assigned value then overwrites
            // model.targetList.
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>> state_targetList = model.targetList;
            result += this.DeserializeMember(data, null, "targetList", out state_targetList);
            model.targetList = state_targetList;
            NodeCanvas.Framework.BBParameter<string> state_saveAs = model.saveAs;
            result += this.DeserializeMember(data, null, "saveAs", out state_saveAs);
            model.saveAs = state_saveAs;
            NodeCanvas.Framework.Node state__node = model._node;
            result += this.DeserializeMember(data, null, "_node", out state__node);
            model._node = state__node;
            bool state__isActive = model._isActive;
            result += this.DeserializeMember(data, null, "_isActive", out state__isActive);
            model._isActive = state__isActive;
            NodeCanvas.Framework.Task.TaskAgent state_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember(data, null, "overrideAgent", out state_overrideAgent);
            model.overrideAgent = state_overrideAgent;
            return result;
        }
        
        /// <summary>
        /// Disregards the data and the storage type. It always returns a new PickRandomListElement
        /// over string for DoDeserialize to fill.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Actions.PickRandomListElement<string>();
        }
    }
}
