/*
 * Converts QueueCardAnnouncementTask objects to and from a dictionary of fsData entries, naming
 * each of its nine listed members in code. CreateInstance returns a blank task that DoDeserialize
 * fills key by key. DoSerialize writes every listed member except _node, each next to the same
 * field of a shared default instance built on first use. The member names in the version info, the
 * write calls and the read blocks must stay identical.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class QueueCardAnnouncementTask_DirectConverter : fsDirectConverter<QueueCardAnnouncementTask>, fsIAotConverter {
        /// <summary>
        /// Nine members, each with its field name as its JSON key. The StorageType strings record
        /// the declared types, including the nested enum QueueCardAnnouncementTask.DetailLevel.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "m_detailLevel",
                    JsonName = "m_detailLevel",
                    StorageType = "QueueCardAnnouncementTask.DetailLevel"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_card",
                    JsonName = "m_card",
                    StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_cards",
                    JsonName = "m_cards",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_queueType",
                    JsonName = "m_queueType",
                    StorageType = "QueueAnnouncementTask.QueueType"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_iconData",
                    JsonName = "m_iconData",
                    StorageType = "Announcement.IconData"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_colourSchemeKey",
                    JsonName = "m_colourSchemeKey",
                    StorageType = "string"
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

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        private static QueueCardAnnouncementTask _defaultModel;

        /// <summary>
        /// Created lazily once and shared by all later serializations, so every comparison uses a
        /// fresh instance's field values.
        /// </summary>
        private static QueueCardAnnouncementTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new QueueCardAnnouncementTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(QueueCardAnnouncementTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // Cache the default model to compare against.
            var defaultModel = QueueCardAnnouncementTask_DirectConverter.defaultModel;


            // The eight write calls run unconditionally one after another. The += gathers their
            // outcomes, so one failure does not skip the remaining keys.
            result += SerializeMember(serialized, null, "m_detailLevel", model.m_detailLevel, defaultModel.m_detailLevel);
            result += SerializeMember(serialized, null, "m_card", model.m_card, defaultModel.m_card);
            result += SerializeMember(serialized, null, "m_cards", model.m_cards, defaultModel.m_cards);
            // The declared type of m_queueType is QueueAnnouncementTask.QueueType, a type nested
            // in a different class from this task. The StorageType text above must keep naming it
            // that way.
            result += SerializeMember(serialized, null, "m_queueType", model.m_queueType, defaultModel.m_queueType);
            result += SerializeMember(serialized, null, "m_iconData", model.m_iconData, defaultModel.m_iconData);
            // The string key is passed through unchanged, with no checking here.
            result += SerializeMember(serialized, null, "m_colourSchemeKey", model.m_colourSchemeKey, defaultModel.m_colourSchemeKey);
            // _node is absent from the write calls, although its key is read back in
            // DoDeserialize.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            return result;
        }

        /// <summary>
        /// Reads the nine keys in list order. Each block replaces one field of the ref model,
        /// whatever value it held before.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref QueueCardAnnouncementTask model) {
            var result = fsResult.Success;


            {
                // t is seeded from the field only for its type. DeserializeMember's out parameter
                // always overwrites it, so the stored enum value, or whatever the call outputs,
                // ends up in m_detailLevel.
                var t = model.m_detailLevel;
                result += DeserializeMember(data, null, "m_detailLevel", out t);
                model.m_detailLevel = t;
            }
            {
                var t = model.m_card;
                result += DeserializeMember(data, null, "m_card", out t);
                model.m_card = t;
            }
            {
                // The list parameter is assigned as a whole and not merged with the blank
                // instance's contents.
                var t = model.m_cards;
                result += DeserializeMember(data, null, "m_cards", out t);
                model.m_cards = t;
            }
            {
                var t = model.m_queueType;
                result += DeserializeMember(data, null, "m_queueType", out t);
                model.m_queueType = t;
            }
            {
                var t = model.m_iconData;
                result += DeserializeMember(data, null, "m_iconData", out t);
                model.m_iconData = t;
            }
            {
                var t = model.m_colourSchemeKey;
                result += DeserializeMember(data, null, "m_colourSchemeKey", out t);
                model.m_colourSchemeKey = t;
            }
            {
                // This key is never written by DoSerialize, so for that method's output the call
                // looks up a missing key. Its out value still replaces _node.
                var t = model._node;
                result += DeserializeMember(data, null, "_node", out t);
                model._node = t;
            }
            {
                var t = model._isActive;
                result += DeserializeMember(data, null, "_isActive", out t);
                model._isActive = t;
            }
            {
                var t = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", out t);
                model.overrideAgent = t;
            }

            // The returned result combines all nine reads, while every field has already been
            // assigned.
            return result;
        }

        /// <summary>
        /// The data and storageType arguments are ignored, and the public parameterless constructor
        /// is called.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new QueueCardAnnouncementTask();
        }
    }
}
