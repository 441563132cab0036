/*
 * Nine FullSerializer direct converters, one per condition task type, each turn a task into a
 * dictionary of fsData keyed by member name and back again by reading and assigning named members
 * directly. On load, the serializer calls CreateInstance to get a blank task and then
 * DoDeserialize to fill it. On save, it calls DoSerialize, which writes each member next to that
 * member's value on a shared default instance. Every converter reads the four members _invert,
 * _node, _isActive and overrideAgent and writes all of them except _node, and five converters add
 * task-specific members.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Framework;

#pragma warning disable 612, 618
#pragma warning disable 1591

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converts ConditionTaskDivineIntervention using only the four members every converter here
    /// shares. The other converters keep this same shape, with any task-specific members handled
    /// ahead of _invert in every list and method.
    /// </summary>
    public class ConditionTaskDivineIntervention_DirectConverter : fsDirectConverter<ConditionTaskDivineIntervention>, fsIAotConverter {
        /// <summary>
        /// Member layout reported through fsIAotConverter. IsConstructorPublic = true agrees with
        /// CreateInstance calling the public parameterless constructor. MemberName and JsonName are
        /// identical in every entry, so the dictionary keys used below are the member names
        /// themselves. StorageType is a type name held as a string, which this class never parses.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new[] {
                new fsAotVersionInfo.Member() {
                    // Entries follow the order in which DoDeserialize reads the members. Adding a
                    // member therefore means adding an entry here, a read in DoDeserialize and, if
                    // it is to be saved, a write in DoSerialize, all under the same key string.
                    MemberName = "_invert",
                    JsonName = "_invert",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                },
            }
        };
        
        /// <summary>
        /// Explicit interface implementation, so the property is visible only through an
        /// fsIAotConverter reference. It returns the one object built when this converter instance
        /// was constructed, not a new copy per read.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;
        
        
        /// <summary>
        /// Static, so one default task is shared by every instance of this converter class and
        /// every serialization it performs. It stays null until defaultModel is first read.
        /// </summary>
        private static ConditionTaskDivineIntervention _defaultModel;
        /// <summary>
        /// Builds the default task on first access and returns that same object on every later
        /// access, so the task constructor runs once instead of once per DoSerialize call.
        /// </summary>
        private static ConditionTaskDivineIntervention defaultModel {
            get {
                // No code in this class sets the field back to null, so after the first
                // construction this branch is not taken again.
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskDivineIntervention();
                }
                return _defaultModel;
            }
        }
        
        
        /// <summary>
        /// Writes the saved members of model into serialized and returns the combined outcome. Each
        /// SerializeMember call gets the model's value alongside the default task's value for the
        /// same member. _node is not among the writes, so the dictionary this produces has no _node
        /// key even though the version info lists one.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskDivineIntervention model, Dictionary<string, fsData> serialized) {
            // Starts as success, and each += folds in one member's result. There is no early
            // return, so a failure on one member does not stop the members after it from being
            // written.
            var result = fsResult.Success;
            // Reading the lazy property once into a local keeps the null check to one per call
            // rather than one per member.
            var fsMetaConditionTaskDivineIntervention0 = defaultModel;
            // Every call in this file passes null as the override converter type, so the
            // serializer chooses the converter for each member value itself.
            result += SerializeMember(serialized, null, "_invert", model._invert, fsMetaConditionTaskDivineIntervention0._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fsMetaConditionTaskDivineIntervention0._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fsMetaConditionTaskDivineIntervention0.overrideAgent);
            return result;
        }

        /// <summary>
        /// Fills the existing model from data and returns the combined result of all four reads;
        /// the model is passed by ref and is normally the blank task from CreateInstance. Each
        /// member goes through the same three steps: copy the current value into a local, let
        /// DeserializeMember overwrite the local by ref, then assign it back. This works whether
        /// the member is a field or a property.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskDivineIntervention model) {
            var result = fsResult.Success;
            
            // The local starts at the model's current value. If DeserializeMember leaves it as it
            // is, the assignment after it writes back the same value and the model is unchanged
            // for that member.
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            
            // _node is restored here even though DoSerialize in this class writes no _node key.
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;
            
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;
            
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;
            
            // No read is skipped on failure, so the result gathers the outcome of all four
            // members.
            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and builds a new ConditionTaskDivineIntervention with
        /// its public constructor. DoDeserialize then fills that object, so constructor-set values
        /// remain for any member DeserializeMember does not change.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskDivineIntervention();
        }
    }

    /// <summary>
    /// Handles ConditionTaskDungeonProgress: the four shared members plus m_dungeonProgress, whose
    /// storage type is a DungeonProgress type nested in the task class, and the int m_index. Both
    /// extras come first in every list and method.
    /// </summary>
    public class ConditionTaskDungeonProgress_DirectConverter : fsDirectConverter<ConditionTaskDungeonProgress>, fsIAotConverter {
        /// <summary>
        /// Six entries: the two task-specific members precede the shared four, matching the read
        /// order in DoDeserialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new[] {
                new fsAotVersionInfo.Member() {
                    MemberName = "m_dungeonProgress",
                    JsonName = "m_dungeonProgress",
                    StorageType = "ConditionTaskDungeonProgress.DungeonProgress"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "m_index",
                    JsonName = "m_index",
                    StorageType = "int"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_invert",
                    JsonName = "_invert",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                },
            }
        };
        
        /// <summary>
        /// Same explicit-interface access as in the other converters; this instance's list has six
        /// entries.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;
        
        
        /// <summary>
        /// Declared separately from the other converters' default tasks, so each task type gets its
        /// own shared default instance.
        /// </summary>
        private static ConditionTaskDungeonProgress _defaultModel;
        /// <summary>
        /// Built on first read and reused afterwards as a ConditionTaskDungeonProgress, so each
        /// default value passed to SerializeMember comes from the same task type as the model.
        /// </summary>
        private static ConditionTaskDungeonProgress defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskDungeonProgress();
                }
                return _defaultModel;
            }
        }
        
        
        /// <summary>
        /// Writes m_dungeonProgress and m_index before the three shared members it saves. The call
        /// order only decides insertion order into the dictionary. DoDeserialize looks each key up
        /// by name, so reordering these calls does not change what is read back.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskDungeonProgress model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var fsMetaConditionTaskDungeonProgress0 = defaultModel;
            // The default model's m_dungeonProgress is the value a freshly constructed task holds,
            // and that is what this write is paired with.
            result += SerializeMember(serialized, null, "m_dungeonProgress", model.m_dungeonProgress, fsMetaConditionTaskDungeonProgress0.m_dungeonProgress);
            result += SerializeMember(serialized, null, "m_index", model.m_index, fsMetaConditionTaskDungeonProgress0.m_index);
            result += SerializeMember(serialized, null, "_invert", model._invert, fsMetaConditionTaskDungeonProgress0._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fsMetaConditionTaskDungeonProgress0._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fsMetaConditionTaskDungeonProgress0.overrideAgent);
            return result;
        }

        /// <summary>
        /// Restores all six members by key, the two task-specific ones first, each through the
        /// local, ref read and write-back steps.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskDungeonProgress model) {
            var result = fsResult.Success;
            
            var m_dungeonProgress = model.m_dungeonProgress;
            result += DeserializeMember(data, null, "m_dungeonProgress", ref m_dungeonProgress);
            model.m_dungeonProgress = m_dungeonProgress;
            
            // For the int m_index the write-back always assigns, so whatever the local holds after
            // DeserializeMember becomes the model's value, including the unchanged starting value.
            var m_index = model.m_index;
            result += DeserializeMember(data, null, "m_index", ref m_index);
            model.m_index = m_index;
            
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;
            
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;
            
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;
            
            // Combines all six reads into one result for the caller.
            return result;
        }

        /// <summary>
        /// Returns a ConditionTaskDungeonProgress regardless of storageType. The data argument is
        /// not consulted, so all member values come from the later DoDeserialize call.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskDungeonProgress();
        }
    }

    /// <summary>
    /// Handles ConditionTaskEncounterCard, adding m_completed and m_revealed, each stored as a
    /// BBParameter&lt;bool&gt; object rather than a bare bool.
    /// </summary>
    public class ConditionTaskEncounterCard_DirectConverter : fsDirectConverter<ConditionTaskEncounterCard>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new[] {
                new fsAotVersionInfo.Member() {
                    // The storage type names the BBParameter<bool> wrapper class, not bool itself.
                    MemberName = "m_completed",
                    JsonName = "m_completed",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "m_revealed",
                    JsonName = "m_revealed",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_invert",
                    JsonName = "_invert",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                },
            }
        };
        
        /// <summary>
        /// Returns the six-entry list above for this encounter-card task.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;
        
        
        private static ConditionTaskEncounterCard _defaultModel;
        /// <summary>
        /// Lazily created default ConditionTaskEncounterCard. Its m_completed and m_revealed supply
        /// the default side of the two BBParameter writes in DoSerialize.
        /// </summary>
        private static ConditionTaskEncounterCard defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskEncounterCard();
                }
                return _defaultModel;
            }
        }
        
        
        /// <summary>
        /// Saves five of the six listed members: the two BBParameter&lt;bool&gt; members, then
        /// _invert, _isActive and overrideAgent, each next to the matching value from the shared
        /// default task.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskEncounterCard model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var fsMetaConditionTaskEncounterCard0 = defaultModel;
            result += SerializeMember(serialized, null, "m_completed", model.m_completed, fsMetaConditionTaskEncounterCard0.m_completed);
            result += SerializeMember(serialized, null, "m_revealed", model.m_revealed, fsMetaConditionTaskEncounterCard0.m_revealed);
            result += SerializeMember(serialized, null, "_invert", model._invert, fsMetaConditionTaskEncounterCard0._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fsMetaConditionTaskEncounterCard0._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fsMetaConditionTaskEncounterCard0.overrideAgent);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskEncounterCard model) {
            var result = fsResult.Success;
            
            // BBParameter<bool> is a class, so the local starts as a reference to the model's
            // existing parameter object. The assignment after the read stores whichever object the
            // local refers to at that point.
            var m_completed = model.m_completed;
            result += DeserializeMember(data, null, "m_completed", ref m_completed);
            model.m_completed = m_completed;
            
            var m_revealed = model.m_revealed;
            result += DeserializeMember(data, null, "m_revealed", ref m_revealed);
            model.m_revealed = m_revealed;
            
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;
            
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;
            
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;
            
            return result;
        }

        /// <summary>
        /// Parameterless construction only; DoDeserialize supplies m_completed, m_revealed and the
        /// shared members afterwards.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskEncounterCard();
        }
    }

    /// <summary>
    /// Handles ConditionTaskEncounterCardActivationCount, adding m_checkType, typed as the task's
    /// nested CountCheckType, and m_value, a BBParameter&lt;int&gt;.
    /// </summary>
    public class ConditionTaskEncounterCardActivationCount_DirectConverter : fsDirectConverter<ConditionTaskEncounterCardActivationCount>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new[] {
                new fsAotVersionInfo.Member() {
                    // The m_checkType key and member name also appear in the EquipmentCardDefence
                    // converter, but the storage type here names CountCheckType, so the two
                    // layouts describe different types under the same key.
                    MemberName = "m_checkType",
                    JsonName = "m_checkType",
                    StorageType = "ConditionTaskEncounterCardActivationCount.CountCheckType"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "m_value",
                    JsonName = "m_value",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_invert",
                    JsonName = "_invert",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                },
            }
        };
        
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;
        
        
        /// <summary>
        /// Default instance for this task type only; it is never shared with the
        /// EquipmentCardDefence converter despite the matching member names.
        /// </summary>
        private static ConditionTaskEncounterCardActivationCount _defaultModel;
        private static ConditionTaskEncounterCardActivationCount defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskEncounterCardActivationCount();
                }
                return _defaultModel;
            }
        }
        
        
        /// <summary>
        /// Writes m_checkType, then m_value, then three shared members, each paired with the
        /// corresponding value from this converter's own default task.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskEncounterCardActivationCount model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var fsMetaConditionTaskEncounterCardActivationCount0 = defaultModel;
            result += SerializeMember(serialized, null, "m_checkType", model.m_checkType, fsMetaConditionTaskEncounterCardActivationCount0.m_checkType);
            result += SerializeMember(serialized, null, "m_value", model.m_value, fsMetaConditionTaskEncounterCardActivationCount0.m_value);
            result += SerializeMember(serialized, null, "_invert", model._invert, fsMetaConditionTaskEncounterCardActivationCount0._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fsMetaConditionTaskEncounterCardActivationCount0._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fsMetaConditionTaskEncounterCardActivationCount0.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads m_checkType and m_value first, then the shared four, six reads in all, merging
        /// each result into one.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskEncounterCardActivationCount model) {
            var result = fsResult.Success;
            
            var m_checkType = model.m_checkType;
            result += DeserializeMember(data, null, "m_checkType", ref m_checkType);
            model.m_checkType = m_checkType;
            
            // Same write-back as the other members. For this BBParameter<int>, the model ends up
            // holding the object the local refers to after the read.
            var m_value = model.m_value;
            result += DeserializeMember(data, null, "m_value", ref m_value);
            model.m_value = m_value;
            
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;
            
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;
            
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;
            
            return result;
        }

        /// <summary>
        /// Returns a new ConditionTaskEncounterCardActivationCount; both arguments go unused.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskEncounterCardActivationCount();
        }
    }

    /// <summary>
    /// Handles ConditionTaskEncounterCardIsCampfire, which has no members beyond the shared four,
    /// so its layout, writes and reads match the DivineIntervention converter key for key.
    /// </summary>
    public class ConditionTaskEncounterCardIsCampfire_DirectConverter : fsDirectConverter<ConditionTaskEncounterCardIsCampfire>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new[] {
                new fsAotVersionInfo.Member() {
                    // Four entries, all shared; nothing task-specific is stored for this task
                    // type.
                    MemberName = "_invert",
                    JsonName = "_invert",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                },
            }
        };
        
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;
        
        
        private static ConditionTaskEncounterCardIsCampfire _defaultModel;
        /// <summary>
        /// Default campfire task, created once on first read. Only its _invert, _isActive and
        /// overrideAgent are used, and only in DoSerialize.
        /// </summary>
        private static ConditionTaskEncounterCardIsCampfire defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskEncounterCardIsCampfire();
                }
                return _defaultModel;
            }
        }
        
        
        /// <summary>
        /// Three writes; with no task-specific members, the output holds at most the keys _invert,
        /// _isActive and overrideAgent.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskEncounterCardIsCampfire model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var fsMetaConditionTaskEncounterCardIsCampfire0 = defaultModel;
            result += SerializeMember(serialized, null, "_invert", model._invert, fsMetaConditionTaskEncounterCardIsCampfire0._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fsMetaConditionTaskEncounterCardIsCampfire0._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fsMetaConditionTaskEncounterCardIsCampfire0.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads the shared four in layout order and assigns each back to the model, even when the
        /// value did not change.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskEncounterCardIsCampfire model) {
            var result = fsResult.Success;
            
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;
            
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;
            
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;
            
            return result;
        }

        /// <summary>
        /// Builds the task with its public parameterless constructor, as IsConstructorPublic = true
        /// in the layout states.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskEncounterCardIsCampfire();
        }
    }

    /// <summary>
    /// Handles ConditionTaskEncounterCardMapLayoutSlot, whose extra member m_condition is itself a
    /// ConditionTask&lt;MapLayoutSlot&gt;, so one condition task holds another.
    /// </summary>
    public class ConditionTaskEncounterCardMapLayoutSlot_DirectConverter : fsDirectConverter<ConditionTaskEncounterCardMapLayoutSlot>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new[] {
                new fsAotVersionInfo.Member() {
                    // Only m_condition itself is listed. The members of the inner condition are
                    // not described in this layout and are left to whatever converter the
                    // serializer uses for that member.
                    MemberName = "m_condition",
                    JsonName = "m_condition",
                    StorageType = "NodeCanvas.Framework.ConditionTask<MapLayoutSlot>"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_invert",
                    JsonName = "_invert",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                },
            }
        };
        
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;
        
        
        private static ConditionTaskEncounterCardMapLayoutSlot _defaultModel;
        /// <summary>
        /// Default map-slot task whose m_condition provides the default side of the
        /// nested-condition write.
        /// </summary>
        private static ConditionTaskEncounterCardMapLayoutSlot defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskEncounterCardMapLayoutSlot();
                }
                return _defaultModel;
            }
        }
        
        
        /// <summary>
        /// Writes m_condition first, passing the inner condition task object to SerializeMember as
        /// one member value, then the three shared members.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskEncounterCardMapLayoutSlot model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var fsMetaConditionTaskEncounterCardMapLayoutSlot0 = defaultModel;
            result += SerializeMember(serialized, null, "m_condition", model.m_condition, fsMetaConditionTaskEncounterCardMapLayoutSlot0.m_condition);
            result += SerializeMember(serialized, null, "_invert", model._invert, fsMetaConditionTaskEncounterCardMapLayoutSlot0._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fsMetaConditionTaskEncounterCardMapLayoutSlot0._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fsMetaConditionTaskEncounterCardMapLayoutSlot0.overrideAgent);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskEncounterCardMapLayoutSlot model) {
            var result = fsResult.Success;
            
            // The inner condition is a reference type, so the local starts as the model's existing
            // inner task. The write-back then stores whichever task the local holds after the
            // read.
            var m_condition = model.m_condition;
            result += DeserializeMember(data, null, "m_condition", ref m_condition);
            model.m_condition = m_condition;
            
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;
            
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;
            
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;
            
            return result;
        }

        /// <summary>
        /// Creates only the outer task; any inner condition in m_condition arrives during
        /// DoDeserialize, not here.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskEncounterCardMapLayoutSlot();
        }
    }

    /// <summary>
    /// Handles ConditionTaskEncounterCardRevealed with only the four shared members.
    /// </summary>
    public class ConditionTaskEncounterCardRevealed_DirectConverter : fsDirectConverter<ConditionTaskEncounterCardRevealed>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new[] {
                new fsAotVersionInfo.Member() {
                    // Same four entries, in the same order, as the other converters in this file
                    // that have no task-specific members.
                    MemberName = "_invert",
                    JsonName = "_invert",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                },
            }
        };
        
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;
        
        
        /// <summary>
        /// Own static default for the revealed-card task, created on first use.
        /// </summary>
        private static ConditionTaskEncounterCardRevealed _defaultModel;
        private static ConditionTaskEncounterCardRevealed defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskEncounterCardRevealed();
                }
                return _defaultModel;
            }
        }
        
        
        /// <summary>
        /// Saves _invert, _isActive and overrideAgent in that order; _node is not saved.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskEncounterCardRevealed model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var fsMetaConditionTaskEncounterCardRevealed0 = defaultModel;
            result += SerializeMember(serialized, null, "_invert", model._invert, fsMetaConditionTaskEncounterCardRevealed0._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fsMetaConditionTaskEncounterCardRevealed0._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fsMetaConditionTaskEncounterCardRevealed0.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads _invert, _node, _isActive and overrideAgent, adding each result to the running
        /// total.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskEncounterCardRevealed model) {
            var result = fsResult.Success;
            
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;
            
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;
            
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;
            
            return result;
        }

        /// <summary>
        /// Returns a new ConditionTaskEncounterCardRevealed without looking at data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskEncounterCardRevealed();
        }
    }

    /// <summary>
    /// Handles ConditionTaskEquipmentCardDefence, adding m_checkType of nested type
    /// DefenceCheckType and m_value as a BBParameter&lt;float&gt;. These are the same member names
    /// the ActivationCount converter uses, with different types.
    /// </summary>
    public class ConditionTaskEquipmentCardDefence_DirectConverter : fsDirectConverter<ConditionTaskEquipmentCardDefence>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new[] {
                new fsAotVersionInfo.Member() {
                    // DefenceCheckType names a type nested in ConditionTaskEquipmentCardDefence.
                    // The m_value entry below is a float parameter, where the activation-count
                    // task uses int.
                    MemberName = "m_checkType",
                    JsonName = "m_checkType",
                    StorageType = "ConditionTaskEquipmentCardDefence.DefenceCheckType"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "m_value",
                    JsonName = "m_value",
                    StorageType = "NodeCanvas.Framework.BBParameter<float>"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_invert",
                    JsonName = "_invert",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                },
            }
        };
        
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;
        
        
        private static ConditionTaskEquipmentCardDefence _defaultModel;
        /// <summary>
        /// Default defence task created once; its m_checkType and m_value are the default side for
        /// the two task-specific writes.
        /// </summary>
        private static ConditionTaskEquipmentCardDefence defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskEquipmentCardDefence();
                }
                return _defaultModel;
            }
        }
        
        
        /// <summary>
        /// Five writes in all, task-specific first; m_value is passed as the whole
        /// BBParameter&lt;float&gt; object from the model.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskEquipmentCardDefence model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var fsMetaConditionTaskEquipmentCardDefence0 = defaultModel;
            result += SerializeMember(serialized, null, "m_checkType", model.m_checkType, fsMetaConditionTaskEquipmentCardDefence0.m_checkType);
            result += SerializeMember(serialized, null, "m_value", model.m_value, fsMetaConditionTaskEquipmentCardDefence0.m_value);
            result += SerializeMember(serialized, null, "_invert", model._invert, fsMetaConditionTaskEquipmentCardDefence0._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fsMetaConditionTaskEquipmentCardDefence0._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fsMetaConditionTaskEquipmentCardDefence0.overrideAgent);
            return result;
        }

        /// <summary>
        /// Restores the same six member names as the ActivationCount converter, in the same order,
        /// but into the defence task's own member types.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskEquipmentCardDefence model) {
            var result = fsResult.Success;
            
            var m_checkType = model.m_checkType;
            result += DeserializeMember(data, null, "m_checkType", ref m_checkType);
            model.m_checkType = m_checkType;
            
            // The BBParameter<float> local starts as the model's current parameter object.
            // Assigning it back after the read leaves the model pointing at whatever object the
            // read left in the local.
            var m_value = model.m_value;
            result += DeserializeMember(data, null, "m_value", ref m_value);
            model.m_value = m_value;
            
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;
            
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;
            
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;
            
            return result;
        }

        /// <summary>
        /// Always a new ConditionTaskEquipmentCardDefence; the checked values come only from
        /// DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskEquipmentCardDefence();
        }
    }

    /// <summary>
    /// Handles ConditionTaskEstrellasAllegiance, which, like the campfire and revealed-card tasks,
    /// stores only the four shared members.
    /// </summary>
    public class ConditionTaskEstrellasAllegiance_DirectConverter : fsDirectConverter<ConditionTaskEstrellasAllegiance>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new[] {
                new fsAotVersionInfo.Member() {
                    // Last of the layouts with no task-specific members; its entries match the
                    // other three such layouts key for key.
                    MemberName = "_invert",
                    JsonName = "_invert",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                },
            }
        };
        
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;
        
        
        private static ConditionTaskEstrellasAllegiance _defaultModel;
        /// <summary>
        /// Default allegiance task, created on the first read of defaultModel and never cleared by
        /// this class.
        /// </summary>
        private static ConditionTaskEstrellasAllegiance defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskEstrellasAllegiance();
                }
                return _defaultModel;
            }
        }
        
        
        /// <summary>
        /// Writes three of the four shared members, pairing each with the default task's value.
        /// </summary>
        protected override fsResult DoSerialize(ConditionTaskEstrellasAllegiance model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var fsMetaConditionTaskEstrellasAllegiance0 = defaultModel;
            result += SerializeMember(serialized, null, "_invert", model._invert, fsMetaConditionTaskEstrellasAllegiance0._invert);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, fsMetaConditionTaskEstrellasAllegiance0._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fsMetaConditionTaskEstrellasAllegiance0.overrideAgent);
            return result;
        }

        /// <summary>
        /// Reads the four shared members by key into the existing model and returns their combined
        /// result.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskEstrellasAllegiance model) {
            var result = fsResult.Success;
            
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            
            var _node = model._node;
            result += DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;
            
            var _isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;
            
            var overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;
            
            return result;
        }

        /// <summary>
        /// Builds a new ConditionTaskEstrellasAllegiance for DoDeserialize to fill; data and
        /// storageType are unused.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskEstrellasAllegiance();
        }
    }
}
