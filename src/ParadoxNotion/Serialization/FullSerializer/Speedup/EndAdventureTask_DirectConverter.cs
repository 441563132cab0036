/*
 * Writes and reads EndAdventureTask through explicit per-member calls instead of reflection. Three
 * members appear in _versionInfo and are read back by DoDeserialize, while DoSerialize writes two
 * of them, _isActive and overrideAgent. A lazily made default task supplies the comparison value
 * for each written member, and CreateInstance hands DoDeserialize a new task to fill.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class EndAdventureTask_DirectConverter : fsDirectConverter<EndAdventureTask>, fsIAotConverter {

        private static EndAdventureTask _defaultModel;
        /// <summary>
        /// The type and member names here are plain strings, so the compiler does not check them. A
        /// renamed or retyped field on EndAdventureTask must be updated by hand here and in the key
        /// strings of both methods.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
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

        private static EndAdventureTask defaultModel => _defaultModel ??= new EndAdventureTask();

        protected override fsResult DoSerialize(EndAdventureTask model, Dictionary<string, fsData> serialized) {
            // The result starts as success and each member call's result is merged in with +=, so
            // the caller sees messages from every member, not just the first.
            fsResult fsResult = fsResult.Success;
            EndAdventureTask endAdventureTask = defaultModel;
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, endAdventureTask._isActive, false);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, endAdventureTask.overrideAgent, false);
            return fsResult;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref EndAdventureTask model) {
            fsResult fsResult = fsResult.Success;
            // Reads follow the table order of _node, _isActive, then overrideAgent. Each goes
            // through a local because DeserializeMember takes a ref argument.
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
            return new EndAdventureTask();
        }
    }
}
