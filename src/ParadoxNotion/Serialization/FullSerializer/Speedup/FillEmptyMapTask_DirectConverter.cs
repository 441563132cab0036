/*
 * Reads and writes FillEmptyMapTask without reflection. Its members are a CardLink for the
 * encounter card prefab, a blackboard parameter holding a list of CardLinks, three plain bool
 * flags, and the base task's node, active flag and agent override. DoSerialize emits seven of the
 * eight members listed in _versionInfo, all but _node, each beside the matching value of a shared
 * default task, and folds the per-member results together with +=. DoDeserialize walks all eight
 * keys in table order, copying each through a local, into the task that CreateInstance creates.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class FillEmptyMapTask_DirectConverter : fsDirectConverter<FillEmptyMapTask>, fsIAotConverter {

        private static FillEmptyMapTask _defaultModel;
        /// <summary>
        /// There are eight entries. m_skipZoom, m_hidden and m_complete are stored as raw bool,
        /// while m_bbNewCards is wrapped in a BBParameter. Changing a field between a plain value
        /// and a parameter therefore means updating the StorageType here and the local's type in
        /// DoDeserialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "m_encounterCardPrefab",
                    JsonName = "m_encounterCardPrefab",
                    StorageType = "CardLink"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_bbNewCards",
                    JsonName = "m_bbNewCards",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_skipZoom",
                    JsonName = "m_skipZoom",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_hidden",
                    JsonName = "m_hidden",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_complete",
                    JsonName = "m_complete",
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
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// The default task is shared and lazily created. Its constructor-set values are the ones
        /// that all seven written members are compared against.
        /// </summary>
        private static FillEmptyMapTask defaultModel => _defaultModel ??= new FillEmptyMapTask();

        protected override fsResult DoSerialize(FillEmptyMapTask model, Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            FillEmptyMapTask fillEmptyMapTask = defaultModel;
            // m_encounterCardPrefab is a CardLink stored directly, not inside a BBParameter,
            // unlike m_bbNewCards on the next line.
            fsResult += SerializeMember(serialized, null, "m_encounterCardPrefab", model.m_encounterCardPrefab, fillEmptyMapTask.m_encounterCardPrefab, false);
            fsResult += SerializeMember(serialized, null, "m_bbNewCards", model.m_bbNewCards, fillEmptyMapTask.m_bbNewCards, false);
            // The three flags are written with one call each, in the same order they are read back
            // in DoDeserialize.
            fsResult += SerializeMember(serialized, null, "m_skipZoom", model.m_skipZoom, fillEmptyMapTask.m_skipZoom, false);
            fsResult += SerializeMember(serialized, null, "m_hidden", model.m_hidden, fillEmptyMapTask.m_hidden, false);
            fsResult += SerializeMember(serialized, null, "m_complete", model.m_complete, fillEmptyMapTask.m_complete, false);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, fillEmptyMapTask._isActive, false);
            fsResult += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, fillEmptyMapTask.overrideAgent, false);
            return fsResult;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref FillEmptyMapTask model) {
            fsResult fsResult = fsResult.Success;
            // The CardLink is read into a local seeded with the model's current prefab link and
            // stored back after the call.
            CardLink cardLink = model.m_encounterCardPrefab;
            fsResult += DeserializeMember(data, null, "m_encounterCardPrefab", ref cardLink);
            model.m_encounterCardPrefab = cardLink;
            BBParameter<List<CardLink>> bBParameter = model.m_bbNewCards;
            fsResult += DeserializeMember(data, null, "m_bbNewCards", ref bBParameter);
            model.m_bbNewCards = bBParameter;
            // Each plain bool local starts at the model's current flag, and whatever
            // DeserializeMember leaves in it is written back. If the call does not assign the
            // local, the flag keeps its previous value.
            bool skipZoom = model.m_skipZoom;
            fsResult += DeserializeMember(data, null, "m_skipZoom", ref skipZoom);
            model.m_skipZoom = skipZoom;
            bool hidden = model.m_hidden;
            fsResult += DeserializeMember(data, null, "m_hidden", ref hidden);
            model.m_hidden = hidden;
            bool complete = model.m_complete;
            fsResult += DeserializeMember(data, null, "m_complete", ref complete);
            model.m_complete = complete;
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
        /// A new FillEmptyMapTask with constructor values is always returned; the incoming data and
        /// the requested storageType are not consulted.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new FillEmptyMapTask();
        }
    }
}
