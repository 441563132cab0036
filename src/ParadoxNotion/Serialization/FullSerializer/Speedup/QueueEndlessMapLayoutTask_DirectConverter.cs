/*
 * Converts QueueEndlessMapLayoutTask objects to and from a dictionary of fsData entries using
 * explicit per-field code. CreateInstance makes a blank task and DoDeserialize fills four fields.
 * DoSerialize writes three of them, each next to the value on one lazily built default instance.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class QueueEndlessMapLayoutTask_DirectConverter : fsDirectConverter<QueueEndlessMapLayoutTask>, fsIAotConverter {
        /// <summary>
        /// Four members, keyed by their own field names. m_mapLayout is declared as
        /// BBParameter&lt;MapLayoutDefinitionLink&gt;, and these strings must match the keys used
        /// below.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "m_mapLayout",
                    JsonName = "m_mapLayout",
                    StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutDefinitionLink>"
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

        private static QueueEndlessMapLayoutTask _defaultModel;

        private static QueueEndlessMapLayoutTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new QueueEndlessMapLayoutTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(QueueEndlessMapLayoutTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // Cache the default model to compare against.
            var defaultModel = QueueEndlessMapLayoutTask_DirectConverter.defaultModel;


            // All three writes run regardless of earlier failures, with their outcomes added into
            // result. _node is not written.
            result += SerializeMember(serialized, null, "m_mapLayout", model.m_mapLayout, defaultModel.m_mapLayout);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref QueueEndlessMapLayoutTask model) {
            var result = fsResult.Success;


            {
                // Because t is passed as out, DeserializeMember always assigns it. The prior field
                // value only supplies the type, and m_mapLayout takes the call's output.
                var t = model.m_mapLayout;
                result += DeserializeMember(data, null, "m_mapLayout", out t);
                model.m_mapLayout = t;
            }
            {
                // DoSerialize never produces this key, yet the block still assigns _node from the
                // out value.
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

            return result;
        }

        /// <summary>
        /// Builds the blank task without looking at data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new QueueEndlessMapLayoutTask();
        }
    }
}
