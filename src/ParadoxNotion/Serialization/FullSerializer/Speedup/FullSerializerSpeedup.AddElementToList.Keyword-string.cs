/*
 * Converts AddElementToList action tasks to and from FullSerializer dictionaries for seven element
 * types: Keyword, MapLayoutSetLink, MapLayoutSlot, RuleChangeLink, Spice.Direction, SpiceLink and
 * string. Each type has its own converter class, and the bodies differ only in that type argument.
 * CreateInstance builds a task with its public parameterless constructor, and DoDeserialize copies
 * each keyed member from the data dictionary into a task through a local variable. DoSerialize
 * writes members into the dictionary and passes each one beside the matching value of a lazily
 * built default instance. Every member call's fsResult is summed, so one failure does not stop the
 * rest.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Tasks.Actions;
using NodeCanvas.Framework;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    //Keyword
    public class NodeCanvas_Tasks_Actions_AddElementToList_Keyword__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddElementToList<Keyword>>, fsIAotConverter
    {
        //Version Info
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            // Returns the record made by the field initializer when the converter object is
            // constructed; nothing else in the class assigns _versionInfo, so every read sees the
            // same description.
            get
            {
                return _versionInfo;
            }
        }
        /// <summary>
        /// Each Member entry pairs a field name with its JSON key, which is identical for all five
        /// here, and spells the member's type as a string with the type argument written in, for
        /// example BBParameter&lt;List&lt;Keyword&gt;&gt; for targetList. IsConstructorPublic =
        /// true agrees with CreateInstance, which calls the public constructor directly. The
        /// literal keys in DoSerialize and DoDeserialize are the same strings as these JsonName
        /// values, so a renamed key has to be changed in all three places together.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>" },
                new fsAotVersionInfo.Member() { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<Keyword>" },
                new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" },
            }
        };
        //Serialize
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.AddElementToList<Keyword> model, Dictionary<string, fsData> serialized)
        {
            // Starts as success, and each += below merges one member's outcome into it. There is
            // no early return, so a failed targetList still lets the later members be written, and
            // the merged result records whether any call failed.
            fsResult fsResult = fsResult.Success;

            // Each call passes the key, the task's current value, and the same member read from
            // defaultModel as a reference value. The null fills the override-converter parameter,
            // so SerializeMember picks a converter for the value's type itself.
            fsResult += SerializeMember(serialized, null, "targetList", model.targetList, defaultModel.targetList);
            fsResult += SerializeMember(serialized, null, "targetElement", model.targetElement, defaultModel.targetElement);
            // _isActive is a bool, so its reference value is whatever the task's constructor
            // leaves in the field on a fresh instance, not an assumed false.
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            return fsResult;
        }
        /// <summary>
        /// Backing field for defaultModel. It is static, so one default task is shared by every
        /// object of this converter class. Each of the seven classes is a separate type and keeps
        /// its own.
        /// </summary>
        private static NodeCanvas.Tasks.Actions.AddElementToList<Keyword> _defaultModel;
        /// <summary>
        /// Created on the first read rather than when the type loads, then returned unchanged
        /// afterwards. DoSerialize only reads from it. Changing any of its members would shift the
        /// reference values for every later serialization through this class.
        /// </summary>
        static NodeCanvas.Tasks.Actions.AddElementToList<Keyword> defaultModel { get { if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.AddElementToList<Keyword>(); } return _defaultModel; } }
        //Deserialize
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddElementToList<Keyword> model)
        {
            // Same accumulation as in DoSerialize: every member adds its result, and the later
            // members are still read after a failure.
            fsResult fsResult = fsResult.Success;

            // The local starts as the model's current value, so DeserializeMember is handed what
            // is already there, such as the value a fresh task from CreateInstance holds. The ref
            // argument needs a variable, and the local works whether the member is a field or a
            // property.
            var t_targetList = model.targetList;
            // Looked up under the key targetList, the JsonName in _versionInfo. As when
            // serializing, null names no override converter.
            fsResult += DeserializeMember(data, null, "targetList", ref t_targetList);
            // The write-back runs whether or not the call succeeded, so the field ends up holding
            // whatever the local holds afterwards.
            model.targetList = t_targetList;

            var t_targetElement = model.targetElement;
            // targetElement is a BBParameter<Keyword> per the version info and goes through the
            // same copy, read and write-back as targetList.
            fsResult += DeserializeMember(data, null, "targetElement", ref t_targetElement);
            model.targetElement = t_targetElement;

            var t__node = model._node;
            // _node is typed as the non-generic NodeCanvas.Framework.Node in the version info and
            // is read under its own key like the others.
            fsResult += DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;

            var t__isActive = model._isActive;
            // Each of these steps reads a different key and writes a different field, so no step
            // depends on the value another one produced.
            fsResult += DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;

            var t_overrideAgent = model.overrideAgent;
            // overrideAgent is a Task.TaskAgent according to the version info. It is read last,
            // following the order of the Members list.
            fsResult += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;

            // With fsResult's + operator, the returned value is a success only if all five member
            // reads succeeded, and it carries the messages from each of them.
            return fsResult;
        }

        //Override Instanciator
        public override object CreateInstance(fsData data, Type storageType)
        {
            // Ignores both data and storageType and always returns a fresh
            // AddElementToList<Keyword>. The member values are filled in afterwards by
            // DoDeserialize, not here.
            return new NodeCanvas.Tasks.Actions.AddElementToList<Keyword>();
        }

    }
    //MapLayoutSetLink
    public class NodeCanvas_Tasks_Actions_AddElementToList_MapLayoutSetLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSetLink>>, fsIAotConverter
    {
        //Version Info
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return _versionInfo;
            }
        }
        /// <summary>
        /// Matches the Keyword converter's record member for member. Only the type argument inside
        /// the two BBParameter storage strings differs, here MapLayoutSetLink.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSetLink>>" },
                new fsAotVersionInfo.Member() { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSetLink>" },
                new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" },
            }
        };
        //Serialize
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSetLink> model, Dictionary<string, fsData> serialized)
        {
            fsResult fsResult = fsResult.Success;

            // The keys and calls are the same as in the Keyword converter, but the reference
            // values come from this class's own MapLayoutSetLink default task.
            fsResult += SerializeMember(serialized, null, "targetList", model.targetList, defaultModel.targetList);
            fsResult += SerializeMember(serialized, null, "targetElement", model.targetElement, defaultModel.targetElement);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            return fsResult;
        }
        private static NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSetLink> _defaultModel;
        /// <summary>
        /// A separate lazy AddElementToList&lt;MapLayoutSetLink&gt;. The static field is not shared
        /// with the other six converters because each converter is its own class.
        /// </summary>
        static NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSetLink> defaultModel { get { if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSetLink>(); } return _defaultModel; } }
        //Deserialize
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSetLink> model)
        {
            fsResult fsResult = fsResult.Success;

            // Copy, read by key, write back, as for every member in these converters. A failure is
            // merged into fsResult, and the field still receives the local's value afterwards.
            var t_targetList = model.targetList;
            fsResult += DeserializeMember(data, null, "targetList", ref t_targetList);
            model.targetList = t_targetList;

            var t_targetElement = model.targetElement;
            fsResult += DeserializeMember(data, null, "targetElement", ref t_targetElement);
            model.targetElement = t_targetElement;

            var t__node = model._node;
            fsResult += DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;

            var t__isActive = model._isActive;
            fsResult += DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;

            var t_overrideAgent = model.overrideAgent;
            fsResult += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;

            return fsResult;
        }

        //Override Instanciator
        public override object CreateInstance(fsData data, Type storageType)
        {
            // Always a MapLayoutSetLink task, whatever storageType is requested, so this converter
            // only yields that one closed type.
            return new NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSetLink>();
        }

    }
    //MapLayoutSlot
    public class NodeCanvas_Tasks_Actions_AddElementToList_MapLayoutSlot__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSlot>>, fsIAotConverter
    {
        //Version Info
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return _versionInfo;
            }
        }
        /// <summary>
        /// Five entries in the same order as the other converters. MapLayoutSlot is the list's
        /// element type and targetElement's type.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>>" },
                new fsAotVersionInfo.Member() { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" },
                new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" },
            }
        };
        //Serialize
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSlot> model, Dictionary<string, fsData> serialized)
        {
            // Accumulator for the four writes below. It stays a success only if each
            // SerializeMember call succeeds.
            fsResult fsResult = fsResult.Success;

            fsResult += SerializeMember(serialized, null, "targetList", model.targetList, defaultModel.targetList);
            fsResult += SerializeMember(serialized, null, "targetElement", model.targetElement, defaultModel.targetElement);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            return fsResult;
        }
        private static NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSlot> _defaultModel;
        /// <summary>
        /// Built the first time DoSerialize runs on any object of this class, then reused for each
        /// later call.
        /// </summary>
        static NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSlot> defaultModel { get { if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSlot>(); } return _defaultModel; } }
        //Deserialize
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSlot> model)
        {
            fsResult fsResult = fsResult.Success;

            var t_targetList = model.targetList;
            fsResult += DeserializeMember(data, null, "targetList", ref t_targetList);
            model.targetList = t_targetList;

            var t_targetElement = model.targetElement;
            fsResult += DeserializeMember(data, null, "targetElement", ref t_targetElement);
            model.targetElement = t_targetElement;

            var t__node = model._node;
            // _node is read back like the other four members, under the same key that _versionInfo
            // lists.
            fsResult += DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;

            var t__isActive = model._isActive;
            fsResult += DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;

            var t_overrideAgent = model.overrideAgent;
            fsResult += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;

            return fsResult;
        }

        //Override Instanciator
        public override object CreateInstance(fsData data, Type storageType)
        {
            // Built directly through the public constructor, with no reflection or use of the
            // incoming data.
            return new NodeCanvas.Tasks.Actions.AddElementToList<MapLayoutSlot>();
        }

    }
    //RuleChangeLink
    public class NodeCanvas_Tasks_Actions_AddElementToList_RuleChangeLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddElementToList<RuleChangeLink>>, fsIAotConverter
    {
        //Version Info
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return _versionInfo;
            }
        }
        /// <summary>
        /// The RuleChangeLink variant of the shared five-member description. JsonName equals
        /// MemberName for every entry.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<RuleChangeLink>>" },
                new fsAotVersionInfo.Member() { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<RuleChangeLink>" },
                new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" },
            }
        };
        //Serialize
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.AddElementToList<RuleChangeLink> model, Dictionary<string, fsData> serialized)
        {
            fsResult fsResult = fsResult.Success;

            // targetList is a BBParameter that wraps a List<RuleChangeLink>. It is passed whole,
            // so the converter that SerializeMember selects decides how the inner list is written.
            fsResult += SerializeMember(serialized, null, "targetList", model.targetList, defaultModel.targetList);
            fsResult += SerializeMember(serialized, null, "targetElement", model.targetElement, defaultModel.targetElement);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            return fsResult;
        }
        private static NodeCanvas.Tasks.Actions.AddElementToList<RuleChangeLink> _defaultModel;
        /// <summary>
        /// The default RuleChangeLink task is created lazily on first read and shared by this class
        /// only.
        /// </summary>
        static NodeCanvas.Tasks.Actions.AddElementToList<RuleChangeLink> defaultModel { get { if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.AddElementToList<RuleChangeLink>(); } return _defaultModel; } }
        //Deserialize
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddElementToList<RuleChangeLink> model)
        {
            fsResult fsResult = fsResult.Success;

            var t_targetList = model.targetList;
            // Reads the whole BBParameter under the key targetList. The nested list is handled by
            // whichever converter DeserializeMember uses for that type.
            fsResult += DeserializeMember(data, null, "targetList", ref t_targetList);
            model.targetList = t_targetList;

            var t_targetElement = model.targetElement;
            fsResult += DeserializeMember(data, null, "targetElement", ref t_targetElement);
            model.targetElement = t_targetElement;

            var t__node = model._node;
            fsResult += DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;

            var t__isActive = model._isActive;
            fsResult += DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;

            var t_overrideAgent = model.overrideAgent;
            fsResult += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;

            return fsResult;
        }

        //Override Instanciator
        public override object CreateInstance(fsData data, Type storageType)
        {
            // Returns a new AddElementToList<RuleChangeLink>, which DoDeserialize then receives by
            // ref and fills.
            return new NodeCanvas.Tasks.Actions.AddElementToList<RuleChangeLink>();
        }

    }
    //Spice_Direction
    public class NodeCanvas_Tasks_Actions_AddElementToList_Spice_Direction__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddElementToList<Spice.Direction>>, fsIAotConverter
    {
        //Version Info
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return _versionInfo;
            }
        }
        /// <summary>
        /// Spice.Direction is written with its qualifier in both StorageType strings, while the
        /// converter class name uses an underscore in its place.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Spice.Direction>>" },
                new fsAotVersionInfo.Member() { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<Spice.Direction>" },
                new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" },
            }
        };
        //Serialize
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.AddElementToList<Spice.Direction> model, Dictionary<string, fsData> serialized)
        {
            fsResult fsResult = fsResult.Success;

            // The reference value for targetList comes from a default task whose element type is
            // Spice.Direction.
            fsResult += SerializeMember(serialized, null, "targetList", model.targetList, defaultModel.targetList);
            fsResult += SerializeMember(serialized, null, "targetElement", model.targetElement, defaultModel.targetElement);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            return fsResult;
        }
        private static NodeCanvas.Tasks.Actions.AddElementToList<Spice.Direction> _defaultModel;
        /// <summary>
        /// Lazily created default for the Spice.Direction converter. It is never replaced once set.
        /// </summary>
        static NodeCanvas.Tasks.Actions.AddElementToList<Spice.Direction> defaultModel { get { if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.AddElementToList<Spice.Direction>(); } return _defaultModel; } }
        //Deserialize
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddElementToList<Spice.Direction> model)
        {
            fsResult fsResult = fsResult.Success;

            var t_targetList = model.targetList;
            fsResult += DeserializeMember(data, null, "targetList", ref t_targetList);
            model.targetList = t_targetList;

            var t_targetElement = model.targetElement;
            // targetElement is a BBParameter<Spice.Direction>. The local keeps the existing value
            // if the read leaves it untouched.
            fsResult += DeserializeMember(data, null, "targetElement", ref t_targetElement);
            model.targetElement = t_targetElement;

            var t__node = model._node;
            fsResult += DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;

            var t__isActive = model._isActive;
            fsResult += DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;

            var t_overrideAgent = model.overrideAgent;
            fsResult += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;

            return fsResult;
        }

        //Override Instanciator
        public override object CreateInstance(fsData data, Type storageType)
        {
            // Returns a new AddElementToList<Spice.Direction> regardless of the data passed in.
            return new NodeCanvas.Tasks.Actions.AddElementToList<Spice.Direction>();
        }

    }
    //SpiceLink
    public class NodeCanvas_Tasks_Actions_AddElementToList_SpiceLink__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddElementToList<SpiceLink>>, fsIAotConverter
    {
        //Version Info
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return _versionInfo;
            }
        }
        /// <summary>
        /// SpiceLink replaces the element type in both BBParameter storage strings. The other three
        /// entries are the same as in every converter here.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<SpiceLink>>" },
                new fsAotVersionInfo.Member() { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<SpiceLink>" },
                new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" },
            }
        };
        //Serialize
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.AddElementToList<SpiceLink> model, Dictionary<string, fsData> serialized)
        {
            fsResult fsResult = fsResult.Success;

            // Same four keyed writes as in the other converters, compared against this class's
            // SpiceLink default task.
            fsResult += SerializeMember(serialized, null, "targetList", model.targetList, defaultModel.targetList);
            fsResult += SerializeMember(serialized, null, "targetElement", model.targetElement, defaultModel.targetElement);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            return fsResult;
        }
        private static NodeCanvas.Tasks.Actions.AddElementToList<SpiceLink> _defaultModel;
        /// <summary>
        /// One default AddElementToList&lt;SpiceLink&gt;, created on first access and reused
        /// afterwards.
        /// </summary>
        static NodeCanvas.Tasks.Actions.AddElementToList<SpiceLink> defaultModel { get { if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.AddElementToList<SpiceLink>(); } return _defaultModel; } }
        //Deserialize
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddElementToList<SpiceLink> model)
        {
            fsResult fsResult = fsResult.Success;

            var t_targetList = model.targetList;
            fsResult += DeserializeMember(data, null, "targetList", ref t_targetList);
            model.targetList = t_targetList;

            var t_targetElement = model.targetElement;
            // Reads targetElement under its JsonName and writes the result back to the task
            // regardless of success.
            fsResult += DeserializeMember(data, null, "targetElement", ref t_targetElement);
            model.targetElement = t_targetElement;

            var t__node = model._node;
            fsResult += DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;

            var t__isActive = model._isActive;
            fsResult += DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;

            var t_overrideAgent = model.overrideAgent;
            fsResult += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;

            return fsResult;
        }

        //Override Instanciator
        public override object CreateInstance(fsData data, Type storageType)
        {
            // Constructs the SpiceLink task directly. storageType is not consulted.
            return new NodeCanvas.Tasks.Actions.AddElementToList<SpiceLink>();
        }

    }
    //string
    public class NodeCanvas_Tasks_Actions_AddElementToList_string__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Actions.AddElementToList<string>>, fsIAotConverter
    {
        //Version Info
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return _versionInfo;
            }
        }
        /// <summary>
        /// With string as the element type, targetElement is stored as BBParameter&lt;string&gt;
        /// and targetList as BBParameter&lt;List&lt;string&gt;&gt;. The member set and keys are
        /// unchanged.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() { MemberName = "targetList", JsonName = "targetList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<string>>" },
                new fsAotVersionInfo.Member() { MemberName = "targetElement", JsonName = "targetElement", StorageType = "NodeCanvas.Framework.BBParameter<string>" },
                new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" },
            }
        };
        //Serialize
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Actions.AddElementToList<string> model, Dictionary<string, fsData> serialized)
        {
            fsResult fsResult = fsResult.Success;

            // The string converter writes the same keys, with reference values taken from its own
            // default task.
            fsResult += SerializeMember(serialized, null, "targetList", model.targetList, defaultModel.targetList);
            fsResult += SerializeMember(serialized, null, "targetElement", model.targetElement, defaultModel.targetElement);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            return fsResult;
        }
        private static NodeCanvas.Tasks.Actions.AddElementToList<string> _defaultModel;
        /// <summary>
        /// Lazily built default AddElementToList&lt;string&gt;. It is separate from the other six
        /// converters' defaults because this is a distinct class.
        /// </summary>
        static NodeCanvas.Tasks.Actions.AddElementToList<string> defaultModel { get { if (_defaultModel == null) { _defaultModel = new NodeCanvas.Tasks.Actions.AddElementToList<string>(); } return _defaultModel; } }
        //Deserialize
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Actions.AddElementToList<string> model)
        {
            fsResult fsResult = fsResult.Success;

            var t_targetList = model.targetList;
            // Same copy, read and write-back step as in the other converters, for a list of
            // strings wrapped in a BBParameter.
            fsResult += DeserializeMember(data, null, "targetList", ref t_targetList);
            model.targetList = t_targetList;

            var t_targetElement = model.targetElement;
            fsResult += DeserializeMember(data, null, "targetElement", ref t_targetElement);
            model.targetElement = t_targetElement;

            var t__node = model._node;
            fsResult += DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;

            var t__isActive = model._isActive;
            fsResult += DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;

            var t_overrideAgent = model.overrideAgent;
            fsResult += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;

            return fsResult;
        }

        //Override Instanciator
        public override object CreateInstance(fsData data, Type storageType)
        {
            // Returns a fresh AddElementToList<string>. As in the other converters, data and
            // storageType are not used.
            return new NodeCanvas.Tasks.Actions.AddElementToList<string>();
        }

    }
}
