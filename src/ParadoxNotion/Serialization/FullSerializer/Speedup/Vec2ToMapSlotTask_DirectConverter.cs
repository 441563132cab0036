/*
 * Converts Vec2ToMapSlotTask to and from a FullSerializer dictionary through explicit member
 * calls. The version info lists five members: m_from, a BBParameter over Vector2; m_to, a
 * BBParameter over MapLayoutSlot; _node; the bool _isActive; and overrideAgent. DoSerialize writes
 * four of them, leaving out _node. DoDeserialize reads all five in the order the version info
 * gives. A static default instance supplies the reference values on write, and CreateInstance
 * supplies the object filled on read.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class Vec2ToMapSlotTask_DirectConverter : fsDirectConverter<Vec2ToMapSlotTask>, fsIAotConverter
    {
        /// <summary>
        /// Every entry keeps MemberName equal to JsonName, so the dictionary keys are the field
        /// names, including the underscore-prefixed ones.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[] {
				new fsAotVersionInfo.Member {
					MemberName = "m_from",
					JsonName = "m_from",
					StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"
				},
				new fsAotVersionInfo.Member {
					MemberName = "m_to",
					JsonName = "m_to",
					StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>"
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

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get { return _versionInfo; }
        }

        /// <summary>
        /// Created on the first read of defaultModel and then shared by all converters of this
        /// type. Its four fields used below serve as the reference values.
        /// </summary>
        private static Vec2ToMapSlotTask _defaultModel;
        private static Vec2ToMapSlotTask defaultModel
        {
            get
            {
                if (_defaultModel == null) {
                    _defaultModel = new Vec2ToMapSlotTask();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(Vec2ToMapSlotTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            
            // Taken once so that all four SerializeMember calls compare against the same default
            // object.
            var m = defaultModel;
            result += SerializeMember(serialized, null, "m_from", model.m_from, m.m_from);
            result += SerializeMember(serialized, null, "m_to", model.m_to, m.m_to);
            // _node is not written here, although the version info lists it and DoDeserialize
            // reads it back.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, m._isActive);
            // The results of all four calls are added together, so a failure on any of them shows
            // in the returned value without stopping the rest.
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m.overrideAgent);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref Vec2ToMapSlotTask model)
        {
            var result = fsResult.Success;

            {
                NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> tmp = model.m_from;
                result += DeserializeMember(data, null, "m_from", out tmp);
                model.m_from = tmp;
            }
            {
                NodeCanvas.Framework.BBParameter<MapLayoutSlot> tmp = model.m_to;
                result += DeserializeMember(data, null, "m_to", out tmp);
                model.m_to = tmp;
            }
            {
                NodeCanvas.Framework.Node tmp = model._node;
                // Because tmp is an out argument, model._node takes whatever DeserializeMember
                // assigns, including when the "_node" key is absent.
                result += DeserializeMember(data, null, "_node", out tmp);
                model._node = tmp;
            }
            {
                bool tmp = model._isActive;
                result += DeserializeMember(data, null, "_isActive", out tmp);
                // _isActive is overwritten with the bool assigned to tmp on every call, whatever
                // result reports.
                model._isActive = tmp;
            }
            {
                NodeCanvas.Framework.Task.TaskAgent tmp = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", out tmp);
                // overrideAgent is read last; result then holds the merged outcome of all five
                // members.
                model.overrideAgent = tmp;
            }

            return result;
        }

        public override object CreateInstance(fsData data, Type storageType)
        {
            // A new task from the parameterless constructor; data and storageType are not used,
            // and DoDeserialize sets the five members afterwards.
            return new Vec2ToMapSlotTask();
        }
    }
}
