/*
 * Converts six NodeCanvas task types to and from FullSerializer's dictionary form through
 * hand-written converters, so no reflection is needed. Each converter follows the same pattern.
 * CreateInstance builds an empty task. DoDeserialize then copies each named entry into the
 * matching member of that task. DoSerialize writes the members out in a fixed order, pairing each
 * value with the same member of a single lazily built default task. The AOT version info lists
 * every member with its JSON key and storage type string. A member added to a task has to appear
 * in all three places.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// Handles GetEquipmentStatTask, whose own members are an EquipmentCard.EquipmentStatType value
    /// and an int blackboard parameter. These sit alongside the _node, _isActive and overrideAgent
    /// members that every converter here handles.
    /// </summary>
    public class GetEquipmentStatTask_DirectConverter : fsDirectConverter<GetEquipmentStatTask>, fsIAotConverter
    {
        /// <summary>
        /// Backing store for defaultModel. It is static, so one instance is shared by every
        /// GetEquipmentStatTask_DirectConverter object. It stays null until the first serialize
        /// call.
        /// </summary>
        static GetEquipmentStatTask _defaultModel;
        /// <summary>
        /// Built per converter instance and exposed only through fsIAotConverter.VersionInfo.
        /// JsonName equals MemberName in every entry, so the JSON keys are the field names. The
        /// entries follow the order DoDeserialize reads them in. Renaming a field without updating
        /// both the entry and the string keys below would break the mapping.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new[]{
                new fsAotVersionInfo.Member { MemberName = "m_equipmentStatType", JsonName = "m_equipmentStatType", StorageType = "EquipmentCard.EquipmentStatType" },
                new fsAotVersionInfo.Member { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<int>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
        };

        /// <summary>
        /// Parameterless; all setup happens in the _versionInfo field initializer.
        /// </summary>
        public GetEquipmentStatTask_DirectConverter() { }

        /// <summary>
        /// Explicit interface implementation, so the version info is reachable only through an
        /// fsIAotConverter reference, not through the converter's own type.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Creates the task with its parameterless constructor on first access and returns the same
        /// object afterwards. It serves as the reference values passed to SerializeMember, so
        /// nothing should modify it.
        /// </summary>
        static GetEquipmentStatTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new GetEquipmentStatTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes four entries into the dictionary it is given. Each SerializeMember call adds its
        /// outcome to result, so a failure on one member does not stop the later ones from being
        /// written. There is no SerializeMember call for _node, so the output has no _node key even
        /// though the version info lists it.
        /// </summary>
        protected override fsResult DoSerialize(GetEquipmentStatTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // Fetched once here so the lazy construction in defaultModel happens at most once, not
            // once per member.
            var smModel = defaultModel;


            // Each call passes the model's value together with the same member of the default
            // task, with null in the converter override slot and false as the last flag.
            result += SerializeMember(serialized, null, "m_equipmentStatType", model.m_equipmentStatType, smModel.m_equipmentStatType, false);
            result += SerializeMember(serialized, null, "m_target", model.m_target, smModel.m_target, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, smModel._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, smModel.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Fills an existing model in place, member by member. It reads five keys, one more than
        /// DoSerialize writes, because _node is read here as well. Every read is attempted whatever
        /// the earlier ones returned, and the combined result is returned at the end.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref GetEquipmentStatTask model)
        {
            var result = fsResult.Success;

            {
                // The member is copied into a local first because DeserializeMember takes it by
                // ref. Seeding the local with the model's current value means whatever
                // DeserializeMember leaves in it is assigned back unchanged.
                EquipmentCard.EquipmentStatType __m_equipmentStatType = model.m_equipmentStatType;
                result += DeserializeMember(data, null, "m_equipmentStatType", ref __m_equipmentStatType);
                model.m_equipmentStatType = __m_equipmentStatType;
            }
            {
                NodeCanvas.Framework.BBParameter<int> __m_target = model.m_target;
                result += DeserializeMember(data, null, "m_target", ref __m_target);
                model.m_target = __m_target;
            }
            {
                // _node is read here even though DoSerialize never writes a "_node" entry, so any
                // value it gets comes from data produced elsewhere.
                NodeCanvas.Framework.Node ___node = model._node;
                result += DeserializeMember(data, null, "_node", ref ___node);
                model._node = ___node;
            }
            {
                bool ___isActive = model._isActive;
                result += DeserializeMember(data, null, "_isActive", ref ___isActive);
                model._isActive = ___isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent __overrideAgent = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", ref __overrideAgent);
                model.overrideAgent = __overrideAgent;
            }

            // Holds the outcome of all five reads merged together, not just the last one.
            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and always returns a fresh GetEquipmentStatTask. The
        /// members are filled afterwards by DoDeserialize through its ref parameter.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new GetEquipmentStatTask();
        }
    }

    /// <summary>
    /// Handles GetGridPositionFromSpiceTask, whose only own member is a blackboard parameter of
    /// UnityEngine.Vector2. The rest of the class has the same shape as the converter above.
    /// </summary>
    public class GetGridPositionFromSpiceTask_DirectConverter : fsDirectConverter<GetGridPositionFromSpiceTask>, fsIAotConverter
    {
        /// <summary>
        /// Static and separate from the other converters' defaults. It is filled on the first
        /// serialize call for this task type.
        /// </summary>
        static GetGridPositionFromSpiceTask _defaultModel;
        /// <summary>
        /// Four entries: m_target plus the three shared task members, each stored under its own
        /// field name.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new[]{
                new fsAotVersionInfo.Member { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
        };

        public GetGridPositionFromSpiceTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Built on first use and then reused for every later DoSerialize call on any instance of
        /// this converter.
        /// </summary>
        static GetGridPositionFromSpiceTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new GetGridPositionFromSpiceTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes three entries: m_target, _isActive and overrideAgent. _node is left out here too,
        /// so the written keys are a subset of the four in the version info.
        /// </summary>
        protected override fsResult DoSerialize(GetGridPositionFromSpiceTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var smModel = defaultModel;


            result += SerializeMember(serialized, null, "m_target", model.m_target, smModel.m_target, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, smModel._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, smModel.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Reads m_target, _node, _isActive and overrideAgent in that order. Each read goes through
        /// a local copy that is assigned back, and every outcome is merged into result.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref GetGridPositionFromSpiceTask model)
        {
            var result = fsResult.Success;

            {
                // The local starts from the model's current Vector2 parameter, so the value
                // assigned back is whatever DeserializeMember leaves in it.
                NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> __m_target = model.m_target;
                result += DeserializeMember(data, null, "m_target", ref __m_target);
                model.m_target = __m_target;
            }
            {
                NodeCanvas.Framework.Node ___node = model._node;
                result += DeserializeMember(data, null, "_node", ref ___node);
                model._node = ___node;
            }
            {
                bool ___isActive = model._isActive;
                result += DeserializeMember(data, null, "_isActive", ref ___isActive);
                model._isActive = ___isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent __overrideAgent = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", ref __overrideAgent);
                model.overrideAgent = __overrideAgent;
            }

            return result;
        }

        /// <summary>
        /// Always returns a new GetGridPositionFromSpiceTask regardless of its arguments;
        /// DoDeserialize fills it in afterwards.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new GetGridPositionFromSpiceTask();
        }
    }

    /// <summary>
    /// Handles GetMapLayoutSlotFromCardTask. Its own member, m_target, is a blackboard parameter of
    /// MapLayoutSlot.
    /// </summary>
    public class GetMapLayoutSlotFromCardTask_DirectConverter : fsDirectConverter<GetMapLayoutSlotFromCardTask>, fsIAotConverter
    {
        static GetMapLayoutSlotFromCardTask _defaultModel;
        /// <summary>
        /// Same four-entry layout as the previous converter, with the m_target storage type changed
        /// to BBParameter&lt;MapLayoutSlot&gt;.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new[]{
                new fsAotVersionInfo.Member { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
        };

        public GetMapLayoutSlotFromCardTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Lazily created shared default. Its m_target is the reference value handed to
        /// SerializeMember for this type.
        /// </summary>
        static GetMapLayoutSlotFromCardTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new GetMapLayoutSlotFromCardTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes three of the four members listed in the version info, leaving out _node, and adds
        /// up each outcome.
        /// </summary>
        protected override fsResult DoSerialize(GetMapLayoutSlotFromCardTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var smModel = defaultModel;


            result += SerializeMember(serialized, null, "m_target", model.m_target, smModel.m_target, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, smModel._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, smModel.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Restores four members, including _node, one local copy at a time. A failing read does
        /// not skip the members after it.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref GetMapLayoutSlotFromCardTask model)
        {
            var result = fsResult.Success;

            {
                NodeCanvas.Framework.BBParameter<MapLayoutSlot> __m_target = model.m_target;
                result += DeserializeMember(data, null, "m_target", ref __m_target);
                model.m_target = __m_target;
            }
            {
                NodeCanvas.Framework.Node ___node = model._node;
                result += DeserializeMember(data, null, "_node", ref ___node);
                model._node = ___node;
            }
            {
                bool ___isActive = model._isActive;
                result += DeserializeMember(data, null, "_isActive", ref ___isActive);
                model._isActive = ___isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent __overrideAgent = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", ref __overrideAgent);
                model.overrideAgent = __overrideAgent;
            }

            return result;
        }

        /// <summary>
        /// Constructs an empty GetMapLayoutSlotFromCardTask, which DoDeserialize then fills in;
        /// data and storageType are not consulted.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new GetMapLayoutSlotFromCardTask();
        }
    }

    /// <summary>
    /// Handles GetMapLayoutSlotFromSpiceTask. Its member list and storage types match the
    /// card-based converter above exactly; only the task type differs.
    /// </summary>
    public class GetMapLayoutSlotFromSpiceTask_DirectConverter : fsDirectConverter<GetMapLayoutSlotFromSpiceTask>, fsIAotConverter
    {
        static GetMapLayoutSlotFromSpiceTask _defaultModel;
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new[]{
                new fsAotVersionInfo.Member { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
        };

        public GetMapLayoutSlotFromSpiceTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// One shared default per task type. It is not shared with the card-based converter even
        /// though the members are the same.
        /// </summary>
        static GetMapLayoutSlotFromSpiceTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new GetMapLayoutSlotFromSpiceTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes m_target, _isActive and overrideAgent in that order. The dictionary is built from
        /// the model's values, with the default task's members passed alongside.
        /// </summary>
        protected override fsResult DoSerialize(GetMapLayoutSlotFromSpiceTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var smModel = defaultModel;


            result += SerializeMember(serialized, null, "m_target", model.m_target, smModel.m_target, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, smModel._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, smModel.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Reads the four listed members back into the existing model and returns their combined
        /// result.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref GetMapLayoutSlotFromSpiceTask model)
        {
            var result = fsResult.Success;

            {
                NodeCanvas.Framework.BBParameter<MapLayoutSlot> __m_target = model.m_target;
                result += DeserializeMember(data, null, "m_target", ref __m_target);
                model.m_target = __m_target;
            }
            {
                NodeCanvas.Framework.Node ___node = model._node;
                result += DeserializeMember(data, null, "_node", ref ___node);
                model._node = ___node;
            }
            {
                bool ___isActive = model._isActive;
                result += DeserializeMember(data, null, "_isActive", ref ___isActive);
                model._isActive = ___isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent __overrideAgent = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", ref __overrideAgent);
                model.overrideAgent = __overrideAgent;
            }

            return result;
        }

        /// <summary>
        /// Returns a new GetMapLayoutSlotFromSpiceTask every time, with no use of the incoming
        /// data.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new GetMapLayoutSlotFromSpiceTask();
        }
    }

    /// <summary>
    /// Handles GetMapLayoutSlotTask. Its own members are a single MapLayoutSlot parameter, a
    /// parameter holding a List of MapLayoutSlot, and a nested ConditionTask, making six members in
    /// total.
    /// </summary>
    public class GetMapLayoutSlotTask_DirectConverter : fsDirectConverter<GetMapLayoutSlotTask>, fsIAotConverter
    {
        static GetMapLayoutSlotTask _defaultModel;
        /// <summary>
        /// Six entries. m_allSlots carries a generic List inside a blackboard parameter, and
        /// m_condition is stored under the base ConditionTask type, not under a specific condition
        /// class.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new[]{
                new fsAotVersionInfo.Member { MemberName = "m_mapLayoutSlot", JsonName = "m_mapLayoutSlot", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" },
                new fsAotVersionInfo.Member { MemberName = "m_allSlots", JsonName = "m_allSlots", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>>" },
                new fsAotVersionInfo.Member { MemberName = "m_condition", JsonName = "m_condition", StorageType = "NodeCanvas.Framework.ConditionTask" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
        };

        public GetMapLayoutSlotTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Shared default GetMapLayoutSlotTask, created once. Its list parameter and condition are
        /// the reference values for DoSerialize.
        /// </summary>
        static GetMapLayoutSlotTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new GetMapLayoutSlotTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes five entries, leaving out _node. The order matches the version info with _node
        /// removed.
        /// </summary>
        protected override fsResult DoSerialize(GetMapLayoutSlotTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var smModel = defaultModel;


            result += SerializeMember(serialized, null, "m_mapLayoutSlot", model.m_mapLayoutSlot, smModel.m_mapLayoutSlot, false);
            result += SerializeMember(serialized, null, "m_allSlots", model.m_allSlots, smModel.m_allSlots, false);
            // The nested condition is passed as a whole object, so how its contents are written
            // depends on the serializer handling ConditionTask.
            result += SerializeMember(serialized, null, "m_condition", model.m_condition, smModel.m_condition, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, smModel._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, smModel.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Reads all six listed members, including the list parameter, the nested condition and
        /// _node. Each is read into a local and assigned back, and the outcomes are merged.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref GetMapLayoutSlotTask model)
        {
            var result = fsResult.Success;

            {
                NodeCanvas.Framework.BBParameter<MapLayoutSlot> __m_mapLayoutSlot = model.m_mapLayoutSlot;
                result += DeserializeMember(data, null, "m_mapLayoutSlot", ref __m_mapLayoutSlot);
                model.m_mapLayoutSlot = __m_mapLayoutSlot;
            }
            {
                // The local starts from the model's current list parameter. The value assigned
                // back is whatever DeserializeMember leaves in it after reading "m_allSlots".
                NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>> __m_allSlots = model.m_allSlots;
                result += DeserializeMember(data, null, "m_allSlots", ref __m_allSlots);
                model.m_allSlots = __m_allSlots;
            }
            {
                // Declared as the base ConditionTask, so the local can hold whichever condition
                // object DeserializeMember produces.
                NodeCanvas.Framework.ConditionTask __m_condition = model.m_condition;
                result += DeserializeMember(data, null, "m_condition", ref __m_condition);
                model.m_condition = __m_condition;
            }
            {
                NodeCanvas.Framework.Node ___node = model._node;
                result += DeserializeMember(data, null, "_node", ref ___node);
                model._node = ___node;
            }
            {
                bool ___isActive = model._isActive;
                result += DeserializeMember(data, null, "_isActive", ref ___isActive);
                model._isActive = ___isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent __overrideAgent = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", ref __overrideAgent);
                model.overrideAgent = __overrideAgent;
            }

            return result;
        }

        /// <summary>
        /// Always a new GetMapLayoutSlotTask, ignoring its arguments. The nested condition and list
        /// come only from DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new GetMapLayoutSlotTask();
        }
    }

    /// <summary>
    /// Handles GetMapWallBetweenTask, the largest member set here. It has a selection mode, two
    /// Vector2 positions, two MapLayoutSlot parameters, a MapLayoutMapWall parameter and a
    /// direction, plus the three shared task members.
    /// </summary>
    public class GetMapWallBetweenTask_DirectConverter : fsDirectConverter<GetMapWallBetweenTask>, fsIAotConverter
    {
        static GetMapWallBetweenTask _defaultModel;
        /// <summary>
        /// Ten entries. The two enum-typed parameters are named by their nested types inside
        /// GetMapWallBetweenTask. The A and B pairs are stored under separate keys, so swapping
        /// them in data swaps them in the task.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new[]{
                new fsAotVersionInfo.Member { MemberName = "m_selectionMode", JsonName = "m_selectionMode", StorageType = "NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.SelectionMode>" },
                new fsAotVersionInfo.Member { MemberName = "m_positionA", JsonName = "m_positionA", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>" },
                new fsAotVersionInfo.Member { MemberName = "m_positionB", JsonName = "m_positionB", StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>" },
                new fsAotVersionInfo.Member { MemberName = "m_slotA", JsonName = "m_slotA", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" },
                new fsAotVersionInfo.Member { MemberName = "m_slotB", JsonName = "m_slotB", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" },
                new fsAotVersionInfo.Member { MemberName = "m_mapLayoutMapWall", JsonName = "m_mapLayoutMapWall", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutMapWall>" },
                new fsAotVersionInfo.Member { MemberName = "m_direction", JsonName = "m_direction", StorageType = "NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.Direction>" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } }
        };

        public GetMapWallBetweenTask_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Lazily built default GetMapWallBetweenTask. It supplies the reference value for each of
        /// the nine members DoSerialize writes.
        /// </summary>
        static GetMapWallBetweenTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new GetMapWallBetweenTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes nine entries in version-info order, with _node skipped. Every outcome is added to
        /// result, so all nine calls run even if an earlier one fails.
        /// </summary>
        protected override fsResult DoSerialize(GetMapWallBetweenTask model, System.Collections.Generic.Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            var smModel = defaultModel;


            // Selection mode is written first. Positions, slots, wall and direction follow as
            // separate keys, each paired with the default task's matching member.
            result += SerializeMember(serialized, null, "m_selectionMode", model.m_selectionMode, smModel.m_selectionMode, false);
            result += SerializeMember(serialized, null, "m_positionA", model.m_positionA, smModel.m_positionA, false);
            result += SerializeMember(serialized, null, "m_positionB", model.m_positionB, smModel.m_positionB, false);
            result += SerializeMember(serialized, null, "m_slotA", model.m_slotA, smModel.m_slotA, false);
            result += SerializeMember(serialized, null, "m_slotB", model.m_slotB, smModel.m_slotB, false);
            result += SerializeMember(serialized, null, "m_mapLayoutMapWall", model.m_mapLayoutMapWall, smModel.m_mapLayoutMapWall, false);
            result += SerializeMember(serialized, null, "m_direction", model.m_direction, smModel.m_direction, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, smModel._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, smModel.overrideAgent, false);

            return result;
        }

        /// <summary>
        /// Reads all ten listed members in version-info order, each through a local copy assigned
        /// back to the model. It returns the merged outcome of the ten reads.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref GetMapWallBetweenTask model)
        {
            var result = fsResult.Success;

            {
                // The local is typed with the task's nested SelectionMode enum inside the
                // blackboard parameter, the same type declared in the version info entry.
                NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.SelectionMode> __m_selectionMode = model.m_selectionMode;
                result += DeserializeMember(data, null, "m_selectionMode", ref __m_selectionMode);
                model.m_selectionMode = __m_selectionMode;
            }
            {
                NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> __m_positionA = model.m_positionA;
                result += DeserializeMember(data, null, "m_positionA", ref __m_positionA);
                model.m_positionA = __m_positionA;
            }
            {
                NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> __m_positionB = model.m_positionB;
                result += DeserializeMember(data, null, "m_positionB", ref __m_positionB);
                model.m_positionB = __m_positionB;
            }
            {
                NodeCanvas.Framework.BBParameter<MapLayoutSlot> __m_slotA = model.m_slotA;
                result += DeserializeMember(data, null, "m_slotA", ref __m_slotA);
                model.m_slotA = __m_slotA;
            }
            {
                NodeCanvas.Framework.BBParameter<MapLayoutSlot> __m_slotB = model.m_slotB;
                result += DeserializeMember(data, null, "m_slotB", ref __m_slotB);
                model.m_slotB = __m_slotB;
            }
            {
                NodeCanvas.Framework.BBParameter<MapLayoutMapWall> __m_mapLayoutMapWall = model.m_mapLayoutMapWall;
                result += DeserializeMember(data, null, "m_mapLayoutMapWall", ref __m_mapLayoutMapWall);
                model.m_mapLayoutMapWall = __m_mapLayoutMapWall;
            }
            {
                NodeCanvas.Framework.BBParameter<GetMapWallBetweenTask.Direction> __m_direction = model.m_direction;
                result += DeserializeMember(data, null, "m_direction", ref __m_direction);
                model.m_direction = __m_direction;
            }
            {
                // As in the other converters, _node is read here but has no matching
                // SerializeMember call above.
                NodeCanvas.Framework.Node ___node = model._node;
                result += DeserializeMember(data, null, "_node", ref ___node);
                model._node = ___node;
            }
            {
                bool ___isActive = model._isActive;
                result += DeserializeMember(data, null, "_isActive", ref ___isActive);
                model._isActive = ___isActive;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent __overrideAgent = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", ref __overrideAgent);
                model.overrideAgent = __overrideAgent;
            }

            return result;
        }

        /// <summary>
        /// Returns a fresh GetMapWallBetweenTask without looking at data or storageType; all ten
        /// members are set later by DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new GetMapWallBetweenTask();
        }
    }
}
