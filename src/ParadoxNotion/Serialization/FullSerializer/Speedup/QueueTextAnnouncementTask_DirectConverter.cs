/*
 * Converts QueueTextAnnouncementTask objects to and from a dictionary of fsData entries, with
 * every member named in code. CreateInstance returns a blank task and DoDeserialize writes seven
 * fields into it from matching keys. DoSerialize outputs six of those fields, passing each with
 * the corresponding field of a shared default instance created on first use. Any rename must be
 * applied to the version info, the write call and the read block alike.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class QueueTextAnnouncementTask_DirectConverter : fsDirectConverter<QueueTextAnnouncementTask>, fsIAotConverter {
        /// <summary>
        /// Seven members keyed by their field names. The text member is declared as VariableString,
        /// and m_queueType uses the QueueType nested in QueueAnnouncementTask.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "m_text",
                    JsonName = "m_text",
                    StorageType = "VariableString"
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

        private static QueueTextAnnouncementTask _defaultModel;

        /// <summary>
        /// Constructed once, lazily, and reused by every serialization on this class.
        /// </summary>
        private static QueueTextAnnouncementTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new QueueTextAnnouncementTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(QueueTextAnnouncementTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // Cache the default model to compare against.
            var defaultModel = QueueTextAnnouncementTask_DirectConverter.defaultModel;


            // The six writes run one after another even if an earlier one fails. The += collects
            // their outcomes into the single returned result.
            result += SerializeMember(serialized, null, "m_text", model.m_text, defaultModel.m_text);
            result += SerializeMember(serialized, null, "m_queueType", model.m_queueType, defaultModel.m_queueType);
            result += SerializeMember(serialized, null, "m_iconData", model.m_iconData, defaultModel.m_iconData);
            result += SerializeMember(serialized, null, "m_colourSchemeKey", model.m_colourSchemeKey, defaultModel.m_colourSchemeKey);
            // _node has no write call, so it never appears in this method's output.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref QueueTextAnnouncementTask model) {
            var result = fsResult.Success;


            {
                // Seeding t from m_text only gives var its type. The out argument forces
                // DeserializeMember to assign t, so m_text always takes that output.
                var t = model.m_text;
                result += DeserializeMember(data, null, "m_text", out t);
                model.m_text = t;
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
                // This reads a key that DoSerialize does not write. The out value still overwrites
                // _node.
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

            // Reports the combined outcome of the seven reads, after all fields have been
            // assigned.
            return result;
        }

        /// <summary>
        /// Ignores both arguments and returns a blank task from the public parameterless
        /// constructor.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new QueueTextAnnouncementTask();
        }
    }
}
