/*
 * Serializes EquipDefaultEquipmentTask by hand. Its members are two blackboard parameters, an
 * equipment type and a list of card links, plus the base task's node, active flag and agent
 * override. DoSerialize writes four of the five members listed in _versionInfo, leaving out _node,
 * each next to the same member of a shared default task. DoDeserialize reads all five keys, in
 * table order, into the task that CreateInstance builds. The return values of the member calls are
 * merged into one fsResult.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class EquipDefaultEquipmentTask_DirectConverter : fsDirectConverter<EquipDefaultEquipmentTask>, fsIAotConverter {

        private static EquipDefaultEquipmentTask _defaultModel;
        /// <summary>
        /// The StorageType strings spell out nested generic types, such as a BBParameter wrapping a
        /// List of CardLink. They must track the declared types of the task's fields, because
        /// nothing in this class compares them against the class itself.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "m_equipmentType",
                    JsonName = "m_equipmentType",
                    StorageType = "NodeCanvas.Framework.BBParameter<Equipment.EquipmentType>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_unequippedCards",
                    JsonName = "m_unequippedCards",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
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
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// The default task is held in a static field and built once, so all converter instances
        /// share it. Its public parameterless constructor sets the values that each write is
        /// compared against.
        /// </summary>
        private static EquipDefaultEquipmentTask defaultModel => _defaultModel ??= new EquipDefaultEquipmentTask();

        protected override fsResult DoSerialize(EquipDefaultEquipmentTask model, Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            EquipDefaultEquipmentTask equipDefaultEquipmentTask = defaultModel;
            fsResult += SerializeMember(serialized, null, "m_equipmentType", model.m_equipmentType, equipDefaultEquipmentTask.m_equipmentType, false);
            // The whole BBParameter holding the list is passed. Because the second argument is
            // null, no override converter is given, and the serializer chooses how the list and
            // its CardLink entries are written.
            fsResult += SerializeMember(serialized, null, "m_unequippedCards", model.m_unequippedCards, equipDefaultEquipmentTask.m_unequippedCards, false);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, equipDefaultEquipmentTask._isActive, false);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, equipDefaultEquipmentTask.overrideAgent, false);
            return fsResult;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref EquipDefaultEquipmentTask model) {
            fsResult fsResult = fsResult.Success;
            BBParameter<Equipment.EquipmentType> bBParameter = model.m_equipmentType;
            fsResult += DeserializeMember(data, null, "m_equipmentType", ref bBParameter);
            model.m_equipmentType = bBParameter;
            // The model's existing BBParameter reference is the starting value. After the call,
            // the model holds whatever reference the local has, which can be a new object.
            BBParameter<List<CardLink>> bBParameter2 = model.m_unequippedCards;
            fsResult += DeserializeMember(data, null, "m_unequippedCards", ref bBParameter2);
            model.m_unequippedCards = bBParameter2;
            Node node = model._node;
            fsResult += DeserializeMember(data, null, "_node", ref node);
            model._node = node;
            bool isActive = model._isActive;
            fsResult += DeserializeMember(data, null, "_isActive", ref isActive);
            model._isActive = isActive;
            Task.TaskAgent taskAgent = model.overrideAgent;
            fsResult += DeserializeMember(data, null, "overrideAgent", ref taskAgent);
            model.overrideAgent = taskAgent;
            return fsResult;
        }

        public override object CreateInstance(fsData data, Type storageType) {
            return new EquipDefaultEquipmentTask();
        }
    }
}
