/*
 * Maps ComposeVector2 tasks to and from FullSerializer dictionaries. The task holds two float
 * parameters, x and y, and a Vector2 parameter, saveAs. DoSerialize writes these three plus
 * _isActive and overrideAgent, each next to the value from one shared default task. DoDeserialize
 * reads those five and _node into an instance from CreateInstance. The fsAotVersionInfo table
 * names the same six members with their storage types.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Tasks.Actions;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// The task type is not generic, so one converter class covers it.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_ComposeVector2_DirectConverter : fsDirectConverter<global::NodeCanvas.Tasks.Actions.ComposeVector2>, fsIAotConverter {
        /// <summary>
        /// Default instance shared across converter objects; it is null until defaultModel is read.
        /// </summary>
        private static global::NodeCanvas.Tasks.Actions.ComposeVector2 _defaultModel;

        /// <summary>
        /// Six entries, in the order DoDeserialize reads them; each JSON key is identical to its
        /// member name.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    // x and y are BBParameter<float>, so each is handled as a parameter object
                    // rather than a bare float.
                    MemberName = "x",
                    JsonName = "x",
                    StorageType = "NodeCanvas.Framework.BBParameter<float>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "y",
                    JsonName = "y",
                    StorageType = "NodeCanvas.Framework.BBParameter<float>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "saveAs",
                    JsonName = "saveAs",
                    StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
            }
        };
    
        /// <summary>
        /// Explicit interface property that returns the table built for this instance.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        private static global::NodeCanvas.Tasks.Actions.ComposeVector2 defaultModel {
            get {
                // Lazy creation: the first read constructs the default task, and later reads reuse
                // it.
                if (_defaultModel == null) {
                    _defaultModel = new global::NodeCanvas.Tasks.Actions.ComposeVector2();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes x, y, saveAs, _isActive and overrideAgent in that order; _node is not written.
        /// </summary>
        protected override fsResult DoSerialize(global::NodeCanvas.Tasks.Actions.ComposeVector2 model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaults = defaultModel;

            // Each call gets both the model's parameter and the default task's parameter for the
            // same key.
            result += SerializeMember(serialized, null, "x", model.x, defaults.x);
            result += SerializeMember(serialized, null, "y", model.y, defaults.y);
            result += SerializeMember(serialized, null, "saveAs", model.saveAs, defaults.saveAs);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaults._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent);

            return result;
        }

        /// <summary>
        /// Overwrites six members of the supplied model and returns the sum of their results; a
        /// failure in one member does not skip the rest.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::NodeCanvas.Tasks.Actions.ComposeVector2 model) {
            var result = fsResult.Success;

            // Going through a local lets the member be an out argument whether it is a field or a
            // property; the value read from model.x is discarded when DeserializeMember assigns
            // the out parameter.
            var t_x = model.x;
            result += DeserializeMember(data, null, "x", out t_x);
            model.x = t_x;

            var t_y = model.y;
            result += DeserializeMember(data, null, "y", out t_y);
            model.y = t_y;

            var t_saveAs = model.saveAs;
            result += DeserializeMember(data, null, "saveAs", out t_saveAs);
            model.saveAs = t_saveAs;

            // _node is read back even though DoSerialize writes no _node key.
            var t__node = model._node;
            result += DeserializeMember(data, null, "_node", out t__node);
            model._node = t__node;

            var t__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out t__isActive);
            model._isActive = t__isActive;

            var t_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out t_overrideAgent);
            model.overrideAgent = t_overrideAgent;

            return result;
        }
        /// <summary>
        /// Always returns a fresh ComposeVector2 from its public constructor; neither argument is
        /// consulted.
        /// </summary>
        public override System.Object CreateInstance(fsData data, Type storageType) {
            return new global::NodeCanvas.Tasks.Actions.ComposeVector2();
        }
    }
}
