/*
 * Converts two closed forms of the PickListElement task, one over EnvironmentStateFaction and one
 * over EnvironmentStateType, to and from a dictionary of fsData entries keyed by field name. Both
 * classes have the same shape. A member table is exposed through fsIAotConverter. A lazily built
 * static default instance supplies a second value to every SerializeMember call. DoDeserialize
 * writes entries back onto a model received by reference, and CreateInstance returns a new task
 * from the parameterless constructor. The key strings used in the two methods must match the
 * JsonName entries in the table for written data to be read back under the same names.
 */
using NodeCanvas.Framework;
using System.Collections.Generic;


namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Reaches every member through its field name in code, so renaming a field on the task stops
    /// this class compiling, while the quoted keys and table entries still have to be updated by
    /// hand.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_PickListElement_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateFaction>>, fsIAotConverter
    {
        /// <summary>
        /// Static, so one instance is shared by every converter of this class; it stays null until
        /// defaultModel is first read.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateFaction> _defaultModel;
        /// <summary>
        /// Lists six members in declaration order, each with MemberName equal to JsonName, so the
        /// JSON keys are the field names themselves; IsConstructorPublic agrees with
        /// CreateInstance, which calls new with no arguments.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new []
            {
                new fsAotVersionInfo.Member
                {
                    // targetList wraps a List of the element type in a BBParameter, saveAs wraps
                    // one element of that type, and index wraps an int.
                    MemberName = "targetList",
                    JsonName = "targetList",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Defiant.EnvironmentalStates.EnvironmentStateFaction>>"
                },
                new fsAotVersionInfo.Member
                {
                    MemberName = "index",
                    JsonName = "index",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member
                {
                    MemberName = "saveAs",
                    JsonName = "saveAs",
                    StorageType = "NodeCanvas.Framework.BBParameter<Defiant.EnvironmentalStates.EnvironmentStateFaction>"
                },
                new fsAotVersionInfo.Member
                {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member
                {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member
                {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
            }
        };
        public NodeCanvas_Tasks_Actions_PickListElement_Defiant_EnvironmentalStates_EnvironmentStateFaction__DirectConverter()
        {
        }

        /// <summary>
        /// Explicit interface implementation: the table is reachable only through an
        /// fsIAotConverter reference, not as a public member of the class.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return this._versionInfo; } }
        private static NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateFaction> defaultModel
        {
            get
            {
                // Builds the instance only while the cache is null; later reads return the same
                // object, so serializing does not allocate a new task per call.
                if (_defaultModel == null)
                {
                    _defaultModel = new NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateFaction>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes targetList, index, saveAs, _isActive and overrideAgent into serialized, in that
        /// order; _node appears in the member table and in DoDeserialize but has no SerializeMember
        /// call here.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateFaction> model, Dictionary<string, fsData> serialized)
        {
            // Starts from Success and folds in each member's result with +=, so every member is
            // attempted even after an earlier one reports a problem, and the returned value
            // carries all of them.
            var result = fsResult.Success;
            // Each call receives the model's value and the same member read from this one shared
            // default instance, as the fourth and fifth arguments.
            var fullModel = defaultModel;

            // Null fills the override-converter slot and false the final flag on every call; the
            // key string must equal the JsonName in the table.
            result += SerializeMember(serialized, null, "targetList", model.targetList, fullModel.targetList, false);
            result += SerializeMember(serialized, null, "index", model.index, fullModel.index, false);
            result += SerializeMember(serialized, null, "saveAs", model.saveAs, fullModel.saveAs, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fullModel._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fullModel.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Reads six keys, including _node, and assigns each output straight onto model, so the
        /// caller's object ends up holding every value DeserializeMember produced.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateFaction> model)
        {
            var result = fsResult.Success;

            // Seeding the local from the model only lets var infer the type; an out argument must
            // be assigned by DeserializeMember before it returns, so the seed never reaches it.
            var targetList = model.targetList;
            result += DeserializeMember(data, null, "targetList", out targetList);
            // The field takes whatever DeserializeMember produced, whatever result it returned for
            // this key, because nothing here checks result before assigning.
            model.targetList = targetList;
            var index = model.index;
            result += DeserializeMember(data, null, "index", out index);
            model.index = index;
            var saveAs = model.saveAs;
            result += DeserializeMember(data, null, "saveAs", out saveAs);
            model.saveAs = saveAs;
            // _node is read back here, although DoSerialize writes no _node entry.
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", out _node);
            model._node = _node;
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out _isActive);
            model._isActive = _isActive;
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgent);
            model.overrideAgent = overrideAgent;

            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and returns a new task with constructor defaults;
        /// field values come afterwards from DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateFaction>();
        }
    }
    /// <summary>
    /// Mirrors the converter above with EnvironmentStateType as the element type; keys, member
    /// order and call sequence match one for one, and keeping them in step keeps the two data
    /// layouts the same.
    /// </summary>
    public class NodeCanvas_Tasks_Actions_PickListElement_Defiant_EnvironmentalStates_EnvironmentStateType__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateType>>, fsIAotConverter
    {
        private static NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateType> _defaultModel;
        /// <summary>
        /// Same six members as the faction converter, differing only in the element type named in
        /// the targetList and saveAs storage strings.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new []
            {
                new fsAotVersionInfo.Member
                {
                    MemberName = "targetList",
                    JsonName = "targetList",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Defiant.EnvironmentalStates.EnvironmentStateType>>"
                },
                new fsAotVersionInfo.Member
                {
                    MemberName = "index",
                    JsonName = "index",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member
                {
                    MemberName = "saveAs",
                    JsonName = "saveAs",
                    StorageType = "NodeCanvas.Framework.BBParameter<Defiant.EnvironmentalStates.EnvironmentStateType>"
                },
                new fsAotVersionInfo.Member
                {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member
                {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member
                {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
            }
        };
        public NodeCanvas_Tasks_Actions_PickListElement_Defiant_EnvironmentalStates_EnvironmentStateType__DirectConverter()
        {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return this._versionInfo; } }
        /// <summary>
        /// Lazily creates and caches one default task per this closed type; the faction converter
        /// holds its own separate cache.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateType> defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateType>();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes the same five keys as the faction converter, each paired with the shared default
        /// instance's value.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateType> model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var fullModel = defaultModel;

            result += SerializeMember(serialized, null, "targetList", model.targetList, fullModel.targetList, false);
            result += SerializeMember(serialized, null, "index", model.index, fullModel.index, false);
            result += SerializeMember(serialized, null, "saveAs", model.saveAs, fullModel.saveAs, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fullModel._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fullModel.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Fills model from six keys in table order; a key's result merges into the return value
        /// but never stops the remaining reads.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateType> model)
        {
            var result = fsResult.Success;

            var targetList = model.targetList;
            result += DeserializeMember(data, null, "targetList", out targetList);
            model.targetList = targetList;
            var index = model.index;
            result += DeserializeMember(data, null, "index", out index);
            model.index = index;
            var saveAs = model.saveAs;
            result += DeserializeMember(data, null, "saveAs", out saveAs);
            model.saveAs = saveAs;
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", out _node);
            model._node = _node;
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", out _isActive);
            model._isActive = _isActive;
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", out overrideAgent);
            model.overrideAgent = overrideAgent;

            return result;
        }

        /// <summary>
        /// Always returns a new task with constructor defaults, leaving data unread.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new NodeCanvas.Tasks.Actions.PickListElement<global::Fentera.EnvironmentalStates.EnvironmentStateType>();
        }
    }
}
