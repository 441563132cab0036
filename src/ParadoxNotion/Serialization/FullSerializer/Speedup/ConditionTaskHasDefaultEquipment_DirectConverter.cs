/*
 * Converts a ConditionTaskHasDefaultEquipment to and from named fsData entries. DoSerialize writes
 * "m_equipmentType" and three shared task members, each beside the value of a lazily built default
 * instance. DoDeserialize reads those four plus "_node" into the model that CreateInstance
 * constructs. The VersionInfo table lists the same five members in read order.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class ConditionTaskHasDefaultEquipment_DirectConverter : fsDirectConverter<ConditionTaskHasDefaultEquipment>, fsIAotConverter {
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }
        private static ConditionTaskHasDefaultEquipment _defaultModel;
        private static ConditionTaskHasDefaultEquipment defaultModel {
            get {
                // The default instance is created once on the first read and reused after that.
                if (_defaultModel == null) {
                    _defaultModel = new ConditionTaskHasDefaultEquipment();
                }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(ConditionTaskHasDefaultEquipment model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // "m_equipmentType" is written first and then the three task members. The four results
            // are summed into one fsResult, and "_node" is not part of the output.
            var _default = defaultModel;
            result += SerializeMember(serialized, null, "m_equipmentType", model.m_equipmentType, _default.m_equipmentType, false);
            result += SerializeMember(serialized, null, "_invert", model._invert, _default._invert, false);
            result += SerializeMember(serialized, null, "_isActive", model._isActive, _default._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, _default.overrideAgent, false);
            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskHasDefaultEquipment model) {
            fsResult result = fsResult.Success;
            // The equipment type is read through a local so it can be passed by ref. The model's
            // current value is its starting point.
            var _m_equipmentType = model.m_equipmentType;
            result += DeserializeMember(data, null, "m_equipmentType", ref _m_equipmentType);
            model.m_equipmentType = _m_equipmentType;
            var _invert = model._invert;
            result += DeserializeMember(data, null, "_invert", ref _invert);
            model._invert = _invert;
            // "_node" is deserialized the same way as the other members, though DoSerialize does
            // not write it.
            var __node = model._node;
            result += DeserializeMember(data, null, "_node", ref __node);
            model._node = __node;
            var __isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref __isActive);
            model._isActive = __isActive;
            var _overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref _overrideAgent);
            model.overrideAgent = _overrideAgent;
            return result;
        }
        /// <summary>
        /// Neither argument is used. Each call returns a new object from the public constructor.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ConditionTaskHasDefaultEquipment();
        }
        /// <summary>
        /// The first entry records "m_equipmentType" as Equipment.EquipmentType. The rest match the
        /// shared task members, with each JsonName equal to its MemberName.
        /// </summary>
        fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member { MemberName = "m_equipmentType", JsonName = "m_equipmentType", StorageType = "Equipment.EquipmentType" },
                new fsAotVersionInfo.Member { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
                new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
                new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
            }
        };
    }
}
