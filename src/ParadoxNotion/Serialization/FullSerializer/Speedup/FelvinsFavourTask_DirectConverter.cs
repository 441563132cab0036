/*
 * Serializes FelvinsFavourTask member by member: three StringLink values named m_title, m_select
 * and m_cancel, then the node, active flag and agent override inherited from the task base.
 * DoSerialize emits the three StringLinks plus _isActive and overrideAgent, pairs each with the
 * same member on a lazily built default task, and merges the per-member results. DoDeserialize
 * reads all six keys, _node included, copying each through a local into the instance that
 * CreateInstance made.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class FelvinsFavourTask_DirectConverter : fsDirectConverter<FelvinsFavourTask>, fsIAotConverter {

        private static FelvinsFavourTask _defaultModel;
        /// <summary>
        /// The three StringLink entries differ only by name. These strings and the ones in both
        /// methods must stay in step, because a mismatch between the two methods would load one
        /// value into another field without any type error.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "m_title",
                    JsonName = "m_title",
                    StorageType = "StringLink"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_select",
                    JsonName = "m_select",
                    StorageType = "StringLink"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_cancel",
                    JsonName = "m_cancel",
                    StorageType = "StringLink"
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
        /// The default task is built on the first serialize call and reused after that, so all
        /// three StringLink defaults come from one instance.
        /// </summary>
        private static FelvinsFavourTask defaultModel => _defaultModel ??= new FelvinsFavourTask();

        protected override fsResult DoSerialize(FelvinsFavourTask model, Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            FelvinsFavourTask felvinsFavourTask = defaultModel;
            // Each StringLink is passed whole with its default counterpart. The null second
            // argument means no override converter, so the serializer picks one.
            fsResult += SerializeMember(serialized, null, "m_title", model.m_title, felvinsFavourTask.m_title, false);
            fsResult += SerializeMember(serialized, null, "m_select", model.m_select, felvinsFavourTask.m_select, false);
            fsResult += SerializeMember(serialized, null, "m_cancel", model.m_cancel, felvinsFavourTask.m_cancel, false);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, felvinsFavourTask._isActive, false);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, felvinsFavourTask.overrideAgent, false);
            return fsResult;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref FelvinsFavourTask model) {
            fsResult fsResult = fsResult.Success;
            // StringLink goes through a local like every other member, because a ref argument
            // needs a variable. The model's current StringLink is the starting value.
            StringLink stringLink = model.m_title;
            fsResult += DeserializeMember(data, null, "m_title", ref stringLink);
            model.m_title = stringLink;
            StringLink stringLink2 = model.m_select;
            fsResult += DeserializeMember(data, null, "m_select", ref stringLink2);
            model.m_select = stringLink2;
            StringLink stringLink3 = model.m_cancel;
            fsResult += DeserializeMember(data, null, "m_cancel", ref stringLink3);
            model.m_cancel = stringLink3;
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
        /// Nothing is taken from data or storageType; DoDeserialize is what fills the six members
        /// of the new task.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new FelvinsFavourTask();
        }
    }
}
