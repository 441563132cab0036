/*
 * Maps FakeMoveTask to serialized data and back: an int step count and a bool flag, both held as
 * blackboard parameters, followed by the base task fields. DoSerialize writes m_steps,
 * m_ignoreCompanion, _isActive and overrideAgent, each with the matching value from a shared
 * default task. DoDeserialize reads those four and _node as well. CreateInstance and the
 * _versionInfo table, which marks the constructor public, let the serializer build and describe
 * the type without reflection.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion;
using ParadoxNotion.Design;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class FakeMoveTask_DirectConverter : fsDirectConverter<FakeMoveTask>, fsIAotConverter {

        private static FakeMoveTask _defaultModel;
        /// <summary>
        /// The table has five entries in the order DoDeserialize reads them. DoSerialize keeps that
        /// order but skips _node.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "m_steps",
                    JsonName = "m_steps",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_ignoreCompanion",
                    JsonName = "m_ignoreCompanion",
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
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        private static FakeMoveTask defaultModel => _defaultModel ??= new FakeMoveTask();

        protected override fsResult DoSerialize(FakeMoveTask model, Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            FakeMoveTask fakeMoveTask = defaultModel;
            // Each call adds one key, named after the member, to serialized. The fourth argument
            // is the corresponding value on the default task, and the trailing false is passed
            // identically for every member.
            fsResult += SerializeMember(serialized, null, "m_steps", model.m_steps, fakeMoveTask.m_steps, false);
            fsResult += SerializeMember(serialized, null, "m_ignoreCompanion", model.m_ignoreCompanion, fakeMoveTask.m_ignoreCompanion, false);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, fakeMoveTask._isActive, false);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fakeMoveTask.overrideAgent, false);
            return fsResult;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref FakeMoveTask model) {
            fsResult fsResult = fsResult.Success;
            // BBParameter<int> and BBParameter<bool> are read as whole objects. The model's
            // current parameters are the starting values, and they are then replaced by what the
            // locals hold.
            BBParameter<int> bBParameter = model.m_steps;
            fsResult += DeserializeMember(data, null, "m_steps", ref bBParameter);
            model.m_steps = bBParameter;
            BBParameter<bool> bBParameter2 = model.m_ignoreCompanion;
            fsResult += DeserializeMember(data, null, "m_ignoreCompanion", ref bBParameter2);
            model.m_ignoreCompanion = bBParameter2;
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

        /// <summary>
        /// A plain new FakeMoveTask is returned regardless of the incoming data. The step count and
        /// flag therefore hold the constructor's values until DoDeserialize overwrites them.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new FakeMoveTask();
        }
    }
}
