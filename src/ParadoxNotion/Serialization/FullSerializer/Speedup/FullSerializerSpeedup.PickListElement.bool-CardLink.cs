/*
 * Two FullSerializer direct converters, one for PickListElement<bool> and one for
 * PickListElement<CardLink>, turn each task's members into a dictionary of fsData and back by
 * reading and writing the members directly. The serializer gets an empty task from CreateInstance,
 * and DoDeserialize then fills it member by member. For output, DoSerialize hands each member to
 * SerializeMember together with the same member of a lazily built default instance. Each converter
 * also exposes an fsAotVersionInfo table of member names, JSON keys and storage type names. The
 * two classes differ only in the list element type, so the two must be edited together to keep
 * them matching.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Tasks.Actions;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for PickListElement&lt;bool&gt;: bool is the element type of targetList
    /// (List&lt;bool&gt;) and the type of saveAs (BBParameter&lt;bool&gt;).
    /// </summary>
    public class NodeCanvas_Tasks_Actions_PickListElement_bool__DirectConverter : fsDirectConverter<global::NodeCanvas.Tasks.Actions.PickListElement<bool>>, fsIAotConverter {
        /// <summary>
        /// Static, so one default instance is shared by every object of this converter class; it
        /// stays null until defaultModel is first read.
        /// </summary>
        private static global::NodeCanvas.Tasks.Actions.PickListElement<bool> _defaultModel;

        /// <summary>
        /// Per-instance table of the six members this converter handles, in declaration order; each
        /// JsonName equals its MemberName, so the keys in the data are the member names as written
        /// here.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    // StorageType values are plain type-name strings, not Type objects, so
                    // renaming or retyping a member on the task means editing the matching string
                    // by hand as well.
                    MemberName = "targetList",
                    JsonName = "targetList",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<bool>>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "index",
                    JsonName = "index",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "saveAs",
                    JsonName = "saveAs",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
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
        /// Explicit interface implementation: the table is reachable only through an
        /// fsIAotConverter reference, and each call returns the same object held in _versionInfo.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        private static global::NodeCanvas.Tasks.Actions.PickListElement<bool> defaultModel {
            get {
                // The first read builds the instance with the public parameterless constructor,
                // and later reads return that same object; DoSerialize only reads from it.
                if (_defaultModel == null) {
                    _defaultModel = new global::NodeCanvas.Tasks.Actions.PickListElement<bool>();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes five keys into the serialized dictionary: every member in the version table
        /// except _node. Each SerializeMember call receives the model's value and the matching
        /// value from defaultModel.
        /// </summary>
        protected override fsResult DoSerialize(global::NodeCanvas.Tasks.Actions.PickListElement<bool> model, Dictionary<string, fsData> serialized) {
            // fsResult values are combined with +=, so a failing member does not stop the
            // remaining ones, and the combined result is returned.
            var result = fsResult.Success;
            var defaults = defaultModel;

            result += SerializeMember(serialized, null, "targetList", model.targetList, defaults.targetList);
            result += SerializeMember(serialized, null, "index", model.index, defaults.index);
            result += SerializeMember(serialized, null, "saveAs", model.saveAs, defaults.saveAs);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaults._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent);

            return result;
        }

        /// <summary>
        /// Fills an existing model from the data dictionary, reading all six table members, _node
        /// included, in table order.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::NodeCanvas.Tasks.Actions.PickListElement<bool> model) {
            var result = fsResult.Success;

            // The local lets the member pass through an out argument whether it is a field or a
            // property; whatever DeserializeMember assigns to the out parameter replaces the value
            // copied from model.targetList.
            var t_targetList = model.targetList;
            result += DeserializeMember(data, null, "targetList", out t_targetList);
            // The model is written back even when this member's result is a failure, because no
            // result is checked between steps.
            model.targetList = t_targetList;

            var t_index = model.index;
            result += DeserializeMember(data, null, "index", out t_index);
            model.index = t_index;

            var t_saveAs = model.saveAs;
            result += DeserializeMember(data, null, "saveAs", out t_saveAs);
            model.saveAs = t_saveAs;

            // _node is read here even though DoSerialize does not write a _node key.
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
        /// Ignores both the data and the storage type and always returns a new instance from the
        /// public constructor, which matches IsConstructorPublic in the table; DoDeserialize then
        /// overwrites its members.
        /// </summary>
        public override System.Object CreateInstance(fsData data, Type storageType) {
            return new global::NodeCanvas.Tasks.Actions.PickListElement<bool>();
        }
    }

    /// <summary>
    /// Same layout as the bool converter above, with CardLink as the element type of targetList and
    /// as the type of saveAs.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_PickListElement_CardLink__DirectConverter : fsDirectConverter<global::NodeCanvas.Tasks.Actions.PickListElement<global::CardLink>>, fsIAotConverter {
        /// <summary>
        /// Separate static default for the CardLink task, shared by every instance of this
        /// converter.
        /// </summary>
        private static global::NodeCanvas.Tasks.Actions.PickListElement<global::CardLink> _defaultModel;

        /// <summary>
        /// The storage type strings here name CardLink without a namespace, in the same way the
        /// code reaches it through global::.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "targetList",
                    JsonName = "targetList",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "index",
                    JsonName = "index",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "saveAs",
                    JsonName = "saveAs",
                    StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"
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
        /// Returns this instance's table; each converter object holds its own table, built by the
        /// field initializer.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Created on the first serialization and reused for every later call.
        /// </summary>
        private static global::NodeCanvas.Tasks.Actions.PickListElement<global::CardLink> defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new global::NodeCanvas.Tasks.Actions.PickListElement<global::CardLink>();
                }

                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes the same five keys as the bool converter, in the same order, each alongside its
        /// default counterpart.
        /// </summary>
        protected override fsResult DoSerialize(global::NodeCanvas.Tasks.Actions.PickListElement<global::CardLink> model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaults = defaultModel;

            result += SerializeMember(serialized, null, "targetList", model.targetList, defaults.targetList);
            result += SerializeMember(serialized, null, "index", model.index, defaults.index);
            result += SerializeMember(serialized, null, "saveAs", model.saveAs, defaults.saveAs);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaults._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent);

            return result;
        }

        /// <summary>
        /// Restores the six members in table order, folding every step's result into one fsResult.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref global::NodeCanvas.Tasks.Actions.PickListElement<global::CardLink> model) {
            var result = fsResult.Success;

            // The local exists so the member can be an out argument; the value copied from the
            // model is replaced by DeserializeMember's output.
            var t_targetList = model.targetList;
            result += DeserializeMember(data, null, "targetList", out t_targetList);
            model.targetList = t_targetList;

            var t_index = model.index;
            result += DeserializeMember(data, null, "index", out t_index);
            model.index = t_index;

            var t_saveAs = model.saveAs;
            result += DeserializeMember(data, null, "saveAs", out t_saveAs);
            model.saveAs = t_saveAs;

            // As in the bool converter, _node is read although this class's DoSerialize leaves it
            // out.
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
        /// Returns a fresh PickListElement&lt;CardLink&gt; regardless of the incoming data.
        /// </summary>
        public override System.Object CreateInstance(fsData data, Type storageType) {
            return new global::NodeCanvas.Tasks.Actions.PickListElement<global::CardLink>();
        }
    }
}
