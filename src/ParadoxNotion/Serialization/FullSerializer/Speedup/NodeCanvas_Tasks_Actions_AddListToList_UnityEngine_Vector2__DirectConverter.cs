/*
 * Converts AddListToList<Vector2> tasks to and from FullSerializer's dictionary form by reading
 * and writing their members directly. DoSerialize sends eight of the task's members to
 * SerializeMember, each paired with the same member of one shared default instance. DoDeserialize
 * reads nine members, adding _node, back into an object that CreateInstance built with the public
 * constructor. The fsAotVersionInfo table lists those nine members with their JSON keys and
 * storage type names. Both sourceList and targetList are BBParameter<List<Vector2>>, and the task
 * also carries a ConditionTask, two bool flags and an int quantity parameter.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Tasks.Actions;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// This class handles only AddListToList closed over UnityEngine.Vector2.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_AddListToList_UnityEngine_Vector2__DirectConverter : fsDirectConverter<global::NodeCanvas.Tasks.Actions.AddListToList<global::UnityEngine.Vector2>>, fsIAotConverter {
        /// <summary>
        /// Shared default instance, created by defaultModel the first time it is read.
        /// </summary>
        private static global::NodeCanvas.Tasks.Actions.AddListToList<global::UnityEngine.Vector2> _defaultModel;

        /// <summary>
        /// Nine members: two list parameters, a condition, three m_-prefixed settings, and the
        /// _node, _isActive and overrideAgent members that each converter in this folder lists
        /// last.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    // The order of this table matches the order in which DoDeserialize reads the
                    // members.
                    MemberName = "sourceList",
                    JsonName = "sourceList",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "targetList",
                    JsonName = "targetList",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "condition",
                    JsonName = "condition",
                    StorageType = "NodeCanvas.Framework.ConditionTask"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_advanced",
                    JsonName = "m_advanced",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_quantity",
                    JsonName = "m_quantity",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_removeFromSource",
                    JsonName = "m_removeFromSource",
                    StorageType = "bool"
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
        /// Exposes the table only through the fsIAotConverter interface.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        private static global::NodeCanvas.Tasks.Actions.AddListToList<global::UnityEngine.Vector2> defaultModel {
            get {
                // Null means the default has not been built yet; after the first call the same
                // instance is returned every time.
                if (_defaultModel == null) {
                    _defaultModel = new global::NodeCanvas.Tasks.Actions.AddListToList<global::UnityEngine.Vector2>();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes eight keys, from sourceList through overrideAgent; _node appears in the table but
        /// is not written.
        /// </summary>
        protected override fsResult DoSerialize(global::NodeCanvas.Tasks.Actions.AddListToList<global::UnityEngine.Vector2> model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaults = defaultModel;

            result += SerializeMember(serialized, null, "sourceList", model.sourceList, defaults.sourceList);
            result += SerializeMember(serialized, null, "targetList", model.targetList, defaults.targetList);
            // condition is a ConditionTask reference, and it goes through SerializeMember like the
            // BBParameter members, paired with the default task's condition.
            result += SerializeMember(serialized, null, "condition", model.condition, defaults.condition);
            // m_advanced and m_removeFromSource are plain bools rather than BBParameter wrappers,
            // as their storage type strings also show.
            result += SerializeMember(serialized, null, "m_advanced", model.m_advanced, defaults.m_advanced);
            result += SerializeMember(serialized, null, "m_quantity", model.m_quantity, defaults.m_quantity);
            result += SerializeMember(serialized, null, "m_removeFromSource", model.m_removeFromSource, defaults.m_removeFromSource);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaults._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent);

            return result;
        }

        /// <summary>
        /// Reads all nine keys into the given model, adding each step's fsResult to the total
        /// without stopping on a failure.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::NodeCanvas.Tasks.Actions.AddListToList<global::UnityEngine.Vector2> model) {
            var result = fsResult.Success;

            // Each member goes through a local so it can be the out argument; the value copied
            // from the model is replaced by DeserializeMember's output.
            var t_sourceList = model.sourceList;
            result += DeserializeMember(data, null, "sourceList", out t_sourceList);
            model.sourceList = t_sourceList;

            var t_targetList = model.targetList;
            result += DeserializeMember(data, null, "targetList", out t_targetList);
            model.targetList = t_targetList;

            // The condition is set to whatever DeserializeMember yields, replacing any condition
            // the model held before.
            var t_condition = model.condition;
            result += DeserializeMember(data, null, "condition", out t_condition);
            model.condition = t_condition;

            var t_m_advanced = model.m_advanced;
            result += DeserializeMember(data, null, "m_advanced", out t_m_advanced);
            model.m_advanced = t_m_advanced;

            var t_m_quantity = model.m_quantity;
            result += DeserializeMember(data, null, "m_quantity", out t_m_quantity);
            model.m_quantity = t_m_quantity;

            var t_m_removeFromSource = model.m_removeFromSource;
            result += DeserializeMember(data, null, "m_removeFromSource", out t_m_removeFromSource);
            model.m_removeFromSource = t_m_removeFromSource;

            // _node is restored from the data even though this converter's DoSerialize does not
            // write it.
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
        /// Always returns a new task from its public constructor; the data and storageType
        /// arguments are not used.
        /// </summary>
        public override System.Object CreateInstance(fsData data, Type storageType) {
            return new global::NodeCanvas.Tasks.Actions.AddListToList<global::UnityEngine.Vector2>();
        }
    }
}
