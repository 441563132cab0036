/*
 * Lets FullSerializer read and write SetVariable<SceneLink> tasks through explicit per-member
 * calls. Register_2 supplies the converter. CreateInstance makes the empty task that DoDeserialize
 * then fills member by member, and DoSerialize turns a task back into a keyed dictionary. A static
 * default task, created the first time defaultModel is read, is shared by every instance of the
 * converter and supplies the default side of each serialize call. The _versionInfo table names
 * five members, but serialization covers four of them and deserialization all five.
 */
#pragma warning disable 219
using System.Collections.Generic;
using FullSerializer;
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;


namespace FullSerializer {
    partial class fsConverterRegistrar {
		/// <summary>
		/// Returns a new converter on every call. Nothing is cached at this level; only the default
		/// task inside the converter class is shared.
		/// </summary>
		public static ParadoxNotion.Serialization.FullSerializer.fsConverter Register_2() {
            return new ParadoxNotion.Serialization.FullSerializer.Speedup.NodeCanvas_Tasks_Actions_SetVariable_SceneLink__DirectConverter();
}
	}
}

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class NodeCanvas_Tasks_Actions_SetVariable_SceneLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.SetVariable<SceneLink>>, fsIAotConverter {
        /// <summary>
        /// Holds the one default task for this converter type. defaultModel creates it on first
        /// read.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.SetVariable<SceneLink> _defaultModel;

        /// <summary>
        /// Lists valueA, valueB, _node, _isActive and overrideAgent with identical member and JSON
        /// names, along with each member's declared storage type as text.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<SceneLink>" },
                new fsAotVersionInfo.Member { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<SceneLink>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };

        /// <summary>
        /// Returns the same table object on every call, built when this converter instance was
        /// constructed.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }

        private static NodeCanvas.Tasks.Actions.SetVariable<SceneLink> defaultModel {
            get {
                // Lazy creation: the first caller constructs the default task, and every later
                // caller reuses it.
                if (_defaultModel == null) {
                    _defaultModel = new NodeCanvas.Tasks.Actions.SetVariable<SceneLink>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Emits valueA, valueB, _isActive and overrideAgent under keys equal to their names. _node
        /// is skipped on this side.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.SetVariable<SceneLink> model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // Read once here, so the first call to DoSerialize is what triggers creation of the
            // default task.
            var defaults = defaultModel;

            // The false argument and the null second argument are the same for all four members.
            // Only the key, the type and the two values change from line to line.
            result += SerializeMember<NodeCanvas.Framework.BBParameter<SceneLink>>(serialized, null, "valueA", model.valueA, defaults.valueA, false);
            result += SerializeMember<NodeCanvas.Framework.BBParameter<SceneLink>>(serialized, null, "valueB", model.valueB, defaults.valueB, false);
            result += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaults._isActive, false);
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Updates the existing model rather than building a new one. The ref parameter lets it
        /// replace the model reference, but this body never does.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.SetVariable<SceneLink> model) {
            var result = fsResult.Success;

            // Copy, read by ref, write back: the same three steps repeat for each of the five
            // members in table order.
            var valueA = model.valueA;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<SceneLink>>(data, null, "valueA", ref valueA);
            model.valueA = valueA;

            var valueB = model.valueB;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<SceneLink>>(data, null, "valueB", ref valueB);
            model.valueB = valueB;

            // _node is read here even though DoSerialize never writes it. A dictionary produced by
            // this converter alone carries no _node key.
            var node = model._node;
            result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref node);
            model._node = node;

            var isActive = model._isActive;
            result += DeserializeMember<bool>(data, null, "_isActive", ref isActive);
            model._isActive = isActive;

            var overrideAgent = model.overrideAgent;
            result += DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;

            // The combined fsResult from all five DeserializeMember calls; a failure on one member
            // does not skip the rest.
            return result;
        }

        /// <summary>
        /// Always returns a new default-constructed SetVariable&lt;SceneLink&gt;, whatever the
        /// incoming data holds.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new NodeCanvas.Tasks.Actions.SetVariable<SceneLink>();
        }
    }
}
